/*
 * Handles three jobs for the home view: importing Office files, switching tabs between live pages
 * and offline pages as connectivity changes, and building the tab items that host a WebView2. An
 * import first checks that the file exists and whether it is encrypted. If the caller has no
 * password, the page is asked for one, and the code waits on _webViewResponseTcs until that source
 * is completed. Conversion results are posted as JSON web messages to the first tab's WebView2.
 * Network events are throttled, then marshalled to the UI thread, and they reach
 * NetworkStatusDepends only when the status actually changes. HomePageTabListLoad must set
 * PrimaryUrl and BackUpUrlForNoNetworkUrlLoadingTime and call CreatingTabViewUI before each tab is
 * built, because creatingTabItem reads those values together with this.Grid and this.WebView2.
 */
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShowWinUI.Base;
using ShowWinUI.Model;
using ShowWinUI.Util;
using ShowWinUI.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.DataTransfer;
using Windows.Data.Json;
using Windows.Foundation;
using Windows.Networking.Connectivity;
using Windows.Storage;
using Windows.Storage.FileProperties;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Evdeza.Logging;
using static ShowWinUI.Util.ShowCommonUtil;
using System.ComponentModel;
using static ShowWinUI.Utils.StaticMethods;
using WinUI = Microsoft.UI.Xaml;
using Windows.Graphics;
using Evdeza.Logging.Logger;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// Validates the file with IsValidFile and then checks that its path exists on disk. It
        /// returns a new StorageFile opened from the same path. An invalid file throws a plain
        /// Exception, and a missing path throws FileNotFoundException.
        /// </summary>
        async Task<StorageFile> GetStorageFileAsync(StorageFile storageFile)
        {        
            if (!IsValidFile(storageFile))
                throw new Exception("Invalid file path.");

            // Because the check uses System.IO, the path has to be reachable as an ordinary
            // file-system path and not only through a brokered StorageFile.
            if (!System.IO.File.Exists(storageFile.Path))
                throw new FileNotFoundException("File not found.", storageFile.Path);

            return await StorageFile.GetFileFromPathAsync(storageFile.Path);
        }

        /// <summary>
        /// Returns an empty string for files that are not protected, and the caller's password when
        /// one is supplied. Otherwise it posts a status message to the page and suspends until
        /// something completes _webViewResponseTcs with the answer.
        /// </summary>
        async Task<string> ResolvePasswordAsync(StorageFile file, string passwordParam)
        {
            // Any content that is not a zip archive counts as protected here, so such files also
            // reach the password prompt.
            bool isPasswordProtected = await IsOfficeFilePasswordProtected(file);
            if (!isPasswordProtected) return "";

            if (!string.IsNullOrEmpty(passwordParam))
                return passwordParam;

            PostMessageForImportingStatus("PaswordNeeded", file.DisplayName);

            // Each call replaces the field, so only the most recent waiter can be completed
            // through it.
            _webViewResponseTcs = new TaskCompletionSource<string>();
            return await _webViewResponseTcs.Task;
        }
        /// <summary>
        /// Performs the same wait as ResolvePasswordAsync, but without checking the file or posting
        /// a status message first.
        /// </summary>
        async Task<string> WaitForPasswordAsync()
        {
            _webViewResponseTcs = new TaskCompletionSource<string>();
            return await _webViewResponseTcs.Task;
        }

        /// <summary>
        /// Builds a two-level message and posts it to the first tab. The method has no awaits, so
        /// it runs synchronously. The urls are serialized to JSON text and stored as a string
        /// field. For example, ["a","b"] becomes the string "[\"a\",\"b\"]" under zslideFilePath.
        /// </summary>
        async Task SendConversionResultAsync(string filePath, IEnumerable<string> urls,bool importMenuClicked,bool openWithFile, bool isNativeImport,string fileName,string fileType)
        {
            string urlAsString = System.Text.Json.JsonSerializer.Serialize(urls);
            var newObject = new JsonObject
            {
            { "isNativeImport", JsonValue.CreateBooleanValue(isNativeImport) },
                { "importMenuClicked", JsonValue.CreateBooleanValue(importMenuClicked) },
                { "fileAssociate", JsonValue.CreateBooleanValue(openWithFile)},
                { "rootDirectoryFilePath", JsonValue.CreateStringValue(filePath)},
                { "fileName", JsonValue.CreateStringValue(fileName) },
                  { "fileType", JsonValue.CreateStringValue(fileType) },
                { "zslideFilePath", JsonValue.CreateStringValue(urlAsString)}

            };
            // The data field holds the inner object's JSON text as a string, not a nested object,
            // so the receiver has to parse it a second time. Convert.ToString on the JsonObject
            // yields its JSON text.
            var jsonValue = new JsonObject
            {
                { "operation", JsonValue.CreateStringValue("Action_createDocumentFromZslide") },
                { "data", JsonValue.CreateStringValue(Convert.ToString(newObject))  }

            };
            // Only the first tab is addressed. If there are no tabs, or the first tab's content is
            // not a Grid whose first child is a WebView2, nothing is sent.
            var firstTabGrid = TabViewList?.FirstOrDefault()?.DataContent as Microsoft.UI.Xaml.Controls.Grid;
            var firstWebView2 = firstTabGrid?.Children.FirstOrDefault() as WebView2;
            // The first tab's WebView2 must already have its CoreWebView2 initialized, because
            // CoreWebView2 is dereferenced without a null check.
            firstWebView2?.CoreWebView2.PostWebMessageAsJson(jsonValue.ToString());
        }

        /// <summary>
        /// Variant of SendConversionResultAsync for online imports. It sends importFilePath as a
        /// plain string under a different operation name. After posting, it switches to the home
        /// tab, but only when a WebView2 was found.
        /// </summary>
        async Task SendConversionFromOnlineResultAsync(string filePath,string importFilePath, bool importMenuClicked, bool openWithFile, bool isNativeImport, string fileName, string fileType)
        {        
            var newObject = new JsonObject
            {
            { "isNativeImport", JsonValue.CreateBooleanValue(isNativeImport) },
                { "importMenuClicked", JsonValue.CreateBooleanValue(importMenuClicked) },
                { "fileAssociate", JsonValue.CreateBooleanValue(openWithFile)},
                { "rootDirectoryFilePath", JsonValue.CreateStringValue(filePath)},
                { "fileName", JsonValue.CreateStringValue(fileName) },
                  { "fileType", JsonValue.CreateStringValue(fileType) },
                { "importFilePath", JsonValue.CreateStringValue(importFilePath)}

            };
            var jsonValue = new JsonObject
            {
                { "operation", JsonValue.CreateStringValue("Action_importFileUpload") },
                { "data", JsonValue.CreateStringValue(Convert.ToString(newObject))  }

            };
            var firstTabGrid = TabViewList?.FirstOrDefault()?.DataContent as Microsoft.UI.Xaml.Controls.Grid;
            var firstWebView2 = firstTabGrid?.Children.FirstOrDefault() as WebView2;
            if (firstWebView2 != null)
            {
                firstWebView2.CoreWebView2.PostWebMessageAsJson(jsonValue.ToString());
                GoToHomeTab("");
            }
        }

        /// <summary>
        /// Decides protection from the package layout. A readable zip counts as protected only if
        /// it has an entry named EncryptionInfo. Encrypted Office Open XML documents are stored as
        /// compound files rather than zips, so opening them as a zip throws InvalidDataException,
        /// and that is reported as protected.
        /// </summary>
        public async Task<bool> IsOfficeFilePasswordProtected(StorageFile file)
        {
            using (Stream stream = await file.OpenStreamForReadAsync())
            {
                try
                {
                    // leaveOpen is true, so the archive does not close the stream; the outer using
                    // disposes it instead.
                    using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read, true))
                    {
                        // The match is on the whole entry path, ignoring case, so an
                        // EncryptionInfo entry inside a folder would not count.
                        return archive.Entries.Any(e => e.FullName.Equals("EncryptionInfo", StringComparison.OrdinalIgnoreCase));
                    }
                }
                catch (InvalidDataException ex)
                {
                    Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(IsOfficeFilePasswordProtected: " + ex.Message);
                    // Any non-zip content ends up here, not only encrypted documents.
                    return true;
                }
            }
        }





        /// <summary>
        /// Reports "Connected" only when an internet connection profile exists and its level is
        /// InternetAccess. Local-only or constrained access reports "Disconnected". If reading the
        /// profile throws, the error is logged and no status is sent.
        /// </summary>
        void CheckNetworkStatus()
        {
            try
            {
                ConnectionProfile profile = NetworkInformation.GetInternetConnectionProfile();
                if (profile != null && profile.GetNetworkConnectivityLevel() == NetworkConnectivityLevel.InternetAccess)
                {
                    LoadUI("Connected");
                }
                else
                {
                    LoadUI("Disconnected");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CheckNetworkStatus: " + ex.Message);
            }
        }
        /// <summary>
        /// Queues the status onto the main window's dispatcher. Because the comparison with
        /// LastStatus and the update both run on the UI thread, repeated reports are collapsed. For
        /// example, Connected followed by Connected triggers NetworkStatusDepends once. Exceptions
        /// thrown inside the queued callback are not caught by this try block.
        /// </summary>
        void LoadUI(string message)
        {
            try
            {
                MainWindow_VM.MainWindow_cs.DispatcherQueue.TryEnqueue(new DispatcherQueueHandler(() =>
                {
                    if (LastStatus != message)
                    {
                        LastStatus = message;
                        NetworkStatusDepends(message);
                    }
                }));               
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(LoadUI: " + ex.Message);
            }
        }


        /// <summary>
        /// Drops events that arrive within 500 ms of the last accepted one. With events at 0, 300,
        /// 600 and 900 ms, the ones at 0 and 600 are handled. The 300 ms event falls 300 ms after
        /// 0, and the 900 ms event falls 300 ms after 600, so both are dropped.
        /// </summary>
        void NetworkInformation_NetworkStatusChanged(object sender)
        {
            try
            {
                var now = DateTime.Now;
                if ((now - _lastEventTime).TotalMilliseconds < 500)
                    return;

                // The timestamp moves only for accepted events, so the window is measured from the
                // last event that was actually handled.
                _lastEventTime = now;
                CheckNetworkStatus();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(NetworkInformation_NetworkStatusChanged Event: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns true when the IsFirstTimeNetworkCheck local setting holds any non-empty value.
        /// It returns false when the setting is missing or empty, or when reading it throws. This
        /// flag chooses between the two modes of NetworkStatusDepends and decides whether tabs
        /// start on offline pages.
        /// </summary>
        bool CheckFirstTimeNetwork() {
            try
            {
                var IsFirstTimeNetworkCheck = Convert.ToString(GetValueFromLocalSettings("IsFirstTimeNetworkCheck", null, ""));
                if (!string.IsNullOrEmpty(IsFirstTimeNetworkCheck))
                {
                    return true;
                    
                }
                return false;

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CheckFirstTimeNetwork Event: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs the same test as CheckNetworkStatus, but answers synchronously and leaves
        /// LastStatus untouched.
        /// </summary>
        public bool NetworkCheck()
        {
            try
            {
                ConnectionProfile profile = NetworkInformation.GetInternetConnectionProfile();
                if (profile != null && profile.GetNetworkConnectivityLevel() == NetworkConnectivityLevel.InternetAccess)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(NetworkCheck Event: " + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// When the flag is not set, Connected reloads every tab from LastSavedUrl. Disconnected
        /// saves each tab's address and swaps it for an offline page. When the flag is set, only
        /// Connected acts: tabs currently on an offline page return to their saved address, or are
        /// closed if they have none. There is no try block here, so exceptions propagate into the
        /// dispatcher callback.
        /// </summary>
        public void NetworkStatusDepends(string msg)
        {
            if (!CheckFirstTimeNetwork())
            {
                if (msg == "Connected")
                {
                    if (TabViewList != null && TabViewList.Count > 0)
                    {
                        foreach (TabViewModel TabViewModel in TabViewList)
                        {
                            // Relies on each tab's DataContent being a Grid whose first child is a
                            // WebView2, which is the layout CreatingTabViewUI builds.
                            var Grid = TabViewModel.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                            var WebView2 = Grid.Children.FirstOrDefault() as WebView2;
                            // LastSavedUrl must hold an absolute URI; new Uri throws on null or
                            // relative text.
                            WebView2.Source = new Uri(TabViewModel.LastSavedUrl);
                        }
                    }
                }
                else
                {
                    if (TabViewList != null && TabViewList.Count > 0)
                    {
                        int i = 0;
                        foreach (TabViewModel TabViewModel in TabViewList)
                        {
                            var Grid = TabViewModel.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                            var WebView2 = Grid.Children.FirstOrDefault() as WebView2;
                            // A tab never shown has no CoreWebView2 yet; its address is its Url.
                            var CurrentUrl = WebView2.CoreWebView2?.Source ?? TabViewModel.Url;
                            // Skipping addresses that contain "nonetwork" stops an offline page
                            // from replacing the real address already saved in LastSavedUrl.
                            if (!CurrentUrl.Contains("nonetwork"))
                            {
                                TabViewModel.LastSavedUrl = CurrentUrl;
                            }
                            // The first tab is the non-closable home tab created by
                            // creatingTabItem, so it gets the home offline page; every other tab
                            // gets the general one.
                            if (i == 0)
                            {
                                WebView2.Source = new Uri(HomeNoNetworkString);
                            }
                            else
                            {
                                WebView2.Source = new Uri(NoNetworkString);
                            }
                            i++;
                        }
                    }
                }
            }
            else
            {
                if (msg == "Connected")
                {
                    if (TabViewList != null && TabViewList.Count > 0)
                    {
                        // ToList takes a copy, since TabCloseRequest removes tabs inside the loop.
                        foreach(var TabViewModel in TabViewList.ToList())
                        {
                            var Grid = TabViewModel.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                            var WebView2 = Grid.Children.FirstOrDefault() as WebView2;
                            // A null source means the core was never created, and such tabs are
                            // left alone.
                            var nonetwork = WebView2.CoreWebView2?.Source;
                            if (nonetwork != null && nonetwork.Contains("nonetwork"))
                            {
                                // A tab sitting on the offline page with no saved address to
                                // return to is closed rather than left offline.
                                if (!string.IsNullOrEmpty(TabViewModel.LastSavedUrl))
                                {
                                    WebView2.CoreWebView2.Navigate(TabViewModel.LastSavedUrl);
                                }
                                else
                                {
                                    TabCloseRequest(TabViewModel);
                                }
                            }
                        }                        
                    }
                }
            }
        }


        /// <summary>
        /// Restores tabs from the JSON array stored in the url_list setting. For each entry it sets
        /// PrimaryUrl and the backup URL, then calls CreatingTabViewUI and
        /// ListingPageUIFunctionality. The first entry becomes the home tab, and later entries use
        /// their own Url, IsOpened and Zuid. With no saved list, a single home tab is created at
        /// the default address.
        /// </summary>
        public void HomePageTabListLoad()
        {
            try
            {

                var url_list = Convert.ToString(GetValueFromLocalSettings("url_list", null, ""));
                if (!string.IsNullOrEmpty(url_list))
                {
                    // While this is true, creatingTabItem takes the restored selection flag
                    // instead of selecting each new tab.
                    IsRetrievalData = true;
                    // Each element must be an object with Url, IsOpened and Zuid. A missing key
                    // makes ToString or the bool cast throw; the catch below logs it, and the
                    // remaining tabs are not restored.
                    JArray jArray = JArray.Parse(url_list);
                    int j = 0;
                    foreach (JToken item in jArray)
                    {
                        JObject obj = ((JObject)item);
                        string tabUrl = obj["Url"].ToString();
                        string oldHost = Convert.ToString(GetValueFromLocalSettings("Host", null, ""));
                        string oldHomeTabUrl = Convert.ToString(GetValueFromLocalSettings("homeTabURL", null, ""));
                        string oldZuid = Convert.ToString(GetValueFromLocalSettings("Zuid", null, ""));
                        // The first entry's own Url is not used; the home tab address comes from
                        // the homeTabURL setting, or the default when that setting is empty.
                        if (j == 0)
                        {
                            string url = "";
                            if (!string.IsNullOrEmpty(oldHomeTabUrl))
                            {
                                url = oldHomeTabUrl;
                            }
                            else
                            {
                                url = "https://slides.example/show/appinitialize";
                            }
                            PrimaryUrl = url;
                            // The backup keeps the real address even when PrimaryUrl is swapped
                            // for an offline page. creatingTabItem stores it as LastSavedUrl so
                            // the tab can return to it once the network is back.
                            BackUpUrlForNoNetworkUrlLoadingTime = url;
                            // The offline page is used only when there is no internet access and
                            // the IsFirstTimeNetworkCheck setting is empty.
                            if (!NetworkCheck() && !CheckFirstTimeNetwork())
                            {
                                PrimaryUrl = HomeNoNetworkString;
                            }
                            
                            CreatingTabViewUI();
                            ListingPageUIFunctionality();
                            j++;
                        }
                        else
                        {
                            // The explicit bool cast throws if IsOpened is missing or not a
                            // boolean.
                            this.IsLastOpenTab = (bool)obj["IsOpened"];
                            this.Zuid = obj["Zuid"].ToString();
                            PrimaryUrl = tabUrl;
                            BackUpUrlForNoNetworkUrlLoadingTime = tabUrl;
                            if (!NetworkCheck() && !CheckFirstTimeNetwork())
                            {

                                if (j == 0)
                                {
                                    PrimaryUrl = HomeNoNetworkString;
                                }
                                else
                                {
                                    PrimaryUrl = NoNetworkString;
                                }
                            }
                            CreatingTabViewUI();
                            ListingPageUIFunctionality();
                            j++;
                        }
                    }
                    IsRetrievalData = false;
                }
                else
                {
                    // Empty or missing saved list: one home tab at the default address.
                    PrimaryUrl = "https://slides.example/show/appinitialize";
                    BackUpUrlForNoNetworkUrlLoadingTime = "https://slides.example/show/appinitialize";
                    if (!NetworkCheck() && !CheckFirstTimeNetwork())
                    {

                        PrimaryUrl = HomeNoNetworkString;
                    }
                    CreatingTabViewUI();
                    ListingPageUIFunctionality();

                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(HomePageTabListLoad Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a new Grid with a WebView2 as its only child and stores both in this.Grid and
        /// this.WebView2, replacing the previous pair. creatingTabItem must consume this pair
        /// before the next call, because it puts this.Grid into the new tab and navigates
        /// this.WebView2. The other methods locate the web view through Children.FirstOrDefault(),
        /// which depends on the WebView2 being the first child.
        /// </summary>
        public void CreatingTabViewUI()
        {
            try
            {
                // Create a new Grid instance
                this.Grid = new Microsoft.UI.Xaml.Controls.Grid();
                // Every tab gets the same automation ids, so they identify the kind of element,
                // not a particular tab.
                Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(this.Grid, "auGrid");

                this.WebView2 = new Microsoft.UI.Xaml.Controls.WebView2();
                this.WebView2.Focus(FocusState.Programmatic);

                Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(this.WebView2, "auWebview2");

                this.Grid.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
                this.Grid.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Stretch;

                Microsoft.UI.Xaml.Controls.RowDefinition rowDefinition = new Microsoft.UI.Xaml.Controls.RowDefinition();
                rowDefinition.Height = new Microsoft.UI.Xaml.GridLength(1, Microsoft.UI.Xaml.GridUnitType.Star);

                Microsoft.UI.Xaml.Controls.ColumnDefinition columnDefinition = new Microsoft.UI.Xaml.Controls.ColumnDefinition();
                columnDefinition.Width = new Microsoft.UI.Xaml.GridLength(1, Microsoft.UI.Xaml.GridUnitType.Star);
                // A single star-sized column makes the web view fill the full width of the tab.
                this.Grid.ColumnDefinitions.Add(columnDefinition);

                // Lets drag-and-drop operations reach the web view.
                this.WebView2.AllowDrop = true;
                this.Grid.Children.Add(this.WebView2);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CreatingTabViewUI Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Configures each WebView2 once its core exists: it tags the user agent, disables browser
        /// features the app does not expose, maps virtual hosts to local folders, and subscribes
        /// the page event handlers. These handlers attach to that particular core, so every tab's
        /// web view needs this handler to receive them.
        /// </summary>
        void WebView2_CoreWebView2Initialized(Microsoft.UI.Xaml.Controls.WebView2 sender, CoreWebView2InitializedEventArgs args)
        {
            try
            {
                sender.Focus(FocusState.Programmatic);
                var appVersion = Convert.ToString(GetValueFromLocalSettings("APP_Version", null, ""));
                var userAgent = sender.CoreWebView2.Settings.UserAgent;
                // The tag is appended only when it is not already present, so the user agent is
                // never tagged twice. The resulting form is the base agent followed by " ShowUWP("
                // + APP_Version + ")ShowJRE".
                if (userAgent.Contains("ShowUWP"))
                {
                    sender.CoreWebView2.Settings.UserAgent = userAgent;
                }
                else
                {
                    var appUserAgent = "";
                    if (isStoreBuild)
                    {
                        appUserAgent= sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + appVersion + ")ShowJRE";
                    }
                    else
                    {
                        appUserAgent = sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + appVersion + ")ShowJRE";
                    }
                    sender.CoreWebView2.Settings.UserAgent = appUserAgent;
                }
                // Zoom, dev tools, swipe navigation, the status bar and default context menus are
                // switched off, while default script dialogs stay on.
                sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
                sender.CoreWebView2.Settings.IsPinchZoomEnabled = false;
                sender.CoreWebView2.Settings.AreDevToolsEnabled = false;
                sender.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
                sender.CoreWebView2.Settings.IsStatusBarEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true;
                // Web messages must be enabled both for PostWebMessageAsJson in the send methods
                // above and for WebMessageReceived.
                sender.CoreWebView2.Settings.IsWebMessageEnabled = true;
                sender.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
                // Pages can read files under ImageFolder through the host name "local", and files
                // under VirtualHostFolder through the second host name, as if those files were
                // served from the web.
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping("local", ImageFolder.Path, CoreWebView2HostResourceAccessKind.Allow);
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping("showWindowsVirtualHostFolderAccess", this.VirtualHostFolder, CoreWebView2HostResourceAccessKind.Allow);
                sender.CoreWebView2.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged;
                sender.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                sender.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
                sender.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
                sender.CoreWebView2.WebMessageReceived += WebMessageReceived;
                sender.CoreWebView2.PermissionRequested += CoreWebView2_PermissionRequested;
                sender.CoreWebView2.ContainsFullScreenElementChanged += FullScreenMode;
                sender.CoreWebView2.WindowCloseRequested += CoreWebView2_WindowCloseRequested;
                sender.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(WebView2_CoreWebView2Initialized Method: " + ex.Message);
            }



        }

        /// <summary>
        /// Shows the download toast for a download a page starts; its status follows the download's
        /// state until it completes or is interrupted.
        /// </summary>
        private void CoreWebView2_DownloadStarting(CoreWebView2 sender, CoreWebView2DownloadStartingEventArgs args)
        {
            try
            {
                // The path is read again on each state change below, so the toast shows the
                // download's final path.
                DownloadFilePath = args.ResultFilePath;
                DownloadedFileName = Path.GetFileName(args.ResultFilePath);
                DownloadedItemStatus = "Downloading";
                IsDownloadedToast = Visibility.Visible;
                // States other than Completed and Interrupted leave the status text at
                // "Downloading".
                args.DownloadOperation.StateChanged += (operation, _) =>
                {
                    DownloadFilePath = operation.ResultFilePath;
                    if (operation.State == CoreWebView2DownloadState.Completed)
                        DownloadedItemStatus = "Downloaded";
                    else if (operation.State == CoreWebView2DownloadState.Interrupted)
                        DownloadedItemStatus = "Download failed";
                };
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_DownloadStarting Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Turns the prepared Grid and URLs into a TabViewModel, appends it, and updates the
        /// selection. When newWindowsCheck is true, this.WebView2 is not navigated to PrimaryUrl
        /// here. The first tab, added while the list is empty, becomes the home tab: no header
        /// text, a different glyph, not closable, and an icon color matched to the theme.
        /// </summary>
        public void creatingTabItem(bool newWindowsCheck)
        {
            try
            {
                var headerTextVisibile = Microsoft.UI.Xaml.Visibility.Visible;
                var seperatorVisibile = Microsoft.UI.Xaml.Visibility.Collapsed;
                var tabViewListWidth = 200;
                var iconColor = new Microsoft.UI.Xaml.Media.SolidColorBrush(ShowWinUI.Utils.ColorHelper.ToColor("#E42527"));
                var glyph = "\uE900";
                var isCloseable = true;
                var primarynewTab = true;
                // During restore, the new tab's selection comes from isLastOpenTab instead of
                // always being true.
                if (IsRetrievalData)
                {
                    primarynewTab = isLastOpenTab;
                }
                if (!newWindowsCheck) {
                    WebView2.Source = new Uri(PrimaryUrl);
                }
                // The previous last tab shows its separator now that another tab follows it, while
                // the new tab starts with its separator collapsed.
                if (this.TabViewList.Count > 0)
                {
                    int tabCount = this.TabViewList.Count;
                    this.TabViewList[tabCount - 1].SeperatorVisibility = Microsoft.UI.Xaml.Visibility.Visible;
                }
                if (this.TabViewList.Count == 0)
                {
                    headerTextVisibile = Microsoft.UI.Xaml.Visibility.Collapsed;
                    glyph = "\uE901";
                    isCloseable = false;
                    // Any theme other than Light or Dark keeps the default red icon color.
                    var theme = Microsoft.UI.Xaml.Application.Current.RequestedTheme.ToString();
                    if (theme == "Light")
                    {
                        iconColor = new Microsoft.UI.Xaml.Media.SolidColorBrush(ShowWinUI.Utils.ColorHelper.ToColor("#454545"));

                    }
                    else if (theme == "Dark")
                    {
                        iconColor = new Microsoft.UI.Xaml.Media.SolidColorBrush(ShowWinUI.Utils.ColorHelper.ToColor("#EFEFEF"));
                    }


                }
                var viewId = this.mainWindow_VM.MainAppWindow.Id;
                // The id is converted with Convert.ToInt32, so GenerateRandomId has to return
                // numeric text.
                var tab_ID = GenerateRandomId(5);


                TabViewModel tabViewModel = new TabViewModel()
                {
                    HeaderName = "Evdeza Show",
                    Url = PrimaryUrl,
                    LastSavedUrl = BackUpUrlForNoNetworkUrlLoadingTime,
                    isClosable = isCloseable,
                    Icon = StaticStrings.headerIcon,
                    Glyph = glyph,
                    IsSelected = primarynewTab,
                    TabId = Convert.ToInt32(tab_ID),
                    MainViewCoreWindowId = viewId,
                    DataContent = this.Grid,
                    TabViewListWidth = tabViewListWidth,
                    IconColor = iconColor,
                    HeaderTextVisibility = headerTextVisibile,
                    SeperatorVisibility = seperatorVisibile,
                };
                LastCreatedTabViewModel = tabViewModel;
                // Every existing tab is deselected before the add, so only the newest tab can be
                // selected. If a restored tab's flag is false, no tab is selected and the loop
                // below leaves TabSelectedIndex unchanged.
                this.TabViewList.ToList().ForEach(x => x.IsSelected = false);
                this.TabViewList.Add(tabViewModel);
                int j = 0;
                // TabSelectedIndex becomes the index of the first selected tab, which is the new
                // tab at Count - 1 whenever it is selected.
                foreach (TabViewModel TabViewModel in this.TabViewList)
                {
                    if (TabViewModel.IsSelected)
                    {
                        this.TabSelectedIndex = j;
                        break;
                    }
                    j++;
                }
                // The list is never empty here, since a tab was just added. The trailing separator
                // is hidden when the last tab is the selected one.
                if (this.TabViewList.LastOrDefault().IsSelected)
                {
                    LastSeparator = Microsoft.UI.Xaml.Visibility.Collapsed;
                }
                else
                {
                    LastSeparator = Microsoft.UI.Xaml.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(creatingTabItem Method: " + ex.Message);
            }
        }
    }
}
