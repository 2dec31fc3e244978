using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using ShowWinUI.Base;
using ShowWinUI.Helper;
using ShowWinUI.Model;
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
using WinRT.Interop;
using Microsoft.Web.WebView2.Core;


using Windows.UI.Core.Preview;
using Windows.UI.ApplicationSettings;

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
                RaisePropertyChanged("HiddenBackgroundGrid");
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

        /// <summary>
        /// Keeps the packaged Images folder's path in local settings under "ImagesPath".
        /// </summary>
        private void SaveImagesPath(StorageFolder imagesFolder)
        {
            ShowCommonUtil.SetValueToLocalSettings("ImagesPath", imagesFolder.Path);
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
                OpenFileEventService.FileReceived += HandleActivatedFile;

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

                            PostToHomePage(selectedWebView, jsonObject.ToString());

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

    }
}
