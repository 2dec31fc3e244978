using System;
using Microsoft.UI.Xaml;
using ShowWinUI.View;
using ShowWinUI.ViewModel;
using Evdeza.Logging;

namespace ShowWinUI
{
    /// <summary>
    /// The main window: its content is one Frame showing HomeView, which owns the tabs, the
    /// HomeViewModel and the closing flow. The window draws into the title bar; HomeView sets the
    /// drag region.
    /// </summary>
    public sealed partial class MainWindow : Window
    {
        private static Evdeza.Logging.Logger.ILogger Logger = LogManager.GetLogger();

        private readonly MainWindow_VM MainWindow_VM = new MainWindow_VM();

        public MainWindow()
        {
            try
            {
                this.InitializeComponent();
                ExtendsContentIntoTitleBar = true;

                // HomeView reads these in OnNavigatedTo, so they are set before navigating.
                MainWindow_VM.MainWindow_cs = this;
                MainWindow_VM.MainAppWindow = this.AppWindow;
                MainWindow_VM.MainAppWindowTitleBar = this.AppWindow.TitleBar;
                MainWindow_VM.WindowId = this.AppWindow.Id;

                nmMainFrame.Navigate(typeof(HomeView), MainWindow_VM);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in MainWindow.xaml.cs(MainWindow Method: " + ex.Message);
            }
        }
    }
}
