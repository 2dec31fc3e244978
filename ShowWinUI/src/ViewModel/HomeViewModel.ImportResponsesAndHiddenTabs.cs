/*
 * Handles messages sent from the WebView2 pages about file import and tab state, and answers some
 * of them by posting JSON back to the sending CoreWebView2. An import waits on the shared
 * _webViewResponseTcs, which is completed by whichever of the password or cancel handlers arrives
 * first. Tab handlers treat the first entry of TabViewList as the home tab, which is never closed
 * by logout or by close messages. Hidden tabs are built as a Grid whose first child is a WebView2
 * and are kept in BackgroundTabViewList instead of TabViewList; the close handler later looks them
 * up by TabId and disposes them from there.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage.Pickers;
using ShowWinUI.Base;
using ShowWinUI.Model;
using ShowWinUI.Utils;
using Evdeza.Logging;

using Grid = Microsoft.UI.Xaml.Controls.Grid;
using Microsoft.UI.Xaml;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// Sets IsImportOptionEnable from the "canEnableImportMenu" value; invalid JSON or a
        /// missing key leaves it unchanged. Convert.ToBoolean accepts "True" or "false" in any
        /// case, and other text throws, which is logged here.
        /// </summary>
        public void Response_canEnableImportMenu(string Jsondata)
        {
            try
            {
                if (Utils.StaticBoolean.IsValidJson(Jsondata))
                {
                    JToken jToken = JObject.Parse(Jsondata)["canEnableImportMenu"];
                    if (jToken != null)
                    {
                        IsImportOptionEnable = Convert.ToBoolean(jToken.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(Response_canEnableImportMenu Method: "+ex.Message);
            }
        }

        /// <summary>
        /// Completes a pending import wait with a random 15-character id instead of a password. The
        /// same value is also stored in IsImportPasswordPopUpClosed, so a result can be compared
        /// against it to tell a cancel from an entered password.
        /// </summary>
        public void Response_cancelImport()
        {
            try
            {
                string randomPassword = GenerateRandomId(15);
                IsImportPasswordPopUpClosed = randomPassword;
                // With no pending wait this does nothing. If the wait was already completed,
                // TrySetResult returns false instead of throwing, so a late cancel after a
                // password is ignored.
                _webViewResponseTcs?.TrySetResult(randomPassword);

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(Response_cancelImport Method: "+ex.Message);
            }
        }

        /// <summary>
        /// Completes the pending import wait with the page's "password" value, or with an empty
        /// string when the key is absent. On invalid JSON only an error is logged and the wait
        /// stays pending.
        /// </summary>
        public void Response_nativeImportPassword(string Jsondata, CoreWebView2 coreWebView2)
        {
            try
            {
                if (Utils.StaticBoolean.IsValidJson(Jsondata))
                {
                    string password = "";
                    JToken jToken = JObject.Parse(Jsondata)["password"];
                    if (jToken != null)
                    {
                        password = jToken.ToString();
                    }

                    _webViewResponseTcs?.TrySetResult(password);
                }
                else
                {
                    Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(Response_nativeImportPassword Method: This call is not for the store build.");
                }
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(Response_nativeImportPassword Method: "+ex.Message);
            }
        }
        
        /// <summary>
        /// Reads the import flags from the page, with each missing flag counting as false and a
        /// missing path as empty, and always hands them to ImportToPPTX. A value that can't convert
        /// to bool throws and is logged, and then no import starts.
        /// </summary>
        public void Response_checkForNativeImport(string Jsondata, CoreWebView2 coreWebView2)
        {
            try
            {
                if (!Utils.StaticBoolean.IsValidJson(Jsondata))
                {
                    Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs (Response_checkForNativeImport): This call is not for the store build.");
                    return;
                }

                var data = JObject.Parse(Jsondata);
                bool isNativeImport = data["isNativeImport"]?.Value<bool>() ?? false;
                bool isJson = data["isJSON"]?.Value<bool>() ?? false;
                bool isImportClick = data["importMenuClicked"]?.Value<bool>() ?? false;
                bool isFileAssociate = data["fileAssociate"]?.Value<bool>() ?? false;
                bool isCloudImport = data["isCloudImport"]?.Value<bool>() ?? false;
                string rootDirectoryFilePath = data["rootDirectoryFilePath"]?.Value<string>() ?? string.Empty;

                // An import started from the menu by a file association first switches the view to
                // the home tab, index 0, and selects the home icon.
                if (isImportClick && isFileAssociate)
                {
                    TabSelectedIndex = 0;
                    IsHomeIconSelected = true;
                }

                ImportToPPTX(isNativeImport, isJson, isImportClick, isFileAssociate, rootDirectoryFilePath, isCloudImport);
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs (Response_checkForNativeImport): " + ex.Message);
            }
        }

        /// <summary>
        /// Close all the child windows when user logged out
        /// </summary>
        public void LoggedOut_CloseChildWindows()
        {
            try
            {
                // Index 0 is the home tab, so the counter skips it and closeMultiWindow_child runs
                // for every later tab.
                if (TabViewList != null)
                {
                    int counter = 0;
                    foreach (var item in TabViewList)
                    {
                        if (counter != 0)
                        {
                            closeMultiWindow_child(item);
                        }
                        counter += 1;
                    }

                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(LoggedOut_CloseChildWindows Method: " + ex.Message);
            }
        }


        /// <summary>
        /// Replies {"operation":"isHomeTab","data":{"isHomeTab":"true"|"false"}}; the flag is sent
        /// as a string, not a JSON boolean. Invalid JSON sends no reply at all.
        /// </summary>
        public void isHomeTab(CoreWebView2 sender, string tabItem)
        {
            try
            {
                var response = new Windows.Data.Json.JsonObject
                {
                    ["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("isHomeTab")
                };

                if (StaticBoolean.IsValidJson(tabItem))
                {
                    string tabId = (string)JObject.Parse(tabItem)["TabId"];

                    var firstTab = TabViewList.FirstOrDefault();

                    // The incoming TabId string is compared to the first tab's TabId as text. For
                    // example, "12345" matches a first tab with TabId 12345 and gives "true", and
                    // an empty TabViewList gives "false".
                    bool isHomeTab = firstTab != null && tabId == Convert.ToString(firstTab.TabId);

                    var dataObj = new Windows.Data.Json.JsonObject
                    {
                        ["isHomeTab"] = Windows.Data.Json.JsonValue.CreateStringValue(isHomeTab ? "true" : "false")
                    };

                    response["data"] = dataObj;

                    sender.PostWebMessageAsJson(response.ToString());
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs (isHomeTab Method): " + ex.Message);
            }
        }


        /// <summary>
        /// Added to check if selectedTab is Active
        /// </summary>
        /// <param name="sender"></param>
        public void checkTabStatus(CoreWebView2 sender)
        {
            try
            {
                Windows.Data.Json.JsonObject response = new Windows.Data.Json.JsonObject();
                Windows.Data.Json.JsonObject dataObj = new Windows.Data.Json.JsonObject();
                response["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("tabStatus");
                // Walks a snapshot of the tabs and finds the one whose WebView2 shows the same
                // Source URL as the sender. It replies "true" and stops at the first match that is
                // also selected; otherwise it replies "false" after the loop. Any exception, such
                // as a DataContent that isn't a Grid, is logged and no reply is sent.
                foreach (var item in TabViewList.ToList())
                {
                    WebView2 view = (item.DataContent as Grid).Children.FirstOrDefault() as WebView2;
                    if (view != null && view.CoreWebView2 != null)
                    {
                        if (view.CoreWebView2.Source == sender.Source && item.IsSelected)
                        {
                            dataObj["isTabActive"] = Windows.Data.Json.JsonValue.CreateStringValue("true");
                            response["data"] = dataObj;
                            sender.PostWebMessageAsJson(response.ToString());
                            return;
                        }
                    }
                }
                dataObj["isTabActive"] = Windows.Data.Json.JsonValue.CreateStringValue("false");
                response["data"] = dataObj;
                sender.PostWebMessageAsJson(response.ToString());
                return;


            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(checkTabStatus Method: "+ex.Message);
            }
        }


        /// <summary>
        /// Close all the child window when user logged out
        /// </summary>
        public void UserLoggedOut()
        {
            try
            {

                int counter = 0;
                // ToList takes a snapshot, so the Remove calls below don't change the collection
                // being enumerated. The counter keeps the first (home) tab.
                foreach (var item in TabViewList.ToList())
                {
                    if (counter != 0)
                    {
                        WebView2 view = (item.DataContent as Grid).Children.FirstOrDefault() as WebView2;
                        // Only a WebView2 whose core has been created is closed, but the tab is
                        // removed from the list in either case.
                        if (view != null && view.CoreWebView2 != null)
                        {
                            view.Close();
                        }
                        TabViewList.Remove(item);
                    }
                    counter += 1;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(UserLoggedOut Method: "+ex.Message);
            }
        }


        /// <summary>
        /// Expects "url" and "isopen", with "isopen" holding text that Convert.ToBoolean accepts. A
        /// url with a flag opens the popup page; a flag without a url only sets visibility and
        /// closes the login page's WebView2. When the flag is missing or empty, nothing happens.
        /// </summary>
        public void GlobalPopupVisibility(string Jsondata, CoreWebView2 coreWebView2)
        {
            try
            {
                if (Utils.StaticBoolean.IsValidJson(Jsondata))
                {
                    string browserUrl = "";
                    string isOpen = "";
                    var jsonObj = JObject.Parse(Jsondata);
                    var url = jsonObj["url"];
                    var isopen = jsonObj["isopen"];
                    if (url != null)
                    {
                        browserUrl = url.ToString();
                    }
                    if (isopen != null)
                    {
                        isOpen = isopen.ToString();
                    }
                    if (!string.IsNullOrEmpty(browserUrl) && !string.IsNullOrEmpty(isOpen))
                    {
                        // GlobalPopupUrl is set before Navigate, which passes this view model to
                        // LoginPage as the navigation parameter.
                        GlobalPopupUrl = browserUrl;
                        HomeViewClass.LoginFrame.Navigate(typeof(View.LoginPage), this, new Microsoft.UI.Xaml.Media.Animation.SlideNavigationTransitionInfo()
                        {
                            Effect = Microsoft.UI.Xaml.Media.Animation.SlideNavigationTransitionEffect.FromRight
                        });
                        IsGlobalPopupVisibility = Convert.ToBoolean(isOpen);
                    }
                    else if (string.IsNullOrEmpty(browserUrl) && !string.IsNullOrEmpty(isOpen))
                    {
                        IsGlobalPopupVisibility = Convert.ToBoolean(isOpen);
                        if (LoginPage != null)
                        {
                            LoginPage.nmWebview2.Close();
                            // With caching disabled, the next navigation to LoginPage builds a new
                            // page instead of reusing the one whose WebView2 was just closed.
                            LoginPage.NavigationCacheMode = Microsoft.UI.Xaml.Navigation.NavigationCacheMode.Disabled;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(GlobalPopupVisibility Method: " + ex.Message);

            }
        }

        /// <summary>
        /// Builds the hidden tab's Grid and WebView2 first, because the next call subscribes to
        /// events on HiddenWebView2 and sets its Source. A missing "creatorData" key makes ToString
        /// throw on null, so the error is logged and nothing is created.
        /// </summary>
        public void CreateHiddenTab(string Data)
        {
            try
            {

                if (StaticBoolean.IsValidJson(Data))
                {

                    string url = (string)JObject.Parse(Data)["url"];
                    string creatorData = JObject.Parse(Data)["creatorData"].ToString();
                    CreatingHiddenTabViewUI();
                    HiddenListingPageUIFunctionality(url, creatorData);


                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(CreateHiddenTab Method: "+ex.Message);
            }
        }


        public  void HiddenListingPageUIFunctionality(string url, string creatorData)
        {
            try
            {
                // The handler is attached before CreatingTabItemForHiddenTab sets Source. Setting
                // Source starts the core initialization, so the CoreWebView2Initialized event
                // can't fire before anyone listens. Each call subscribes on the newly created
                // HiddenWebView2.
                HiddenWebView2.CoreWebView2Initialized += HiddenTabWebView2_CoreWebView2Initialized;

                CreatingTabItemForHiddenTab(url, creatorData);


            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(HiddenListingPageUIFunctionality Method: "+ex.Message);
            }
        }

        /// <summary>
        /// Created Tab Item When Create Hidden Tab
        /// </summary>
        /// <param name="url"></param>
        /// <param name="creatorData"></param>
        public void CreatingTabItemForHiddenTab(string url, string creatorData)
        {
            try
            {
                // Navigation starts before the tab entry exists. A null or relative url makes the
                // Uri constructor throw, which is logged, and then no entry is added.
                HiddenWebView2.Source = new Uri(url);

                var id = mainWindow_VM.MainAppWindow.Id;
                // The five-character id is stored in LastCreatedHiddenTabID as text and converted
                // with Convert.ToInt32 for TabId. A non-numeric id throws after Source is already
                // set and LastCreatedHiddenTabID already updated, so the entry isn't added.
                string tabId = GenerateRandomId(5);
                LastCreatedHiddenTabID = tabId;
                // DataContent points at HiddenBackgroundGrid, whose first child is HiddenWebView2.
                // closeCurrentTab_WebMessage depends on that layout to find and close the view.
                TabViewModel viewModel = new TabViewModel
                {
                    HeaderName = "Evdeza Show",
                    Url = url,
                    CreatorData_HiddenTab = creatorData,
                    LastSavedUrl = "http://local/nonetwork.html",
                    TabId = Convert.ToInt32(tabId),
                    MainViewCoreWindowId = id,
                    DataContent = HiddenBackgroundGrid,
                };
                // Here Added in separate ObservableCollection to manage the selected tab index in Go Back and Go Forward
                BackgroundTabViewList.Add(viewModel);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(CreatingTabItemForHiddenTab Method: "+ex.Message);
            }
        }

        /// <summary>
        /// Create Dynamic UI for Hidden Tab
        /// </summary>
        public void CreatingHiddenTabViewUI()
        {
            try
            {
                // Each call replaces both fields. An earlier hidden grid stays reachable only
                // through its BackgroundTabViewList entry.
                HiddenBackgroundGrid = new Grid();
                HiddenWebView2 = new WebView2();

                HiddenBackgroundGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
                HiddenBackgroundGrid.VerticalAlignment = VerticalAlignment.Stretch;

                var row = new RowDefinition();
                row.Height = new GridLength(1, GridUnitType.Star);

                var column = new ColumnDefinition();
                column.Width = new GridLength(1, GridUnitType.Star);

                // A single star-sized column lets the WebView2 fill the stretched grid.
                HiddenBackgroundGrid.ColumnDefinitions.Add(column);



                HiddenWebView2.AllowDrop = true;

                // The WebView2 must be the grid's first child, because close code takes
                // Children.FirstOrDefault() as the view.
                HiddenBackgroundGrid.Children.Add(HiddenWebView2);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(),"Error in HomeViewModel.cs(CreatingHiddenTabViewUI Method: "+ex.Message);

            }
        }

        /// <summary>
        /// Close the Current Tab When Message Received From the webpage
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="tabItem"></param>
        public void closeCurrentTab_WebMessage(string Data, string tabItem)
        {
            try
            {
                // Handles the close in two independent passes on the same TabId: first visible
                // tabs, then hidden background tabs. A TabId that isn't an integer throws in the
                // first pass, which is logged, so the background pass never runs.
                if (StaticBoolean.IsValidJson(tabItem))
                {
                    var jsonObj = JObject.Parse(tabItem);
                    string TabId = (string)jsonObj["TabId"];
                    string childWindowId = (string)jsonObj["childWindowId"];
                    if (!string.IsNullOrEmpty(TabId))
                    {
                        // The first tab is the home tab and is never closed this way. For example,
                        // TabId "40213" with a first tab of 10000 goes through to TabCloseRequest
                        // if a tab with id 40213 exists.
                        if (TabViewList != null && TabViewList.Count > 0 && TabViewList.FirstOrDefault().TabId != Convert.ToInt32(TabId))
                        {
                            var getTabItem = TabViewList.Where(x => x.TabId == Convert.ToInt32(TabId)).FirstOrDefault();
                            if (getTabItem != null)
                            {
                                TabCloseRequest(getTabItem);

                            }
                        }
                    }


                    if (!string.IsNullOrEmpty(TabId))
                    {
                        //Close the tab in separate TabViewList only called  in Go Back And Go Forward Branch TabSelectedIndex manage separately
                        if (BackgroundTabViewList != null && BackgroundTabViewList.Count > 0)
                        {
                            // Hidden tabs are only in BackgroundTabViewList. Their WebView2 is
                            // closed before the entry is removed, so the hidden page is disposed
                            // rather than left running.
                            var getTabItem = BackgroundTabViewList.Where(x => x.TabId == Convert.ToInt32(TabId)).FirstOrDefault();
                            if (getTabItem != null)
                            {
                                WebView2 view = (getTabItem.DataContent as Grid).Children.FirstOrDefault() as WebView2;
                                view.Close();
                                // Remove the Tab
                                BackgroundTabViewList.Remove(getTabItem);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(closeCurrentTab_WebMessage Method: " + ex.Message);
            }
        }
    }
}
