using Microsoft.UI.Xaml;
using System;
using Windows.ApplicationModel.Core;

namespace ShowWinUI.Model
{
    /// <summary>
    /// Data mode for an instance of presentation window
    /// </summary>
    public class PresentationWindow: ShowWinUI.Base.BaseClass
    {
        /// <summary>
        /// Setters call RaisePropertyChanged on every assignment, passing a literal property name,
        /// with no check for an unchanged value. No setter in this class touches another property.
        /// </summary>
        private string childUrl;
        /// <summary>
        /// Url loaded in the presentation window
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
        /// <summary>
        /// This is a plain flag. Nothing in this class updates it when CurrentWindow is set, so
        /// whoever opens or closes the window has to set it.
        /// </summary>
        private bool ischildWindowActive;
        /// <summary>
        /// Predicate to check if presentation window is active
        /// </summary>
        public bool IsChildWindowActive
        {
            get { return this.ischildWindowActive; }
            set
            {
                this.ischildWindowActive = value;
                this.RaisePropertyChanged("IsChildWindowActive");
            }
        }
        private int parentWindowId;
        /// <summary>
        /// ID of the parent window oon which presentation is triggered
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
        private int mainWindowViewId;
        /// <summary>
        /// ID of the main window view
        /// </summary>
        public int MainWindowViewId
        {
            get { return this.mainWindowViewId; }
            set
            {
                this.mainWindowViewId = value;
                this.RaisePropertyChanged("MainWindowViewId");
            }
        }
        private int childWindowId;
        /// <summary>
        /// ID of the presentation window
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

        /// <summary>
        /// Stored separately from PresentationCoreWindowViewId. Setting the view does not update
        /// the id, so callers keep the two consistent.
        /// </summary>
        private CoreApplicationView? presentationCoreWindowView;
        /// <summary>
        /// Instance of the presentation window CoreApplicationView
        /// </summary>
        public CoreApplicationView? PresentationCoreWindowView
        {
            get { return this.presentationCoreWindowView; }
            set
            {
                this.presentationCoreWindowView = value;
                this.RaisePropertyChanged("PresentationCoreWindowView");
            }
        }
        private int presentationCoreWindowViewId;
        /// <summary>
        /// ID of presentation window CoreApplicationView
        /// </summary>
        public int PresentationCoreWindowViewId
        {
            get { return this.presentationCoreWindowViewId; }
            set
            {
                this.presentationCoreWindowViewId = value;
                this.RaisePropertyChanged("PresentationCoreWindowViewId");
            }
        }

        private CoreApplicationView? mainCoreWindowView;
        /// <summary>
        /// Instance of main window CoreApplicationView
        /// </summary>
        public CoreApplicationView? MainCoreWindowView
        {
            get { return this.mainCoreWindowView; }
            set
            {
                this.mainCoreWindowView = value;
                this.RaisePropertyChanged("MainCoreWindowView");
            }
        }
        /// <summary>
        /// Each of the five ids here is stored on its own and reads 0 until assigned, so 0 does not
        /// mark a missing id.
        /// </summary>
        private int windowId;
        /// <summary>
        /// ID of the window on which presentation is triggered
        /// </summary>
        public int WindowId
        {
            get { return this.windowId; }
            set
            {
                this.windowId = value; 
                this.RaisePropertyChanged("WindowId");
            }
        }

        private Window currentWindow;
        /// <summary>
        /// Instance of presentation window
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

        /// <summary>
        /// Window references here are held strongly, so the windows stay reachable while this model
        /// does.
        /// </summary>
        private Window parentWindow;
       /// <summary>
       /// Instance of window on which presentation is triggered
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

        private CoreApplicationView? coreWindow;
        /// <summary>
        /// Instance of CoreApplicationView of the window on which presentation is triggered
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
