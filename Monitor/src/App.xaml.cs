/*
 * Sets up the WPF application's process-wide behaviour around the main window. At startup,
 * OnStartup first installs the global exception handlers, then takes an optional login session
 * from the first command-line argument. It then lowers the default animation frame rate and hands
 * the application to Global.InitApp. UI-thread exceptions are logged and swallowed so the app
 * keeps running. Exceptions from other threads are logged, reported to the user and end in a close
 * command followed by Shutdown. OnExit closes the two help processes if they are still running and
 * disposes the shared refresher before the base Exit handling runs.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Animation;
using FensaNia;

namespace Monitor
{
    public partial class App : Application
    {
        #region 启动注册全局异常
        private void HandleGlobalException()
        {
            //捕获Dispatcher UI线程异常
            DispatcherUnhandledException += (sender, e) =>
                                            {
                                                // Marking the exception handled stops WPF from
                                                // ending the process, so a UI-thread fault is only
                                                // logged and the user carries on.
                                                e.Handled = true;
                                                CIRLogger.Error(@"系统UI线程异常", e.Exception);
                                            };
            //捕获其他线程异常
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
                                                          {
                                                              // ExceptionObject is typed as object, so an
                                                              // unhandled value that is not an Exception is
                                                              // skipped entirely: it is not logged and does not
                                                              // trigger the message or shutdown.
                                                              if (e.ExceptionObject is Exception)
                                                              {
                                                                  var exp = (Exception) e.ExceptionObject;
                                                                  CIRLogger.Error("系统异常", exp);
                                                                  CIRMessageBox.Show("很抱歉程序出现问题需要重启，您可以在程序log目录找到原因。点击确定关闭");
                                                                  // The finally guarantees Shutdown is reached even if
                                                                  // the close command itself throws; that exception
                                                                  // still propagates after Shutdown is called.
                                                                  try
                                                                  {
                                                                      Commands.CMDSystemClose.RunWithReport();
                                                                  }
                                                                  finally
                                                                  {
                                                                      Shutdown();    
                                                                  }
                                                              }
                                                          };
        }
        #endregion
        private void CopyBrabelixDemoFile()
        {
            string files = CIRGlobal.EnvPath + "\\taskctldemo\\";
            string thispath = CIRGlobal.EnvPath + "\\brabelix\\";
        }

        private void CopyJobNodePicture() //增加自定义JOB界面中图片的更新
        {
            string CurrentPath = CIRGlobal.EnvPath;
            string experpath = null;
            string exper = null;

            string[] strfile = new string[50];

            exper = CurrentPath + "\\Image\\Image\\JobNode\\Relation\\userdefine\\";
            strfile = Directory.GetFiles(CurrentPath + "\\Image\\Image\\JobNode\\Relation\\usertmp\\");
            for (int i = 0; i < strfile.Length; i++)
            {
                experpath = exper + Path.GetFileName(strfile[i]);
                try
                {
                    File.Copy(strfile[i], experpath, true);
                }
                catch { }
            }
            exper = CurrentPath + "\\Image\\Image\\JobNode\\Tree\\userdefine\\";
            strfile = Directory.GetFiles(CurrentPath + "\\Image\\Image\\JobNode\\Tree\\usertmp\\");
            for (int i = 0; i < strfile.Length; i++)
            {
                experpath = exper + Path.GetFileName(strfile[i]);
                try
                {
                    File.Copy(strfile[i], experpath, true);
                }
                catch { }
            }
        }

        #region 重载 应用程序启动
        /// <summary>
        /// 重载 应用程序启动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Handlers are registered before anything else so that failures in the rest of
            // startup, including InitApp, reach the logging handlers.
            HandleGlobalException();
            // Only the first argument is used as the login session; with no arguments no session
            // is set here, and any extra arguments are ignored.
            if (e.Args != null && e.Args.Length != 0)
            {
                CIRGlobal.SetLoginSession(e.Args[0]);
            }
            CopyBrabelixDemoFile();
            // Overriding Timeline's DesiredFrameRate default caps every animation that does not
            // set its own rate at 6 frames per second instead of WPF's usual rate, cutting render
            // work. WPF allows this override only once per type, and it affects only timelines
            // created afterwards.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 6 });
            Global.InitApp(this);

        }

        #endregion
        #region 重载 应用程序关闭
        /// <summary>
        /// 重载 应用程序关闭
        /// </summary>
        /// <param name="e"></param>
        protected override void OnExit(ExitEventArgs e)
        {
            // CloseMainWindow only asks the process to close its main window; it does not kill it.
            // The HasExited checks skip processes that were never started or have already ended.
            if (Global.MHelpGuide != null && !Global.MHelpGuide.HasExited)
            {
                Global.MHelpGuide.CloseMainWindow();
            }
            if (Global.MHelpProcess != null && !Global.MHelpProcess.HasExited)
            {
                Global.MHelpProcess.CloseMainWindow();
            }
            if (Global.Refresher != null)
            {
                Global.Refresher.Dispose();
            }
            // The base call raises the Exit event, so Exit subscribers run after the help windows
            // are asked to close and the refresher is disposed.
            base.OnExit(e);
        }

        #endregion
    }
}
