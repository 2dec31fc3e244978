/*
 * Keeps the main window's handles in one bindable place: the WinUI MainWindow, its AppWindow and
 * title bar, a CoreWindow and the WindowId. Each setter stores the value and raises a change
 * notification with the property name; there is no equality check, so assigning the same value
 * still notifies. The quit and before-unload code reads MainWindow_cs for a dialog XamlRoot and
 * MainAppWindow to detach its Changed handler.
 */
using Microsoft.UI;
using Microsoft.UI.Windowing;
using ShowWinUI.Base;
using Windows.UI.Core;
using AppWindow = Microsoft.UI.Windowing.AppWindow;

namespace ShowWinUI.ViewModel
{
    public class MainWindow_VM : BaseClass
    {
        /// <summary>
        /// Handlers attached to this window's Changed event have to be removed before exit, as
        /// QuitApp does.
        /// </summary>
        private AppWindow mainAppWindow;
        public AppWindow MainAppWindow
        {
            get => mainAppWindow;
            set
            {
                mainAppWindow = value;
                RaisePropertyChanged("MainAppWindow");
            }
        }
        private AppWindowTitleBar mainAppWindowTitleBar;
        public AppWindowTitleBar MainAppWindowTitleBar
        {
            get => mainAppWindowTitleBar;
            set
            {
                mainAppWindowTitleBar = value;
                RaisePropertyChanged("MainAppWindowTitleBar");
            }
        }
        private MainWindow mainWindow_cs;
        public MainWindow MainWindow_cs
        {
            get => mainWindow_cs;
            set
            {
                mainWindow_cs = value;
                RaisePropertyChanged("MainWindow_cs");
            }
        }
        private CoreWindow mainCoreWindow;
        public CoreWindow MainCoreWindow
        {
            get => mainCoreWindow;
            set
            {
                mainCoreWindow = value;
                RaisePropertyChanged("MainCoreWindow");
            }
        }
        private WindowId windowId;
        public WindowId WindowId
        {
            get => windowId;
            set
            {
                windowId = value;
                RaisePropertyChanged("WindowId");
            }
        }
    }
}
