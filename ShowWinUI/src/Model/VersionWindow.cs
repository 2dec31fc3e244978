using Microsoft.UI.Xaml;
using System;
using Windows.ApplicationModel.Core;

namespace ShowWinUI.Model
{
    /// <summary>
    /// Data model an instance of version history window
    /// </summary>
    public class VersionWindow: ShowWinUI.Base.BaseClass
    {
        /// <summary>
        /// Every setter calls RaisePropertyChanged with the property name as a literal, on each
        /// assignment, without checking for an unchanged value. No property here updates another.
        /// Setting CurrentWindow leaves IsChildWindowActive as it was, and VersionCoreWindowView
        /// and VersionWindowViewId are stored separately, so callers keep them in step. Until set,
        /// ids read 0, windows and views read null and the flag reads false, so an id of 0 cannot
        /// be told apart from an unset one.
        /// </summary>
        private string childUrl;
        /// <summary>
        /// Url loaded in the version history window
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
        /// Both Window references are held strongly, so those windows stay reachable for as long as
        /// this model is.
        /// </summary>
        private Window parentWindow;
        /// <summary>
        /// Instance of the app's main window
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
        /// Instance of the version history window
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

        private bool ischildWindowActive;
        /// <summary>
        /// Predicate to check whether the version history is opened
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

        private int versionWindowViewId;
        /// <summary>
        /// ID of the version history
        /// </summary>
        public int VersionWindowViewId
        {
            get { return this.versionWindowViewId; }
            set
            {
                this.versionWindowViewId = value;
                this.RaisePropertyChanged("VersionWindowViewId");
            }
        }

        private int childWindowId;
        /// <summary>
        /// ID of the child window - version history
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
        /// ID of the parent window - main window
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
        /// ID of main window view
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

        private CoreApplicationView? versionCoreWindowView;
        /// <summary>
        /// Instance of version history CoreApplicationView
        /// </summary>
        public CoreApplicationView? VersionCoreWindowView
        {
            get { return this.versionCoreWindowView; }
            set
            {
                this.versionCoreWindowView = value;
                this.RaisePropertyChanged("VersionCoreWindowView");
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
        private string? versionID;
        public string? VersionID
        {
            get { return this.versionID; }
            set
            {
                this.versionID = value;
                this.RaisePropertyChanged("VersionID");
            }
        }
        private string? resID;
        /// <summary>
        /// Reads null until assigned.
        /// </summary>
        public string ResID
        {
            get { return this.resID; }
            set
            {
                this.resID = value;
                this.RaisePropertyChanged("ResID");
            }
        }
    }
}
