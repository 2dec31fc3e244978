using Microsoft.UI.Xaml;
using Windows.ApplicationModel.Core;

namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model for an instance of the twitter sharing window
    /// </summary>
    public class TwitterWindow: ShowWinUI.Base.BaseClass
    {
        /// <summary>
        /// Setters call RaisePropertyChanged on every assignment, passing a literal property name.
        /// The ids, the windows and CoreWindow are independent: WindowId is not read from
        /// CoreWindow, and setting one leaves the others unchanged. Unset ids read 0 and unset
        /// windows read null.
        /// </summary>
        private string childUrl;
        /// <summary>
        /// Twitter sharing window Url
        /// </summary>
        public string ChildUrl
        {
            get { return this.childUrl; }
            set
            {
                this.childUrl = value;
                this.RaisePropertyChanged("ChildUrl");
            }
        }
        private int childWindowId;
        /// <summary>
        /// ID of the window where twitter is opened
        /// </summary>
        public int ChildWindowId
        {
            get { return this.childWindowId; }
            set
            {
                this.childWindowId = value;
                this.RaisePropertyChanged("ChildWindowId");
            }
        }
        private int parentWindowId;
        /// <summary>
        /// ID of the parent window where presentation is opened
        /// </summary>
        public int ParentWindowId
        {
            get { return this.parentWindowId; }
            set
            {
                this.parentWindowId = value;
                this.RaisePropertyChanged("ParentWindowId");
            }
        }

        /// <summary>
        /// Both Window references are held strongly, so those windows stay reachable while this
        /// model does.
        /// </summary>
        private Window parentWindow;
        /// <summary>
        /// instance of the parent window where presentation is opened
        /// </summary>
        public Window ParentWindow
        {
            get { return this.parentWindow; }
            set
            {
                this.parentWindow = value;
                this.RaisePropertyChanged("ParentWindow");
            }
        }

        private Window currentWindow;
        /// <summary>
        /// instance of the twitter window
        /// </summary>
        public Window CurrentWindow
        {
            get { return this.currentWindow; }
            set
            {
                this.currentWindow = value;
                this.RaisePropertyChanged("CurrentWindow");
            }
        }

        private int windowId;
        /// <summary>
        /// CoreApplicationView ID of the twitter window
        /// </summary>
        public int  WindowId
        {
            get { return this.windowId; }
            set
            {
                this.windowId = value;
                this.RaisePropertyChanged("WindowId");
            }
        }

        private CoreApplicationView? coreWindow;
        /// <summary>
        /// Instance of the twitter window CoreApplicationView
        /// </summary>
        public CoreApplicationView? CoreWindow
        {
            get { return this.coreWindow; }
            set
            {
                this.coreWindow = value;
                this.RaisePropertyChanged("CoreWindow");
            }
        }
    }
}
