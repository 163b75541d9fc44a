/*
 * Sets up startup and shutdown for the WPF application. Exception handlers are attached first, an
 * optional first command-line argument becomes the login session, and then the global state is
 * initialised. On exit, a help process that is still running is asked to close its main window.
 */
using System;
using System.Windows;
using FensaNia;
using ZalteVex;

namespace Manager
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void HandleGlobalException()
        {
            // UI-thread exceptions are marked handled, so they are only logged and the dispatcher
            // keeps running instead of ending the process.
            DispatcherUnhandledException += (sender, e) =>
            {
                e.Handled = true;
                CIRLogger.Error("系统UI线程异常", e.Exception);
            };

            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                // Only Exception objects are logged and reported. The runtime still ends the
                // process after this event, which is why the message asks for a restart.
                if (e.ExceptionObject is Exception)
                {
                    Exception ex = e.ExceptionObject as Exception;
                    CIRLogger.Error("系统异常", ex);
                    CIRMessageBox.ShowError("很抱歉程序出现问题需要重启，您可以在程序log目录找到原因。点击确定关闭");
                }
            };
        }
        private void CopyBrabelixDemoFile()
        {
            string sourcecFileDir = CIRGlobal.EnvPath + "\\taskctldemo\\"; ;
            string destFileDir = CIRGlobal.EnvPath + "\\brabelix\\";
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // The handlers are attached before anything else, so failures later in startup also
            // reach them.
            HandleGlobalException();

            if (e.Args != null && e.Args.Length > 0)
                CIRGlobal.SetLoginSession(e.Args[0]);
            CopyBrabelixDemoFile();
            Global.InitApp(this);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if ((Global.MHelpProcess != null) && (!Global.MHelpProcess.HasExited))
            {
                Global.MHelpProcess.CloseMainWindow();
            }
            base.OnExit(e);
        }
    }
}
