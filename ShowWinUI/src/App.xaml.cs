using System;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.Windows.AppLifecycle;
using Windows.ApplicationModel.Activation;
using ShowWinUI.FileAssociateUtils;
using ShowWinUI.Helper;
using ShowWinUI.Util;
using Evdeza.Logging;

namespace ShowWinUI
{
    public partial class App : Application
    {
        public static Evdeza.Logging.Logger.ILogger Logger = LogManager.GetLogger();

        private MainWindow mainWindow;

        public App()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Starts the services, records the versions shown in About and the user agent, opens the
        /// main window and hands over the files this launch was activated with. A launch that
        /// another instance redirects here arrives through AppInstance.Activated (Program.Main)
        /// instead.
        /// </summary>
        protected override void OnLaunched(Microsoft.UI.Xaml.LaunchActivatedEventArgs args)
        {
            try
            {
                ServiceHost.Initialize();

                SaveVersions();

                // The UI thread's queue: file activations can arrive on other threads.
                OpenFileEventService.InitializeDispatcher(DispatcherQueue.GetForCurrentThread());

                mainWindow = new MainWindow();
                mainWindow.Activate();

                FileActivationService.Instance.FilesReceived += FileActivationService_FilesReceived;
                FileActivationService.Instance.ProcessActivation(AppInstance.GetCurrent().GetActivatedEventArgs());
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in App.xaml.cs(OnLaunched Method: " + ex.Message);
            }
        }

        /// <summary>
        /// APP_Version is the package version as major.minor.build.revision; OS_Version the
        /// Windows version.
        /// </summary>
        private static void SaveVersions()
        {
            try
            {
                Windows.ApplicationModel.PackageVersion version = Windows.ApplicationModel.Package.Current.Id.Version;
                ShowCommonUtil.SetValueToLocalSettings("APP_Version", $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}");
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in App.xaml.cs(SaveVersions Method: " + ex.Message);
            }
            try
            {
                ShowCommonUtil.SetValueToLocalSettings("OS_Version", Environment.OSVersion.Version.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in App.xaml.cs(SaveVersions Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the activation's files on as one '|'-separated batch (HandleActivatedFile splits
        /// it); OpenFileEventService raises it on the UI thread.
        /// </summary>
        private void FileActivationService_FilesReceived(object sender, FileActivatedEventArgs e)
        {
            try
            {
                foreach (var file in e.Files)
                {
                    if (!string.IsNullOrEmpty(file?.Path))
                        FilePathCollectorHelper.Add(file.Path);
                }
                var paths = FilePathCollectorHelper.GetAndClear();
                if (paths.Length > 0)
                    OpenFileEventService.ReceivedFiles(string.Join("|", paths));
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in App.xaml.cs(FileActivationService_FilesReceived Method: " + ex.Message);
            }
        }
    }
}
