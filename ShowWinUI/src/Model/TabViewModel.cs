/*
 * Bindable state for one tab: its header, content, URLs, ids of the owning window, visibility and
 * width settings, icon, and lists of child windows. Every property setter stores the value and
 * raises PropertyChanged through BaseClass, using a literal name and no equality check, so each
 * assignment notifies bindings. The three window lists start empty, so their getters return a
 * collection unless a caller assigns null. OnMyEvent is the single raise point for MyEvent.
 */
using System;
using ShowWinUI.Base;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System.Collections.ObjectModel;
using Windows.ApplicationModel.Core;

namespace ShowWinUI.Model
{
    public class TabViewModel : BaseClass
    {
        private string _HeaderName;
        /// <summary>
        /// Starts as a plain object, so DataContent is non-null before anything is assigned.
        /// </summary>
        private object _DataContent = new object();
        private string resId, urlTabName;
        /// <summary>
        /// Writing this public field directly skips the notification that the View setter raises.
        /// </summary>
        public string view;
        private string _Url;
        private string lastSavedUrl;
        private int mainViewId;
        private bool _IsClosable;
        private bool isSelected = false;
        private CoreApplicationView mainViewCoreWindow;
        private int tabId;
        private string creatorData_HiddenTab;
        private Microsoft.UI.WindowId mainViewCoreWindowId;
        /// <summary>
        /// Assigning a new list replaces the collection and raises one change for the property.
        /// Handlers attached to the old collection's CollectionChanged stay on that old instance.
        /// </summary>
        private ObservableCollection<PresentationWindow> presentationWindowList = new ObservableCollection<PresentationWindow>();
        private ObservableCollection<VersionWindow> versionWindowList = new ObservableCollection<VersionWindow>();
        private ObservableCollection<TwitterWindow> twitterWindowList = new ObservableCollection<TwitterWindow>();
        private HostObjectModel.WebViewBridge viewBridgeforTab;
        /// <summary>
        /// Only addIconVisibility is given an explicit default, Collapsed. The other two start at
        /// the enum's zero value, which is Visible.
        /// </summary>
        private Visibility addIconVisibility = Visibility.Collapsed, headerTextVisibility, separatorVisibility;
        private double tabViewListWidth;
        private SolidColorBrush _iconColor;
        private string _icon, glyph;

        public object DataContent
        {
            get { return _DataContent; }
            set
            {
                _DataContent = value;
                RaisePropertyChanged("DataContent");
            }
        }
        public string HeaderName
        {
            get { return _HeaderName; }
            set
            {
                _HeaderName = value;
                RaisePropertyChanged("HeaderName");
            }
        }
        public event EventHandler MyEvent;
        /// <summary>
        /// The message is passed as the sender, so handlers must cast sender to string. With no
        /// subscribers the null-conditional call does nothing.
        /// </summary>
        public void OnMyEvent(string msge)
        {
            MyEvent?.Invoke(msge, EventArgs.Empty);
        }
        public string ResId
        {
            get
            {
                return resId;
            }
            set
            {
                resId = value;
                RaisePropertyChanged("ResId");
            }
        }
        public string UrlTabName
        {
            get
            {
                return urlTabName;
            }
            set
            {
                urlTabName = value;
                RaisePropertyChanged("UrlTabName");
            }
        }
        public string View
        {
            get
            {
                return view;
            }
            set
            {
                view = value;
                RaisePropertyChanged("View");
            }
        }
        public string Url
        {
            get
            {
                return _Url;
            }
            set
            {
                _Url = value;
                RaisePropertyChanged("Url");
            }
        }
        public string LastSavedUrl
        {
            get
            {
                return lastSavedUrl;
            }
            set
            {
                lastSavedUrl = value;
                RaisePropertyChanged("LastSavedUrl");
            }
        }
        public int MainViewId
        {
            get
            {
                return mainViewId;
            }
            set
            {
                mainViewId = value;
                RaisePropertyChanged("MainViewId");
            }
        }
        public ObservableCollection<PresentationWindow> PresentationWindowList
        {
            get
            {
                return presentationWindowList;
            }
            set
            {
                presentationWindowList = value;
                RaisePropertyChanged("PresentationWindowList");
            }
        }
        public ObservableCollection<VersionWindow> VersionWindowList
        {
            get
            {
                return versionWindowList;
            }
            set
            {
                versionWindowList = value;
                RaisePropertyChanged("VersionWindowList");
            }
        }
        public ObservableCollection<TwitterWindow> TwitterWindowList
        {
            get
            {
                return twitterWindowList;
            }
            set
            {
                twitterWindowList = value;
                RaisePropertyChanged("TwitterWindowList");
            }
        }
        /// <summary>
        /// The public name is lowercase and the notification uses the same casing, so binding paths
        /// must use isClosable exactly.
        /// </summary>
        public bool isClosable
        {
            get
            {
                return _IsClosable;
            }
            set
            {
                _IsClosable = value;
                RaisePropertyChanged("isClosable");
            }
        }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// Stored and returned as given; this class does not create or use the view itself.
        /// </summary>
        public CoreApplicationView MainViewCoreWindow
        {
            get
            {
                return mainViewCoreWindow;
            }
            set
            {
                mainViewCoreWindow = value;
                RaisePropertyChanged("MainViewCoreWindow");
            }
        }
        public int TabId
        {
            get
            {
                return tabId;
            }
            set
            {
                tabId = value;
                RaisePropertyChanged("TabId");
            }
        }
        public string CreatorData_HiddenTab
        {
            get
            {
                return creatorData_HiddenTab;
            }
            set
            {
                creatorData_HiddenTab = value;
                RaisePropertyChanged("CreatorData_HiddenTab");
            }
        }
        /// <summary>
        /// A WindowId struct, so it holds the default id until assigned.
        /// </summary>
        public Microsoft.UI.WindowId MainViewCoreWindowId
        {
            get
            {
                return mainViewCoreWindowId;
            }
            set
            {
                mainViewCoreWindowId = value;
                RaisePropertyChanged("MainViewCoreWindowId");
            }
        }

        /// <summary>
        /// Holds a reference to the bridge assigned for this tab; nothing here creates or releases
        /// it.
        /// </summary>
        public HostObjectModel.WebViewBridge ViewBridgeforTab
        {
            get
            {
                return viewBridgeforTab;
            }
            set
            {
                viewBridgeforTab = value;
                RaisePropertyChanged("ViewBridgeforTab");
            }
        }
        public Visibility AddIconVisibility
        {
            get { return addIconVisibility; }
            set
            {
                addIconVisibility = value;
                RaisePropertyChanged("AddIconVisibility");
            }
        }
        public Visibility HeaderTextVisibility
        {
            get { return headerTextVisibility; }
            set
            {
                headerTextVisibility = value;
                RaisePropertyChanged("HeaderTextVisibility");
            }
        }
        /// <summary>
        /// The property is spelled SeperatorVisibility and notifies under that spelling, while the
        /// backing field is separatorVisibility. Bindings must use the property spelling.
        /// </summary>
        public Visibility SeperatorVisibility
        {
            get { return separatorVisibility; }
            set
            {
                separatorVisibility = value;
                RaisePropertyChanged("SeperatorVisibility");
            }
        }

        /// <summary>
        /// Stored as given with no range check; any clamping is left to the caller.
        /// </summary>
        public double TabViewListWidth
        {
            get { return tabViewListWidth; }
            set
            {
                tabViewListWidth = value;
                RaisePropertyChanged("TabViewListWidth");
            }
        }

        public SolidColorBrush IconColor
        {
            get
            {
                return _iconColor;
            }
            set
            {
                _iconColor = value;
                RaisePropertyChanged("IconColor");
            }
        }
        public string Icon
        {
            get { return _icon; }
            // Same store-then-notify pattern as the other setters, written on fewer lines.
            set { _icon = value;
                RaisePropertyChanged("Icon");
            }
        }
        public string Glyph
        {
            get
            {
                return glyph;
            }
            set
            {
                glyph = value;
                RaisePropertyChanged("Glyph");
            }
        }
        /// <summary>
        /// Defaults to false until set, and is declared beside its property rather than with the
        /// other fields.
        /// </summary>
        private bool isDualScreen;
        public bool IsDualScreen
        {
            get { return isDualScreen; }
            set { isDualScreen = value;
                RaisePropertyChanged("IsDualScreen");
            }
        }
    }
}
