/*
 * Shows a splash window, reads project, library, language and size settings from the command line
 * into static setters on MainWindow, and then opens the main window and closes the splash.
 * OnStartup calls the work handler directly, so the argument parsing runs on the UI thread.
 * Building the window is queued on the dispatcher, so it runs after OnStartup returns.
 */
using System;
using System.Windows;
using System.Runtime.InteropServices;
using System.ComponentModel;
using HwndSourceHook = System.Windows.Interop.HwndSourceHook;

namespace videoAnalysis
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private static BackgroundWorker backgroundWorker;
        private StartupEventArgs args;
        private LoadingSplashViewWPF loadingView;
        private MainWindow mainWIndow;
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            args = e;
            loadingView = new LoadingSplashViewWPF();
            loadingView.Show();
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            // The handler is called directly here and not raised through the worker's DoWork
            // event.
            backgroundWorker_DoWork(null, null);
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // When this handler is attached to DispatcherUnhandledException, marking the exception
            // handled keeps the application running.
            e.Handled = true;
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Index 0 is the executable path. Indexes up to 6 are read without a length check, so
            // at least seven entries must be present, and an eighth entry, when present, supplies
            // the user ID.
            string[] args = Environment.GetCommandLineArgs();
            videoAnalysis.MainWindow.setProjectPath(args[1] + "\\");
            videoAnalysis.MainWindow.setProjectName(args[2]);
            videoAnalysis.MainWindow.setLibraryPath(args[3] + "\\");
            videoAnalysis.MainWindow.setFFMPEGDir(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\");
            videoAnalysis.MainWindow.setLanguage(args[6]);
            if (args.Length > 7)
                videoAnalysis.MainWindow.userID = args[7];
            else
                videoAnalysis.MainWindow.userID = "";
            // The splash closes only after the main window is shown, so one window stays visible
            // the whole time.
            this.Dispatcher.BeginInvoke(new Action(() => 
                {
                    mainWIndow = new MainWindow();
                    MainWindow = mainWIndow;
                    mainWIndow.ResizeMode = ResizeMode.NoResize;
                    // The requested height is capped at 90% of the primary screen height, and the
                    // width is 1.6 times the height. For example, 1000 on a screen 1080 high
                    // becomes 972, giving a width of 1555 after truncation.
                    int height = Int32.Parse(args[5]);
                    if (height > SystemParameters.PrimaryScreenHeight * 0.9f)
                    {
                        height = (int)(SystemParameters.PrimaryScreenHeight * 0.9f);
                    }
                    float width = height * 1.6f;
                    videoAnalysis.MainWindow.setWindowResolution((int)width, height);
                    mainWIndow.Loaded += new RoutedEventHandler(mainWIndow_Loaded); 
                    mainWIndow.Show();
                    loadingView.Close();
                }), null);
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Console.Write("End");
        }

        private void mainWIndow_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(mainWIndow).Handle;
        }
    }
}
