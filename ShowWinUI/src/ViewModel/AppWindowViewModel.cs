/*
 * Holds the bindable state of one app window: the window object, its root Grid and WebView2,
 * download toast details, and ids that link it to parent, child and main windows. Every property
 * setter stores the value and then calls RaisePropertyChanged from BaseClass with the property's
 * name. Bound views are therefore notified on each assignment, even when the value has not
 * changed.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Controls;
using ShowWinUI.Base;
using Evdeza.Logging;
using ShowWinUI.Util;
using Microsoft.Windows.AppLifecycle;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI;

namespace ShowWinUI.ViewModel
{
    public class AppWindowViewModel : BaseClass
    {
        private Grid grid;
        private Microsoft.UI.Xaml.Window currentWindow;
        private string downloadedFileName;
        private string downloadedItemStatus;
        private string downloadFilePath;
        /// <summary>
        /// The download toast starts hidden (Collapsed) until a caller sets it otherwise.
        /// </summary>
        private Visibility isDownloadedToast = Visibility.Collapsed;
        /// <summary>
        /// These window ids default to 0 until a caller assigns them.
        /// </summary>
        private int windowId;
        private Microsoft.UI.Xaml.Controls.WebView2 webView2;
        private int childWindowId;
        private int parentWindowId;
        private int mainWindowId;
        private string childUrl;
        /// <summary>
        /// The string passed to RaisePropertyChanged must match the property name exactly, or
        /// bindings to that property will not update.
        /// </summary>
        public Grid Grid { get { return grid; } set { grid = value; RaisePropertyChanged("Grid"); } }
        public Microsoft.UI.Xaml.Window CurrentWindow { get { return currentWindow; } set { currentWindow = value; RaisePropertyChanged("CurrentWindow"); } }
        public string DownloadedFileName { get { return downloadedFileName; } set { downloadedFileName = value; RaisePropertyChanged("DownloadedFileName"); } }
        public string DownloadedItemStatus { get { return downloadedItemStatus; } set { downloadedItemStatus = value; RaisePropertyChanged("DownloadedItemStatus"); } }
        public string DownloadFilePath { get { return downloadFilePath; } set { downloadFilePath = value; RaisePropertyChanged("DownloadFilePath"); } }
        public Visibility IsDownloadedToast { get { return isDownloadedToast; } set { isDownloadedToast = value; RaisePropertyChanged("IsDownloadedToast"); } }
        public int WindowId { get { return windowId; } set { windowId = value; RaisePropertyChanged("WindowId"); } }
        public Microsoft.UI.Xaml.Controls.WebView2 WebView2 { get { return webView2; } set { webView2 = value; RaisePropertyChanged("WebView2"); } }
        public int ChildWindowId { get { return childWindowId; } set { childWindowId = value; RaisePropertyChanged("ChildWindowId"); } }
        public int ParentWindowId { get { return parentWindowId; } set { parentWindowId = value; RaisePropertyChanged("ParentWindowId"); } }
        public int MainWindowId { get { return mainWindowId; } set { mainWindowId = value; RaisePropertyChanged("MainWindowId"); } }
        public string ChildUrl { get { return childUrl; } set { childUrl = value; RaisePropertyChanged("ChildUrl"); } }
    }
}
