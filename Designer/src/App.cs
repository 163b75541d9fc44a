/*
 * Starts the designer application. It installs logging for unhandled exceptions before any other
 * startup work, takes an optional login session from the first command-line argument, then hands
 * control to Global.InitApp. On exit it asks the help guide and help process, if still running, to
 * close their main windows before base exit handling runs.
 */
#pragma warning disable 1591

namespace Designer {
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using FensaNia;
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {

        private void HandleGlobalException()
        {
            // Exceptions on the UI dispatcher are marked handled and only logged, so the
            // application keeps running after them.
            this.DispatcherUnhandledException += (sender, e) =>
            {
                e.Handled = true; //异常已经处理，防止应用程序退出；
                CIRLogger.Error("系统UI线程异常", e.Exception);
            };

            // Exceptions from other threads cannot be cancelled here, so the user is asked to
            // confirm a save-and-close. Only a Yes answer runs the close command, but the finally
            // block shuts the application down in every case, even if that command throws.
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                if (e.ExceptionObject is Exception) //每个线程线程的UnHadle上层都有.NET框架的异常catch处理，该catch会转向UnhandledException中；
                {
                    var exception = (Exception)e.ExceptionObject;
                    CIRLogger.Error("系统异常", exception);
                    MessageBoxResult meg = CIRMessageBox.ShowConfirm("很抱歉程序出现问题需要重启，您可以在程序log目录找到原因。点击确定后将保存并关闭");
                    try
                    {
                        if (meg == MessageBoxResult.Yes)
                        {
                            Commands.CMDSystemClose.Run();
                        }
                    }
                    finally
                    {
                        this.Shutdown();//程序已经发生了异常，因此再执行一次shutdown
                    }
                }
            };
        }

        private void CopyBrabelixDemoFile()
        {
            string Path = CIRGlobal.EnvPath + "\\taskctldemo\\"; //设计器中新建打开的文件
            string Soucre = CIRGlobal.EnvPath + "\\brabelix\\"; //设计器大纲的样例
        }

        /// <summary>
        /// Copies every file from each usertmp folder into the matching userdefine folder,
        /// overwriting same-named files. A failed copy is skipped so the remaining files are still
        /// tried.
        /// </summary>
        private void CopyJobNodePicture()
        {
            string ipath = CIRGlobal.EnvPath;
            string filename = null;
            string path = null;
            string[] im = new string[50];

            path = ipath + @"\Image\Image\JobNode\Relation\userdefine\";
            im = Directory.GetFiles(ipath + @"\Image\Image\JobNode\Relation\usertmp\");
            for (int i = 0; i < im.Length; i++)
            {
                filename = path + System.IO.Path.GetFileName(im[i]);
                try
                {
                    File.Copy(im[i], filename, true);
                }
                catch
                { }
            }

            path = ipath + @"\Image\Image\JobNode\Tree\userdefine\";
            im = Directory.GetFiles(ipath + @"\Image\Image\JobNode\Tree\usertmp\");
            for (int i = 0; i < im.Length; i++)
            {
                filename = path + System.IO.Path.GetFileName(im[i]);
                try
                {
                    File.Copy(im[i], filename, true);
                }
                catch
                { }
            }
        }

        /// <inheritdoc/>
        protected override void OnStartup(StartupEventArgs e) {
            // Registered first so that failures in the rest of startup are caught.
            HandleGlobalException();
            
            // Only the first argument is used; any further arguments are ignored.
            if (e.Args != null && e.Args.Length > 0)
            {
                CIRGlobal.SetLoginSession(e.Args[0]);
            }
            CopyBrabelixDemoFile();
            Global.InitApp(this);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (Global.MHelpGuide != null&&!Global.MHelpGuide.HasExited)
            {
                Global.MHelpGuide.CloseMainWindow();
            }
            if (Global.MHelpProcess != null && !Global.MHelpProcess.HasExited)
            {
                Global.MHelpProcess.CloseMainWindow();
            }

            base.OnExit(e);
        }
    }
}

#pragma warning restore 1591
