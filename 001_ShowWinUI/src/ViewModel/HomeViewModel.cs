using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using OsCommonUtils;
using ShowWinUI.Base;
using ShowWinUI.Helper;
using ShowWinUI.Model;
using ShowWinUI.Service;
using ShowWinUI.Util;
using ShowWinUI.View;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.Core;
using Windows.ApplicationModel.Email;
using Windows.ApplicationModel.ExtendedExecution;
using Windows.Data.Json;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Networking.Connectivity;
using Windows.Security.Authentication.OnlineId;
using Windows.Storage;
using Windows.Storage.Streams;


using Windows.System;
using Windows.UI.Notifications;
using ScreenCapture;
using WinRT.Interop;
using Microsoft.Web.WebView2.Core;


using Windows.UI.Core.Preview;
using Windows.UI.ApplicationSettings;

using EvdezaWinLogger;
using Evdeza.Logging;
namespace ShowWinUI.ViewModel
{
    /// <summary>
    /// Handles the HomeView class
    /// </summary>
    public partial class HomeViewModel : BaseClass
    {
       public DispatcherTimer timer;
        private Microsoft.UI.Xaml.Media.FontFamily windowsFont = new Microsoft.UI.Xaml.Media.FontFamily("Segoe UI");
        public Microsoft.UI.Xaml.Media.FontFamily WindowsFont
        {
            get { return windowsFont; }
            set
            {
                windowsFont = value;
                RaisePropertyChanged("WindowsFont");
            }
        }



        private Grid tabViewListView;
        public Grid TabViewListView
        {
            get { return tabViewListView; }
            set
            {
                tabViewListView = value;
                RaisePropertyChanged("TabViewListView");
            }
        }


        private LoginPage loginPage;
        /// <summary>
        /// object for LoginPage class
        /// </summary>
        public LoginPage LoginPage
        {
            get { return loginPage; }
            set
            {
                loginPage = value;
                RaisePropertyChanged("LoginPage");
            }
        }

        /// <summary>
        /// creating the object for HomeView class
        /// </summary>
        public HomeView HomeViewClass { get; set; }

        /// <summary>
        /// Width of the device
        /// </summary>
        private double _displayWidth;
        public double DisplayWidth
        {
            get { return _displayWidth; ; }
            set
            {
                _displayWidth = value;
                RaisePropertyChanged("DisplayWidth");
            }
        }

        private double _closeButtonWidth;
        public double CloseButtonWidth
        {
            get { return _closeButtonWidth; ; }
            set
            {
                _closeButtonWidth = value;
                RaisePropertyChanged("CloseButtonWidth");
            }
        }
        /// <summary>
        /// Gets and sets the selected tab widget index
        /// </summary>
        private int tabSelectedIndex;
        public int TabSelectedIndex
        {
            get { return tabSelectedIndex; }
            set
            {
                tabSelectedIndex = value;
                RaisePropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// Gets and sets the selected tab invoke event args which is helpful to close the tab
        /// </summary>
        public TabViewModel TabCloseRequested { get; set; }

        /// <summary>
        /// Handles the theme changes
        /// </summary>

        private string savedTheme;
        public string SavedTheme
        {
            get { return savedTheme; }
            set
            {
                savedTheme = value;
                RaisePropertyChanged("SavedTheme");
            }
        }

        private bool topBarHeaderVisibility = true;
        public bool TopBarHeaderVisibility
        {
            get { return topBarHeaderVisibility; }
            set
            {
                topBarHeaderVisibility = value;
                RaisePropertyChanged("TopBarHeaderVisibility");
            }
        }

        private bool isAboutShow;
        public bool IsAboutShow
        {
            get { return isAboutShow; }
            set
            {
                isAboutShow = value;

                if (isAboutShow == true)
                {
                    ThemeHeaderDarkBG(SavedTheme, MainWindow_VM.MainWindow_cs);
                }
                else
                {
                    ThemeHeader(SavedTheme, MainWindow_VM.MainWindow_cs);
                }

                RaisePropertyChanged("IsAboutShow");
            }
        }


        private bool isresponse_BeforeUnload;
        public bool Isresponse_BeforeUnload
        {
            get { return isresponse_BeforeUnload; }
            set
            {
                isresponse_BeforeUnload = value;

                if (isresponse_BeforeUnload == true)
                {
                    ThemeHeaderDarkBG(SavedTheme, MainWindow_VM.MainWindow_cs);
                }
                else
                {
                    ThemeHeader(SavedTheme, MainWindow_VM.MainWindow_cs);
                }

                RaisePropertyChanged("Isresponse_BeforeUnload");
            }
        }



        private bool isSignUpPopUp;
        public bool IsSignUpPopUp
        {
            get { return isSignUpPopUp; }
            set
            {
                isSignUpPopUp = value;
                RaisePropertyChanged("IsSignUpPopUp");
            }
        }


        /// <summary>
        /// object for ContentPresenter,which is intergrated with WebView
        /// </summary>
        private ContentPresenter tabContentPresenter;

        public ContentPresenter TabContentPresenter
        {
            get { return tabContentPresenter; }
            set
            {
                tabContentPresenter = value;
                RaisePropertyChanged("TabContentPresenter");
            }
        }

        /// <summary>
        /// Observable collection to maintain the list of tabs
        /// </summary>
        private ObservableCollection<TabViewModel> tabViewList = new ObservableCollection<TabViewModel>();
        public ObservableCollection<TabViewModel> TabViewList
        {
            get { return tabViewList; }
            set
            {
                tabViewList = value;
                RaisePropertyChanged("TabViewList");
            }
        }


        private ObservableCollection<TabViewModel> backgroundTabViewList = new ObservableCollection<TabViewModel>();
        public ObservableCollection<TabViewModel> BackgroundTabViewList
        {
            get { return backgroundTabViewList; }
            set
            {
                backgroundTabViewList = value;
                RaisePropertyChanged("BackgroundTabViewList");
            }
        }

        private string _UriHeader;
        public string UriHeader
        {
            get
            {
                return _UriHeader;
            }
            set
            {
                _UriHeader = value;
                RaisePropertyChanged("UriHeader");
            }
        }

        private string newVersionAvailableHeader;
        public string NewVersionAvailableHeader
        {
            get
            {
                return newVersionAvailableHeader;
            }
            set
            {
                newVersionAvailableHeader = value;
                RaisePropertyChanged("NewVersionAvailableHeader");
            }
        }

        private string newVersionAvailableBody;
        public string NewVersionAvailableBody
        {
            get
            {
                return newVersionAvailableBody;
            }
            set
            {
                newVersionAvailableBody = value;
                RaisePropertyChanged("NewVersionAvailableBody");
            }
        }

        private string updatePopupCancel;
        public string UpdatePopupCancel
        {
            get
            {
                return updatePopupCancel;
            }
            set
            {
                updatePopupCancel = value;
                RaisePropertyChanged("UpdatePopupCancel");
            }
        }


        private string _DualScreenHeader;
        public string DualScreenHeader
        {
            get
            {
                return _DualScreenHeader;
            }
            set
            {
                _DualScreenHeader = value;
                RaisePropertyChanged("DualScreenHeader");
            }
        }

        private Grid grid;
        public Grid Grid
        {
            get
            {
                return grid;
            }
            set
            {
                grid = value;
                RaisePropertyChanged("Grid");
            }
        }

        private Grid hiddenBackgroundGrid;
        public Grid HiddenBackgroundGrid
        {
            get
            {
                return hiddenBackgroundGrid;
            }
            set
            {
                hiddenBackgroundGrid = value;
                RaisePropertyChanged("Grid");
            }

        }

        private bool isHomeIconSelected;
        public bool IsHomeIconSelected
        {
            get
            {
                return isHomeIconSelected;
            }
            set
            {
                isHomeIconSelected = value;
                RaisePropertyChanged("IsHomeIconSelected");
            }
        }

        private WebView2 webView2;
        public WebView2 WebView2
        {
            get
            {
                return webView2;
            }
            set
            {
                webView2 = value;
                RaisePropertyChanged("WebView2");
            }
        }

        private WebView2 hiddenwebView2;
        public WebView2 HiddenWebView2
        {
            get
            {
                return hiddenwebView2;
            }
            set
            {
                hiddenwebView2 = value;
                RaisePropertyChanged("HiddenWebView2");
            }
        }


        public string BackUpUrlForNoNetworkUrlLoadingTime { get; set; }

        private byte[] file_bytes;
        public byte[] File_bytes
        {
            get { return file_bytes; }
            set
            {
                file_bytes = value;
                RaisePropertyChanged("File_bytes");
            }
        }
        private IRandomAccessStream file;
        public IRandomAccessStream File
        {
            get { return file; }
            set
            {
                file = value;
            }
        }

        private bool isRetrievalData;
        public bool IsRetrievalData
        {
            get { return isRetrievalData; }
            set
            {
                isRetrievalData = value;
                RaisePropertyChanged("IsRetrievalData");
            }
        }

        private bool isLogOut;
        public bool IsLogOut
        {
            get { return isLogOut; }
            set
            {
                isLogOut = value;
                RaisePropertyChanged("IsLogOut");
            }
        }

        #region retrieval props
        private string primaryUrl;
        public string PrimaryUrl
        {
            get { return primaryUrl; }
            set
            {
                primaryUrl = value;
                RaisePropertyChanged("PrimaryUrl");
            }
        }

        private bool isLastOpenTab;
        public bool IsLastOpenTab
        {
            get { return isLastOpenTab; }
            set
            {
                isLastOpenTab = value;
                RaisePropertyChanged("IsLastOpenTab");
            }
        }

        private string zuid;
        public string Zuid
        {
            get { return zuid; }
            set
            {
                zuid = value;
                RaisePropertyChanged("Zuid");
            }
        }

        private Visibility lastSeparator;
        public Visibility LastSeparator
        {
            get { return lastSeparator; }
            set { lastSeparator = value; RaisePropertyChanged("LastSeparator"); }
        }

        private string downloadedFileName;
        public string DownloadedFileName
        {
            get { return downloadedFileName; }
            set { downloadedFileName = value; RaisePropertyChanged("DownloadedFileName"); }
        }

        private string downloadedItemStatus;
        public string DownloadedItemStatus
        {
            get { return downloadedItemStatus; }
            set { downloadedItemStatus = value; RaisePropertyChanged("DownloadedItemStatus"); }
        }

        private string downloadFilePath;
        public string DownloadFilePath
        {
            get { return downloadFilePath; }
            set { downloadFilePath = value; RaisePropertyChanged("DownloadFilePath"); }
        }
        private Visibility isDownloadedToast = Visibility.Collapsed;
        public Visibility IsDownloadedToast
        {
            get { return isDownloadedToast; }
            set { isDownloadedToast = value; RaisePropertyChanged("IsDownloadedToast"); }
        }

        private string isDrag;
        public string IsDrag
        {
            get { return isDrag; }
            set { isDrag = value; RaisePropertyChanged("IsDrag"); }
        }
        private ulong size;
        public ulong Size
        {
            get { return size; }
            set { size = value; RaisePropertyChanged("Size"); }
        }

        private bool isNewWindowRequest;
        public bool IsNewWindowRequest
        {
            get { return isNewWindowRequest; }
            set { isNewWindowRequest = value; RaisePropertyChanged("IsNewWindowRequest"); }
        }

        private bool isCutActive;
        public bool IsCutActive
        {
            get { return isCutActive; }
            set { isCutActive = value; RaisePropertyChanged("IsCutActive"); }
        }

        private bool isCopyActive;
        public bool IsCopyActive
        {
            get { return isCopyActive; }
            set { isCopyActive = value; RaisePropertyChanged("IsCopyActive"); }
        }

        private MainWindow_VM mainWindow_VM;
        public MainWindow_VM MainWindow_VM
        {
            get { return mainWindow_VM; }
            set { mainWindow_VM = value; }
        }

        public AppWindow currentAppWindow { get; set; }

        private bool isPasteActive;
        public bool IsPasteActive
        {
            get { return isPasteActive; }
            set { isPasteActive = value; RaisePropertyChanged("IsPasteActive"); }
        }

        private Visibility isAccoutPageActive = Visibility.Collapsed;
        public Visibility IsAccoutPageActive
        {
            get { return isAccoutPageActive; }
            set { isAccoutPageActive = value; RaisePropertyChanged("IsAccoutPageActive"); }
        }

        private bool isCloseTab;
        public bool IsCloseTab
        {
            get { return isCloseTab; }
            set { isCloseTab = value; RaisePropertyChanged("IsCloseTab"); }
        }

        private bool isCanShowHome;
        public bool IsCanShowHome
        {
            get { return isCanShowHome; }
            set { isCanShowHome = value; RaisePropertyChanged("IsCanShowHome"); }
        }

        private bool isCanShowRecentlyClosed;
        public bool IsCanShowRecentlyClosed
        {
            get { return isCanShowRecentlyClosed; }
            set { isCanShowRecentlyClosed = value; RaisePropertyChanged("IsCanShowRecentlyClosed"); }
        }

        private bool isCanShowUndo;
        public bool IsCanShowUndo
        {
            get { return isCanShowUndo; }
            set { isCanShowUndo = value; RaisePropertyChanged("IsCanShowUndo"); }
        }

        private bool isCanShowDuplicate;
        public bool IsCanShowDuplicate
        {
            get { return isCanShowDuplicate; }
            set { isCanShowDuplicate = value; RaisePropertyChanged("IsCanShowDuplicate"); }
        }

        private bool isCanShowDelete;
        public bool IsCanShowDelete
        {
            get { return isCanShowDelete; }
            set { isCanShowDelete = value; RaisePropertyChanged("IsCanShowDelete"); }
        }

        private bool isCanShowRedo;
        public bool IsCanShowRedo
        {
            get { return isCanShowRedo; }
            set { isCanShowRedo = value; RaisePropertyChanged("IsCanShowRedo"); }
        }

        public string selectedMultiWindow { get; set; }

        private bool isStoreBuild;
        public bool IsStoreBuild
        {
            get { return isStoreBuild; }
            set { isStoreBuild = value; RaisePropertyChanged("IsStoreBuild"); }
        }
        public string selectedVersionId { get; set; }

        private bool isCanShowZoom;
        public bool IsCanShowZoom
        {
            get { return isCanShowZoom; }
            set { isCanShowZoom = value; RaisePropertyChanged("IsCanShowZoom"); }
        }

        private bool isCanShowNextTab;
        public bool IsCanShowNextTab
        {
            get { return isCanShowNextTab; }
            set { isCanShowNextTab = value; RaisePropertyChanged("IsCanShowNextTab"); }
        }

        private bool isCanShowPreviousTab;
        public bool IsCanShowPreviousTab
        {
            get { return isCanShowPreviousTab; }
            set { isCanShowPreviousTab = value; RaisePropertyChanged("IsCanShowPreviousTab"); }
        }

        private bool isCanShowCloseRightTab;
        public bool IsCanShowCloseRightTab
        {
            get { return isCanShowCloseRightTab; }
            set { isCanShowCloseRightTab = value; RaisePropertyChanged("IsCanShowCloseRightTab"); }
        }

        public string LastCreatedHiddenTabID;

        private bool isAddButtonEnable;
        public bool IsAddButtonEnable
        {
            get { return isAddButtonEnable; }
            set { isAddButtonEnable = value; RaisePropertyChanged("IsAddButtonEnable"); }
        }

        private bool isUpdateAvailable;
        public bool IsUpdateAvailable
        {
            get { return isUpdateAvailable; }
            set { isUpdateAvailable = value; RaisePropertyChanged("IsUpdateAvailable"); }
        }

        private bool isMandatoryUpdate;
        public bool IsMandatoryUpdate
        {
            get { return isMandatoryUpdate; }
            set { isMandatoryUpdate = value; RaisePropertyChanged("IsMandatoryUpdate"); }
        }


        private List<DragData> draggedDataList;
        public List<DragData> DraggedDataList
        {
            get { return draggedDataList; }
            set { draggedDataList = value; RaisePropertyChanged("DraggedDataList"); }
        }

        public TabViewModel LastCreatedTabViewModel { get; set; }

        private List<string> jsonStringList = new List<string>();

        private string combinedJsonString;
        private SystemNavigationManagerPreview navigationManager;

        private string _lastStatus = string.Empty;
        private DateTime _lastEventTime = DateTime.MinValue;

        private Random random;
        private string virtualHostFolder;
        public string VirtualHostFolder
        {
            get { return virtualHostFolder; }
            set
            {
                virtualHostFolder = value;
                RaisePropertyChanged("VirtualHostFolder");
            }
        }

        private string aboutShowVersion;
        public string AboutShowVersion
        {
            get { return aboutShowVersion; }
            set
            {
                aboutShowVersion = value;
                RaisePropertyChanged("AboutShowVersion");
            }
        }

        private IAsyncOperation<IReadOnlyList<IStorageItem>> selectedDragandDropItem;
        public IAsyncOperation<IReadOnlyList<IStorageItem>> SelectedDragandDropItem
        {
            get { return selectedDragandDropItem; }
            set
            {
                selectedDragandDropItem = value;
                RaisePropertyChanged("SelectedDragandDropItem");
            }
        }

        private string noNetworkString;
        public string NoNetworkString
        {
            get { return noNetworkString; }
            set
            {
                noNetworkString = value;
                RaisePropertyChanged("NoNetworkString");
            }
        }
        private string homeNoNetworkString;
        public string HomeNoNetworkString
        {
            get { return homeNoNetworkString; }
            set
            {
                homeNoNetworkString = value;
                RaisePropertyChanged("HomeNoNetworkString");
            }
        }
        public StorageFolder ImageFolder;
        public async Task GetImagesFolderPath()
        {
            try
            {
                var package = Windows.ApplicationModel.Package.Current;
                var installedLocation = package.InstalledLocation;
                string path = Path.Combine(installedLocation.Path, "Images");
                ImageFolder = await StorageFolder.GetFolderFromPathAsync(path);
                SaveImagesPath(ImageFolder);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                    "Error in HomeViewModel.cs(GetImagesFolderPath: " + ex.Message);
            }
        }

        private string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; RaisePropertyChanged("FilePath"); }
        }

        public FileActivatedEventArgs LastSavedFileActivatedEventArgsFileAssociate { get; set; }
        public string LastSavedUuidFileAssociate { get; set; }
        private string pptxConversionFolder;
        public string PptxConversionFolder
        {
            get { return pptxConversionFolder; }
            set { pptxConversionFolder = value; }
        }
        private string fileAssociateFolder;
        public string FileAssociateFolder
        {
            get { return fileAssociateFolder; }
            set
            {
                fileAssociateFolder = value; ;
            }
        }

        public string LastStatus { get; set; }
        private string globalPopupUrl;
        public string GlobalPopupUrl
        {
            get { return globalPopupUrl; }
            set
            {
                globalPopupUrl = value;
                RaisePropertyChanged("GlobalPopupUrl");
            }
        }

        private bool isGlobalPopupVisibility;
        public bool IsGlobalPopupVisibility
        {
            get { return isGlobalPopupVisibility; }
            set
            {
                isGlobalPopupVisibility = value;
                RaisePropertyChanged("IsGlobalPopupVisibility");
            }
        }

        private bool globalPopupLoader;
        public bool GlobalPopupLoader
        {
            get { return globalPopupLoader; }
            set
            {
                globalPopupLoader = value;
                RaisePropertyChanged("GlobalPopupLoader");
            }
        }


        private bool isImportOptionEnable;
        public bool IsImportOptionEnable
        {
            get { return isImportOptionEnable; }
            set
            {
                isImportOptionEnable = value;
                RaisePropertyChanged("IsImportOptionEnable");
            }
        }

        private string isImportPasswordPopUpClosed;
        public string IsImportPasswordPopUpClosed
        {
            get { return isImportPasswordPopUpClosed; }
            set
            {
                isImportPasswordPopUpClosed = value;
                RaisePropertyChanged("IsImportPasswordPopUpClosed");
            }
        }

        private bool forFirstTime;
        public bool ForFirstTime
        {
            get { return forFirstTime; }
            set
            {
                forFirstTime = value;
                RaisePropertyChanged("ForFirstTime");
            }
        }

        private TaskCompletionSource<string> _webViewResponseTcs;
        #endregion

        /// <summary>
        /// Handles the data to initialize the HomeView class
        /// </summary>
        public HomeViewModel()
        {
            try
            {
                OpenFileEventService.FileReceived += OpenFileEventService_FileReceived;

                IsStoreBuild = false;

                var installedLocation = Windows.ApplicationModel.Package.Current.InstalledLocation;

                string nonetworkString = Path.Combine(installedLocation.Path, "Html", "nonetwork.html");

                string homenonetworkString = Path.Combine(installedLocation.Path, "Html", "homenonetwork.html");

                NoNetworkString = "file:///" + nonetworkString.Replace("\\", "/");

                HomeNoNetworkString = "file:///" + homenonetworkString.Replace("\\", "/");

                SetFontBasedOnOS();

                string OSVersion = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("OS_Version", null, ""));
                string AppVersion = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("APP_Version", null, ""));

                AboutShowVersion = "Version " + AppVersion + " (OS Build " + OSVersion + ")";

                random = new Random();

                NetworkInformation.NetworkStatusChanged += NetworkInformation_NetworkStatusChanged;

                EnsureTemDataFolderExistsAsync().ConfigureAwait(false);
                GetImagesFolderPath().ConfigureAwait(false);

            } catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                    "Error in HomeViewModel.cs(Constructor: " + ex.Message);
            }
        }

        private async void OpenFileEventService_FileReceived(string obj)
        {
            string args = obj;
            int tabIndex = TabViewList.ToList().FindIndex(tab => tab.Id == this.MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.Id);


            if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList.Count == 2)
            {
                if (tabIndex == 0)
                {
                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel = this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[1];
                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.tabSelectedIndex = 1;

                }
                else if (tabIndex == 1)
                {
                    if (!System.IO.File.Exists(args))
                    {
                        this.MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel = this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[1];
                        this.MainWindow_VM.MainWindow_cs.HomeViewModel.tabSelectedIndex = 1;

                    }
                }
            }
            else if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList.Count > 2)
            {
                if (tabIndex < 1)
                {
                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel = this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[1];
                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.tabSelectedIndex = 1;
                }
                else
                {
                    if (!System.IO.File.Exists(args))
                    {
                        this.MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel = this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[1];
                        this.MainWindow_VM.MainWindow_cs.HomeViewModel.tabSelectedIndex = 1;

                    }
                    else
                    {
                        this.MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel = this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[tabIndex];
                        
                        // Using TaskCompletionSource for asynchronous coordination
                        var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

                        // Get selected tab UUID of file maker into local variable, Each tab has unique UUID
                        var uuid = args.Split("&&&")[1];

                        // Set the async action to perform once login is done
                        Func<Task> toPerform = async () =>
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(uuid))
                                {
                                    int counter = -1;
                                    foreach (var item in this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList)
                                    {
                                        counter++;
                                        if (item.Id == uuid)
                                        {
                                            this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex = counter;
                                        }
                                    }
                                }
                                else
                                {
                                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex = TabViewList.Count - 1;
                                }

                                if (!ShowAppEvents.ShowModulesTitleChanged)
                                {
                                    if (!string.IsNullOrEmpty(SESSIONDETAILS.Show_ThemeColor))
                                        ThemeCss.SetAllThemeCssGlobal(SESSIONDETAILS.Show_ThemeColor);
                                    await Task.Delay(100);
                                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.ViewOnEditOnHiddenTab();
                                }
                                else
                                {
                                    this.MainWindow_VM.MainWindow_cs.HomeViewModel.ViewOnEditOnHiddenTab();
                                }

                                await Task.Delay(500);
                                if (!string.IsNullOrEmpty(args))
                                {
                                    bool isJson = args.Split("&&&")[2] == "makefile";
                                    bool result = await HandleChromeFileAndPassword(args.Split("&&&")[3], string.Empty, isJson, CheckFirstTimeNetwork());
                                    if (result)
                                    {
                                        PostMessageForImportingStatus("Converting", args?.Split("&&&")[3]);
                                        try
                                        {
                                            dynamic dynamicJsonObject = JsonConvert.DeserializeObject(args?.Split("&&&")[0]);

                                            var architecture = Package.Current.Id.Architecture;
                                            string importer = architecture == ProcessorArchitecture.X64 ? "64" : "32";
                                            var (blankPPtx, origin) = DeviceStorageConfig.GetMicrosoftOfficePath();
                                            var defaultOfficeFilePath = $"{origin}/x{importer}/ppt.pptx";
                                            var interFilePath = Path.Combine(PptxConversionFolder, $"{DateTime.Now.ToString("s").Replace(":", "-")}.pptx");
                                            System.IO.File.Copy(defaultOfficeFilePath, interFilePath, true);
                                            string type = string.Empty;
                                            if (isJson) type = "json"; else type = ".pptx";

                                            HomeViewModel.Logger.Info(LogManager.GetCallerInfo(), "Entering JSON");
                                            dynamicJsonObject["json"]["json_metaData"]["ChromeFile"] = true;
                                            dynamicJsonObject["json"]["json_metaData"]["fileName"] = args.Split("&&&")[3];
                                            dynamicJsonObject["json"]["json_metaData"]["uploadIn"] = "shared";
                                            dynamicJsonObject["json"]["json_metaData"]["fileToken"] = args.Split("&&&")[4];
                                            dynamicJsonObject["json"]["json_metaData"]["filePath"] = "";
                                            dynamicJsonObject["json"]["json_metaData"]["location"] = "share";
                                            HomeViewModel.Logger.Info(LogManager.GetCallerInfo(), "Completed JSON");
                                            string jsonString = JsonConvert.SerializeObject(dynamicJsonObject);
                                            string jsonToScript = jsonString.Replace("\\", "\\\\")
                                                        .Replace("\"", "\\\"")
                                                        .Replace("'", "\\'")
                                                        .Replace("\n", "\\n")
                                                        .Replace("\r", "\\r");

                                            if (isJson)
                                            {
                                                await WebView2.CoreWebView2.ExecuteScriptAsync($"searchstart('{jsonToScript}','{args.Split("&&&")[3].Replace("\\", "\\\\").Replace("'", "\\'")}','{type}')");
                                            }

                                            FeatherlyncTracker.SendToTracker(await ConstantData.ReadHomeFileAsync(), inputOutput: new Dictionary<string, string>() { { "input", $"{args.Split("&&&")[3]}" }, { "type", $"fileassociate_{SESSIONDETAILS.os}" }, { "output", $"{interFilePath}" } });
                                            BundleView.Post(async () =>
                                            {
                                                await ImportToPptxConversion(false, false, null, string.Empty, false, true, interFilePath, false);
                                            });

                                        }
                                        catch (Exception ex)
                                        {
                                            Logger.Error(LogManager.GetCallerInfo(), "Error while start searching the file: " + ex.Message);
                                        }

                                    }
                                }

                                tcs.SetResult(true); // Mark task as complete.
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(LogManager.GetCallerInfo(), "Exception OpenFileEventService_FileReceived: " + ex.Message);
                                tcs.SetException(ex); // Handle exceptions.
                            }
                        };

                        if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex == 0 && this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList.Count > 1)
                        {
                            if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[1].TabContent.ToString().Contains(ConstantData.HomeAppCloud))
                            {
                                if (!string.IsNullOrEmpty(this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[1].TabLoginTitle))
                                {
                                    await this.MainWindow_VM.MainWindow_cs.HomeViewModel.LoginPerformingWhenHome(true, toPerform);
                                }
                                else
                                {
                                    if (MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakeDocName || MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakeSheetName || MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakePresentationName || MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakesheetspreadsheetName)
                                    {
                                        await toPerform();
                                    }
                                }

                            }

                            else
                            {
                                await toPerform();
                            }

                        }
                        else
                        {
                            if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex != 0 && this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList.Count > 1)
                            {
                                if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex].TabContent.ToString().Contains(ConstantData.HomeAppCloud))
                                {

                                    var tabID = this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex].Id;
                                    if (!string.IsNullOrEmpty(this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabViewList[this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex].TabLoginTitle))
                                    {
                                        await this.MainWindow_VM.MainWindow_cs.HomeViewModel.LoginPerformingWhenHome(true, toPerform);
                                    }
                                    else
                                    {
                                        if (MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakeDocName || MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakeSheetName || MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakePresentationName || MainWindow_VM.MainWindow_cs.HomeViewModel.LastCreatedTabViewModel.TabLoginTitle == ConstantData.MakesheetspreadsheetName)
                                        {
                                            await toPerform();
                                        }
                                    }
                                }

                            }

                            else
                            {
                                await toPerform();
                            }

                        }
                    }
                }
            }
        }

        public string GenerateRandomId(int length)
        {
            try
            {
                const string chars = "0123456789"; // Characters allowed in the random name
                char[] randomName = new char[length];

                for (int i = 0; i < length; i++)
                {
                    randomName[i] = chars[random.Next(chars.Length)];
                }

                return new string(randomName);

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                    "Error in HomeViewModel.cs(GenerateRandomId: " + ex.Message);
                return "";
            }
        }

        private StorageFile _openWithFileAsync;
        public StorageFile OpenWithFileAsync
        {
            get
            {
                return _openWithFileAsync;

            }
            set
            {
                if (_openWithFileAsync != value)
                {
                    _openWithFileAsync = value;
                    RaisePropertyChanged("OpenWithFileAsync");
                }
            }
        }

        private TaskCompletionSource<string> _webViewResponseTaskforOpenWith;
        private TaskCompletionSource<string> _webViewResponseTaskforOpenWith_LoginMessage = new TaskCompletionSource<string>();

        public async Task HandleActivatedFileAsync(StorageFile args)
        {
            try
            {
                OpenWithFileAsync = args;
                var isOfflineSetup = CheckFirstTimeNetwork();
                if (!isOfflineSetup)
                {
                    _webViewResponseTaskforOpenWith = new TaskCompletionSource<string>();
                    isOfflineSetup = await _webViewResponseTaskforOpenWith.Task == "offlineSetupDone";
                    Task.Delay(1000).Wait();
                }

                if (!ForFirstTime)
                {
                    _webViewResponseTaskforOpenWith_LoginMessage = new TaskCompletionSource<string>();
                     await _webViewResponseTaskforOpenWith_LoginMessage.Task ;
                }
               
                if (args != null && isOfflineSetup)
                {
                    var selectedTabContent = (TabViewList.FirstOrDefault()?.DataContent as Grid);
                    if (selectedTabContent is Grid gridElement)
                    {
                        if (gridElement.Children.FirstOrDefault() is WebView2 selectedWebView)
                        {
                            selectedWebView.Focus(FocusState.Programmatic);
                            var dataObject = new JsonObject()
                            {
                                ["importMenuClicked"] = JsonValue.CreateBooleanValue(false),
                                ["fileAssociate"] = JsonValue.CreateBooleanValue(true),
                                ["rootDirectoryFilePath"] = JsonValue.CreateStringValue(OpenWithFileAsync.Path),
                            };

                            var jsonObject = new JsonObject()
                            {
                                ["operation"] = JsonValue.CreateStringValue("Action_checkForNativeImport"),
                                ["data"] = dataObject
                            };

                            selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());

                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                      "Error in HomeViewModel.cs (HandleActivatedFileAsync): " + ex.Message);
            }
        }
        public async void ImportToPPTX(bool nativeImport, bool isJson, bool importMenuClicked, bool openWithFile, string filePath, bool isCloudImport)
        {
            try
            {
                StorageFile storageFile = openWithFile ? OpenWithFileAsync : null;

                await ImportToPptxConversion(nativeImport, isJson, storageFile, string.Empty, importMenuClicked, openWithFile, filePath, isCloudImport);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                    "Error in HomeViewModel.cs (ImportToPPTX): " + ex.Message);
            }
        }

        public void PostMessageForImportingStatus(string msg, string fileName)
        {
            try
            {
                int status = msg switch
                {
                    "Failed" => 0,
                    "FileNotChosen" => 1,
                    "Converting" => 2,
                    "PaswordNeeded" => 3,
                    "IncorrectPassword" => 4,
                    _ => -1
                };

                var data = new JsonObject()
                {
                    ["status"] = JsonValue.CreateNumberValue(status),
                    ["fileName"] = JsonValue.CreateStringValue(fileName)
                };
                var jsonObject = new JsonObject()
                {
                    ["operation"] = JsonValue.CreateStringValue("Action_importStatus"),
                    ["data"] = data
                };

                var selectedTabContent = TabViewList?.FirstOrDefault()?.DataContent as Grid;
                if (selectedTabContent != null)
                {
                    if (selectedTabContent.Children.FirstOrDefault() is WebView2 selectedWebView)
                    {
                        selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                    "Error in HomeViewModel.cs (PostMessageForImportingStatus): " + ex.Message);
            }
        }

        public async Task ImportToPptxConversion(bool nativeImport, bool isJson, StorageFile storageFile, string passwordParam, bool importMenuClicked, bool openWithFile, string filePath, bool isCloudImport)
        {
            try
            {
                var selectedTabContent = (TabViewList.FirstOrDefault(_ => _.IsSelected.Equals(true))?.DataContent as Grid);
                if (selectedTabContent is not null && selectedTabContent.FindName("webView") is WebView2 selectedWebView)
                {
                    dynamic dynamicJsonObject = new { };
                    selectedWebView.Focus(FocusState.Programmatic);
                    var dataObject = new JsonObject()
                    {
                        ["importMenuClicked"] = JsonValue.CreateBooleanValue((isJson ? false : true)),
                        ["fileAssociate"] = JsonValue.CreateBooleanValue(false)
                    };

                    var jsonObject = new JsonObject()
                    {
                        ["operation"] = JsonValue.CreateStringValue("Action_checkForNativeImport"),
                        ["data"] = dataObject
                    };

                    if ((nativeImport == false && importMenuClicked == false && isCloudImport == false) || (importMenuClicked == false && openWithFile == false && nativeImport == false && isCloudImport == true))
                    {
                        await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                        await Task.Delay(10);
                        selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                    }

                    StorageFile storageFile_ = storageFile;
                    if (!isJson && (nativeImport || openWithFile) && storageFile_ is null)
                        return;

                    else if ((nativeImport == false && openWithFile == false && importMenuClicked == true && isCloudImport == false) || (nativeImport == false && importMenuClicked == false && openWithFile == false && isCloudImport == true) || (isCloudImport == true && importMenuClicked == true && openWithFile == false && nativeImport == false))
                    {
                        if (!(importMenuClicked == true && nativeImport == false))
                            await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                        else
                        {
                            var autoFocusDataObject = new JsonObject()
                            {
                                ["importMenuClicked"] = JsonValue.CreateBooleanValue(true),
                                ["fileAssociate"] = JsonValue.CreateBooleanValue(false)
                            };
                            var autoFocusJsonObject = new JsonObject()
                            {
                                ["operation"] = JsonValue.CreateStringValue("Action_checkForNativeImport"),
                                ["data"] = autoFocusDataObject
                            };
                            selectedWebView.CoreWebView2.PostWebMessageAsJson(autoFocusJsonObject.ToString());
                        }
                    }

                    var FileNotChosen = new JsonObject()
                    {
                        ["json"] = JsonValue.CreateBooleanValue(true),
                        ["message"] = JsonValue.CreateStringValue("FileNotChosen"),
                    };
                    var FileNotChosenjsonObject = new JsonObject()
                    {
                        ["operation"] = JsonValue.CreateStringValue("importingToPresentationInfo"),
                        ["data"] = FileNotChosen
                    };

                    var invalidFormat = new JsonObject()
                    {
                        ["json"] = JsonValue.CreateBooleanValue(true),
                        ["message"] = JsonValue.CreateStringValue("InavalidFormat"),
                    };
                    var InvalidFormatjsonObject = new JsonObject()
                    {
                        ["operation"] = JsonValue.CreateStringValue("importingToPresentationInfo"),
                        ["data"] = invalidFormat
                    };

                    // Show window
                    if ((nativeImport == true && importMenuClicked == true && isCloudImport == false) || (nativeImport == true && openWithFile == true && filePath == string.Empty && isCloudImport == false))
                    {
                        if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.selectedVersionId == "exe" && !SESSIONDETAILS.InstantImport)
                        {
                            if (openWithFile && importMenuClicked)
                            {
                                await selectedWebView.CoreWebView2.ExecuteScriptAsync($"openinstimportpopup()");
                                return;
                            }
                            else
                            {
                                var filepicker = await FilePickerPath(false, string.Empty);
                                if (filepicker is not null)
                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync($"openinstimportpopup()");
                                else
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    return;
                                }

                                storageFile_ = filepicker;
                                if (isJson == false && importMenuClicked == true && openWithFile == false && filepicker is null && nativeImport == true)
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    return;
                                }

                                return;
                            }
                        }

                        if (openWithFile == false)
                        {
                            var filepicker = await FilePickerPath(false, string.Empty);
                            if (filepicker is null)
                            {
                                if ((isJson == false && importMenuClicked == true && openWithFile == false && filepicker is null && nativeImport == true) || isCloudImport == false)
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    return;
                                }

                                return;
                            }
                            storageFile_ = filepicker;
                        }

                        if (openWithFile == true)
                        {

                            if (importMenuClicked)
                            {
                                selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                await selectedWebView.CoreWebView2.ExecuteScriptAsync($"startnativeImport('{storageFile.Path.Replace(@"\", @"\\").Replace("'", @"\'")}','nativeimport',{SESSIONDETAILS.InstantImport.ToString().ToLower()})");
                            }
                        }

                        else if (filePath != string.Empty && string.IsNullOrEmpty(storageFile_?.Path))
                        {
                            StorageFile file;
                            if (filePath.EndsWith(".pptx", StringComparison.OrdinalIgnoreCase) || (filePath.EndsWith(".potx", StringComparison.OrdinalIgnoreCase)))
                            {
                                file = await StorageFile.GetFileFromPathAsync(@filePath);
                                var basicProperties = await file.GetBasicPropertiesAsync();
                                var fileSize = basicProperties.Size;

                                try
                                {
                                    if (AppCenterUtils.GetFeatureFlag("uploading_limited_filesize", "false") == true && fileSize > Convert.ToUInt64(AppCenterUtils.GetFeatureFlag("uploading_limited_filesize_value", "10")) * 1024 * 1024)
                                    {
                                        await NotificationService.ShowMessageDialogAsync(ConstantData.OfflineImportFileError, ConstantData.OfflineImportFileTooBig);
                                        if (isCloudImport == false)
                                        {
                                            selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                            await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                        }
                                        return;
                                    }
                                    using (var stream = await file.OpenAsync(Windows.Storage.FileAccessMode.Read))
                                    {
                                        File = stream;
                                        using (var readerStream = File.AsStreamForRead())
                                        {
                                            using (MemoryStream memoryStream = new MemoryStream())
                                            {
                                                readerStream.CopyTo(memoryStream);
                                                File_bytes = memoryStream.ToArray();
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error(LogManager.GetCallerInfo(),
                                        "Error in HomeViewModel.cs (GetFeatureFlag): " + ex.Message);
                                }
                            }
                            else
                            {
                                await NotificationService.ShowMessageDialogAsync(ConstantData.OfflineImportFileError, ConstantData.OfflineImportFileTooBig);
                                return;
                            }
                        }
                    }

                    string chromeFileName = nativeImport == false ? storageFile_?.Name : storageFile_?.Path;
                    if (isJson == false)
                    {
                        if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.selectedVersionId == "exe")
                        {
                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"startnativeImport('{storageFile_.Path.Replace(@"\", @"\\").Replace("'", @"\'")}','nativeimport',true,'{selectedWebView.Parent.GetHashCode()}')");
                        }
                        else
                        {
                            dynamicJsonObject = await NotificationService.FilePasswordChecker(fileName: nativeImport == false ? storageFile_.Name : storageFile_.Path, passwordParam: passwordParam, isNative: nativeImport, storageFile_: storageFile_, Location: string.Empty, openWith: openWithFile, importMenu: importMenuClicked, UriHeader: UriHeader, isCloudImport: false, instantImport: importMenuClicked || openWithFile || SESSIONDETAILS.InstantImport);

                            if (dynamicJsonObject.ContainsKey("Password"))
                            {
                                var chromeFile = Convert.ToString(dynamicJsonObject["Password"]);
                                if (chromeFile == "FileNotChosen")
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    PostMessageForImportingStatus("FileNotChosen", chromeFileName);

                                    if (!importMenuClicked && openWithFile)
                                        return;

                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(FileNotChosenjsonObject.ToString());
                                }
                                else
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    PostMessageForImportingStatus(chromeFile, chromeFileName);

                                    if (openWithFile || filePath != string.Empty)
                                        return;

                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    if (Convert.ToString(dynamicJsonObject["json"]["json_metaData"]["chromeFileSettings"]["extension"]).ToLower() == ".pptx")
                                    {
                                        selectedWebView.CoreWebView2.PostWebMessageAsJson(FileNotChosenjsonObject.ToString());
                                    }
                                    else
                                    {
                                        selectedWebView.CoreWebView2.PostWebMessageAsJson(InvalidFormatjsonObject.ToString());
                                    }
                                }
                                return;
                            }

                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"startnativeImport('{storageFile_.Path.Replace(@"\", @"\\").Replace("'", @"\'")}','nativeimport',{SESSIONDETAILS.InstantImport.ToString().ToLower()},'{selectedWebView.Parent.GetHashCode()}')");
                            if (((filePath != string.Empty && storageFile_ is not null && openWithFile == false)))
                            {
                                await selectedWebView.CoreWebView2.ExecuteScriptAsync("window.onwheel = e => e.preventDefault()");
                                await selectedWebView.CoreWebView2.ExecuteScriptAsync("window.focus()");
                                await selectedWebView.CoreWebView2.ExecuteScriptAsync("document.body.click();");
                            }
                        }
                    }
                    else
                    {
                        if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.selectedVersionId == "exe")
                        {
                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"startnativeImport('{storageFile_.Path.Replace(@"\", @"\\").Replace("'", @"\'")}','nativeimportjson',{SESSIONDETAILS.InstantImport.ToString().ToLower()})");
                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"StatusForJsonImport('Converting')");
                        }
                        else
                        {
                            dynamicJsonObject = await NotificationService.FilePasswordChecker(fileName: nativeImport == false ? storageFile_.Name : storageFile_.Path, passwordParam: passwordParam, isNative: nativeImport, storageFile_: storageFile_, Location: string.Empty, openWith: openWithFile, importMenu: importMenuClicked, UriHeader: UriHeader, isCloudImport: false, instantImport: importMenuClicked || openWithFile || SESSIONDETAILS.InstantImport);
                            if (dynamicJsonObject.ContainsKey("Password"))
                            {
                                var chromeFile = Convert.ToString(dynamicJsonObject["Password"]);
                                if (chromeFile == "FileNotChosen")
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    PostMessageForImportingStatus("FileNotChosen", chromeFileName);

                                    if (!importMenuClicked && openWithFile)
                                        return;

                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(FileNotChosenjsonObject.ToString());
                                }
                                else
                                {
                                    selectedWebView.CoreWebView2.PostWebMessageAsJson(jsonObject.ToString());
                                    PostMessageForImportingStatus(chromeFile, chromeFileName);

                                    if (openWithFile || filePath != string.Empty)
                                        return;

                                    await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                                    if (Convert.ToString(dynamicJsonObject["json"]["json_metaData"]["chromeFileSettings"]["extension"]).ToLower() == ".pptx")
                                    {
                                        selectedWebView.CoreWebView2.PostWebMessageAsJson(FileNotChosenjsonObject.ToString());
                                    }
                                    else
                                    {
                                        selectedWebView.CoreWebView2.PostWebMessageAsJson(InvalidFormatjsonObject.ToString());
                                    }
                                }
                                return;
                            }
                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"startnativeImport('{storageFile_.Path.Replace(@"\", @"\\").Replace("'", @"\'")}','nativeimportjson',{SESSIONDETAILS.InstantImport.ToString().ToLower()})");
                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"StatusForJsonImport('Converting')");
                        }
                    }

                    var architecture = Package.Current.Id.Architecture;
                    string importer = architecture == ProcessorArchitecture.X64 ? "64" : "32";
                    var (blankPPtx, origin) = DeviceStorageConfig.GetMicrosoftOfficePath();
                    filePath = Path.Combine(PptxConversionFolder, $"{DateTime.Now.ToString("s").Replace(":", "-")}.pptx");
                    var defaultOfficeFilePath = $"{origin}/x{importer}/ppt.pptx";
                    if (!WindowExtension.IsExist(ref filePath))
                        System.IO.File.Copy(defaultOfficeFilePath, filePath);

                    string type = string.Empty;
                    if (isJson) type = "json"; else type = ".pptx";

                    HomeViewModel.Logger.Info(LogManager.GetCallerInfo(), nativeImport ? "Entering JSON" : "Entering Chrome File");
                    var mode = nativeImport == false ? "drag&drop_offline" : "dialoguebox_offline";
                    var data = WinUIExtension.PopulateChromeFileData(FolderType.Default, storageFile_?.Name, storageFile_?.Path, azureUrl: storageFile_?.FileType == ".pptx" ? "SHOW_FILES_Component/home.html" : "SHOW_FILES_Component/charts_conversion.html", mode: mode, Token: storageFile_?.Name, extension: storageFile_?.FileType, dualScreen: DualScreenHeader, message: "Conversion success", password: passwordParam);

                    var convertedData = ConvertToCorrectTypes(data);
                    foreach (var item in convertedData.ToObjectArray())
                    {
                        dynamicJsonObject["json"]["json_metaData"][ReturnTagName(item.ToString())] = ReturnTagValue(convertedData, item.ToString());
                    }

                    dynamicJsonObject["json"]["json_metaData"]["ChromeFile"] = true;
                    dynamicJsonObject["json"]["json_metaData"]["fileName"] = chromeFileName;

                    dynamicJsonObject["json"]["json_metaData"]["filebytes"] = storageFile_ is not null ? Convert.ToBase64String(File_bytes) : string.Empty;
                    dynamicJsonObject["json"]["json_metaData"]["location"] = nativeImport == false ? "share" : "system";
                    dynamicJsonObject["json"]["json_metaData"]["fileToken"] = storageFile_?.Name;
                    dynamicJsonObject["json"]["json_metaData"]["filePath"] = storageFile_?.Path;
                    HomeViewModel.Logger.Info(LogManager.GetCallerInfo(), "Completed JSON");

                    string jsonString = JsonConvert.SerializeObject(dynamicJsonObject);
                    string jsonToScript = jsonString.Replace("\\", "\\\\")
                                .Replace("\"", "\\\"")
                                .Replace("'", "\\'")
                                .Replace("\n", "\\n")
                                .Replace("\r", "\\r");
                    if (isJson)
                    {
                        if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex == 0)
                        {

                            await selectedWebView.CoreWebView2.ExecuteScriptAsync($"searchstart('{jsonToScript}','{chromeFileName?.Replace("\\", "\\\\").Replace("'", "\\'")}','{type}')");
                        }
                    }

                    if (this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex == 0)
                    {
                        string extension = nativeImport == true ?
            Path.GetExtension(storageFile_.Path) : storageFile_.FileType;

                        if (!storageFile_.FileType.Equals(".pptx", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".pptx", StringComparison.OrdinalIgnoreCase))
                        {
                            PostMessageForImportingStatus("InavalidFormat", chromeFileName);

                            if (!importMenuClicked && openWithFile && filePath != string.Empty && filePath.Length > 0)
                                return;

                            await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");
                            selectedWebView.CoreWebView2.PostWebMessageAsJson(InvalidFormatjsonObject.ToString());
                            return;
                        }
                    }

                    var paswwordbase64 = ConstantData.PreExistingCheckFilePasswordWithoutPassword(dynamicJsonObject);
                    var isPasswordRequired = paswwordbase64.Property("result").Value.Value<bool>();
                    if (paswwordbase64 is not null && isPasswordRequired && (nativeImport || openWithFile))
                    {
                        storageFile = null;
                    }

                    if (((isCloudImport == true && this.MainWindow_VM.MainWindow_cs.HomeViewModel.TabSelectedIndex == 0) || nativeImport == true) && SESSIONDETAILS.InstantImport is false && !SESSIONDETAILS.sanitizeJson)
                        await selectedWebView.CoreWebView2.ExecuteScriptAsync("OfflineImportingPopupVisibility()");

                    try
                    {
                        if (dynamicJsonObject.ContainsKey("Error") && this.MainWindow_VM.MainWindow_cs.HomeViewModel.selectedVersionId == "store")
                        {
                            if (Jsonhelper.GetStringValue(dynamicJsonObject["Error"]) != "restApp")
                            {
                                UriHeader = ConstantData.HomeAppCloud + (ConstantData.NormalPopup).Replace("__language__",
                         MyCultureInfo.CheckLanguageCode(SESSIONDETAILS.Show_CultureInfo)) + "&dualScreen=false&loginPageMode=copy&popupMode=error&errorPageMode=import&platform_localize=" + MyCultureInfo.CheckLanguageCode(SESSIONDETAILS.Show_CultureInfo) + "&platform=";
                                MainWindow_VM.MainWindow_cs.HomeViewModel.ForFirstTime = true;
                                await UpdateExecuteScriptWithUri();
                            }
                            else
                            {
                                TaskCompletionSource<string> _webViewResponseTaskWherePopUp = new TaskCompletionSource<string>();

                                await _webViewResponseTaskWherePopUp.Task;
                            }
                            return;
                        }

                        HomeViewModel.Logger.Info(LogManager.GetCallerInfo(), "Enter Search");
                        File_bytes = null;
                        if (openWithFile == true) { FeatherlyncTracker.SendToTracker(await ConstantData.ReadHomeFileAsync(), inputOutput: new Dictionary<string, string>() { { "input", $"{storageFile_?.Path}" }, { "type", $"fileassociate_{SESSIONDETAILS.os}" }, { "output", $"{filePath}" } }); } else { FeatherlyncTracker.SendToTracker(await ConstantData.ReadHomeFileAsync(), inputOutput: new Dictionary<string, string>() { { "input", $"{storageFile_?.Path}" }, { "type", $"{ConstantData.TrackFileMode[2]}_{SESSIONDETAILS.os}" }, { "output", $"{filePath}" } }); }
                        await this.MainWindow_VM.MainWindow_cs.HomeViewModel.StoreData(filePath, $"\\HiSho__{ShowCommonUtil.RandomString(6, false).ToLower()}{Guid.NewGuid().ToString()}", checkTabSelected: false, singleAppStart: false, selcttabIndex: 0, webView2_: selectedWebView, uuid: StorageFile.GetFileFromPathAsync(@filePath).GetAwaiter().GetResult()?.FileType, PostCompletedMessage: false, passwordAsyncData: jsonToScript);
                        HomeViewModel.Logger.Info(LogManager.GetCallerInfo(), "Exit Search");
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(LogManager.GetCallerInfo(),
                            "Error while start searching the file: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),
                     "Error in HomeViewModel.cs (ImportToPptxConversion): " + ex.Message);
            }
        }
    }
}
