/*
 * Turns JSON web messages from hosted pages into view-model state and window actions. A page's
 * report of listing-page state and enabled actions sets the top-bar and menu flags. JSON is
 * forwarded from one tab to its child or presentation windows, or to every other tab. Local
 * settings are written, deleted and read on a page's behalf, and reads are answered through the
 * sending CoreWebView2. The main window can be minimised, and tab selection moves forward or back
 * with wrap-around. Every public method catches and logs its own exceptions, so a failing message
 * leaves the flags as far as they were already set.
 */
using System;
using System.Linq;
using Windows.Data.Json;
using Evdeza.Logging;

using Grid = Microsoft.UI.Xaml.Controls.Grid;
using Window = Microsoft.UI.Xaml.Window;
using Microsoft.Web.WebView2.Core;
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json;

using ShowWinUI.Base;
using ShowWinUI.Model;

using Microsoft.UI.Xaml;
using Visibility = Microsoft.UI.Xaml.Visibility;
using ShowWinUI.Utils;

using Newtonsoft.Json.Linq;
using ShowWinUI.View;
using ShowWinUI.Util;
using Microsoft.UI.Windowing;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        #region context menu enable

        /// <summary>
        /// Data is a JSON object with optional "isListingPage" and "canShow" fields. The order of
        /// steps matters: the listing-page branch clears the action flags, canShow then overwrites
        /// them, and the home-tab check runs last. That last check overrides the IsCloseTab and
        /// IsCanShowHome values set by canShow.
        /// </summary>
        public void enableMenuOptions_WebMessage(string Data)
        {
            try
            {
                JObject web_messageDictionary = JObject.Parse(Data);
                JToken canShowValue = web_messageDictionary["canShow"];
                JToken isListingPagevalue = web_messageDictionary["isListingPage"];
                string canShowString = "";
                string isListingPageString = "";
                // A missing field leaves the string empty, which later sends isListingPage to the
                // collapsed branch and skips canShow entirely.
                if (canShowValue != null)
                {
                    canShowString = canShowValue.ToString();
                }
                if (isListingPagevalue != null)
                {
                    isListingPageString = isListingPagevalue.ToString();
                }
                // The comparison is case-sensitive. A JSON boolean true renders as "True" through
                // Newtonsoft's ToString and matches, while a string "true" falls to the else
                // branch and collapses the account page.
                if (!string.IsNullOrEmpty(isListingPageString) && isListingPageString != "null" && isListingPageString == "True")
                {
                    IsCutActive = false;
                    IsCopyActive = false;
                    IsPasteActive = false;
                    IsCloseTab = false;
                    IsCanShowUndo = false;
                    IsCanShowDelete = false;
                    IsCanShowDuplicate = false;
                    IsCanShowRedo = false;
                    IsCanShowZoom = false;
                    IsCanShowHome = false;
                    // The account page is visible for both "True" and "False"; it is collapsed
                    // only when the field is absent, empty or another value.
                    IsAccoutPageActive = Visibility.Visible;
                }
                else if (!string.IsNullOrEmpty(isListingPageString) && isListingPageString != "null" && isListingPageString == "False")
                {
                    IsAccoutPageActive = Visibility.Visible;
                }
                else
                    IsAccoutPageActive = Visibility.Collapsed;
                // The canShow text passes through StaticStrings.ExtractText before being
                // deserialised into TopBarOptions. Each option is then turned into a bool with
                // Convert.ToBoolean, where a null field becomes false. A value Convert.ToBoolean
                // cannot parse throws, and the catch skips every later step.
                if (!string.IsNullOrEmpty(canShowString) && canShowString != "null")
                {
                    TopBarOptions topbarOptions = JsonConvert.DeserializeObject<TopBarOptions>(StaticStrings.ExtractText(canShowString));
                    bool isRedoActive = Convert.ToBoolean(topbarOptions.redo);
                    bool isUndpActive = Convert.ToBoolean(topbarOptions.undo);
                    bool isZoomActive = Convert.ToBoolean(topbarOptions.zoom);
                    bool isDuplicateActive = Convert.ToBoolean(topbarOptions.duplicate);
                    bool isDeleteActive = Convert.ToBoolean(topbarOptions.delete);
                    bool isCopyActive = Convert.ToBoolean(topbarOptions.copy);
                    bool isCutActive = Convert.ToBoolean(topbarOptions.cut);
                    bool isPasteActive = Convert.ToBoolean(topbarOptions.paste);

                    IsCanShowUndo = isUndpActive;
                    IsCanShowRedo = isRedoActive;
                    IsCanShowZoom = isZoomActive;
                    IsCanShowDelete = isDeleteActive;
                    IsCanShowDuplicate = isDuplicateActive;

                    // Close and home are offered whenever canShow arrives, but they are turned off
                    // again below when the first tab is the selected one.
                    IsCloseTab = true;
                    IsCutActive = isCutActive;
                    IsCopyActive = isCopyActive;
                    IsPasteActive = isPasteActive;
                    IsCanShowHome = true;


                }

                // Add record Button Status
                var selectedTab = TabViewList.Where(x=>x.IsSelected).FirstOrDefault().DataContent as Grid;
                // The selected tab's DataContent is expected to be a Grid whose first child is the
                // WebView2. If no tab is selected, FirstOrDefault yields null and the dereference
                // throws into the catch, so the add-button, recently-closed and home checks do not
                // run.
                WebView2 webView = selectedTab.Children.FirstOrDefault() as WebView2;
                if (webView != null && webView.CoreWebView2 != null)
                {
                    // Only the second part returned by UrlSeperation for the current page source
                    // is used. The values "new" and "appinitialize" disable the add button; any
                    // other value enables it.
                    string requriedOption = UrlSeperation(webView.CoreWebView2.Source).Item2;
                    if (requriedOption == "new" || requriedOption == "appinitialize")
                    {
                        IsAddButtonEnable = false;
                    }
                    else
                    {
                        IsAddButtonEnable = true;
                    }
                }
                // Open Recently Closed Tab
                var recentClosedTabsList = ShowCommonUtil.GetRecentlyClosedTabs();
                // The recently-closed option depends only on whether the stored list has at least
                // one entry, not on the current page.
                if (recentClosedTabsList != null && recentClosedTabsList.Count > 0)
                {
                    IsCanShowRecentlyClosed = true;
                }
                else
                {
                    IsCanShowRecentlyClosed = false;
                }

                // Close Tab and home Tab Status
                var isHomeTabActive = TabViewList.FirstOrDefault().IsSelected;
                // The first entry of TabViewList is treated as the home tab, so selecting it hides
                // close and home regardless of canShow. An empty TabViewList throws here and is
                // logged.
                if (isHomeTabActive)
                {
                    IsCloseTab = false;
                    IsCanShowHome = false;
                }


            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(enableMenuOptions_WebMessage Method: " + ex.Message);
            }
        }
        #endregion

        #region Post web message to child window
        /// <summary>
        /// tabItem carries "TabId" and an optional "childWindowId". With an id, data goes only to
        /// version windows whose ChildWindowId matches, plus the first presentation window if its
        /// id matches. Without an id, data goes to every version window and the first presentation
        /// window. Each window is reached through Window.Content as a Frame, its AppWindowPage, and
        /// that page's view-model WebView2.
        /// </summary>
        public void postToChildWindow_WM(string data, string tabItem)
        {
            try
            {
                // When tabItem is not valid JSON, nothing is posted and nothing is logged.
                if (StaticBoolean.IsValidJson(tabItem))
                {
                    JObject jsonObject = JObject.Parse(tabItem);
                    string tabIdString = (string)jsonObject["TabId"];
                    string childWindowId = (string)jsonObject["childWindowId"];
                    foreach (TabViewModel tabviewModel in TabViewList)
                    {
                        // Ids are compared as strings, so a TabId of 3 matches the text "3" in
                        // tabItem.
                        if (!string.IsNullOrEmpty(tabIdString) && tabIdString == Convert.ToString(tabviewModel.TabId))
                        {
                            if (!string.IsNullOrEmpty(childWindowId))
                            {
                                foreach (VersionWindow versionWindowModel in tabviewModel.VersionWindowList)
                                {
                                    if (childWindowId == Convert.ToString(versionWindowModel.ChildWindowId))
                                    {
                                        var appWindow = versionWindowModel.CurrentWindow as Window;
                                        if (appWindow != null)
                                        {
                                            // If the frame's page is not an AppWindowPage, addPage
                                            // is null and the post throws. The catch then ends the
                                            // whole method, so any windows not yet visited receive
                                            // nothing.
                                            if (appWindow.Content as Frame != null && (appWindow.Content as Frame).Content != null)
                                            {
                                                AppWindowPage addPage = (appWindow.Content as Frame).Content as AppWindowPage;
                                                addPage.appWindowViewModel.WebView2.CoreWebView2.PostWebMessageAsJson(data);
                                            }
                                        }
                                    }

                                }
                                // Only the first presentation window of the tab is checked against
                                // childWindowId; any others are not reached by this method.
                                if (tabviewModel.PresentationWindowList != null && tabviewModel.PresentationWindowList.Count > 0 && childWindowId == Convert.ToString(tabviewModel.PresentationWindowList.FirstOrDefault().ChildWindowId))
                                {
                                    var appWindow = tabviewModel.PresentationWindowList.FirstOrDefault().CurrentWindow as Window;
                                    if (appWindow != null)
                                    {
                                        if (appWindow.Content as Frame != null && (appWindow.Content as Frame).Content != null)
                                        {
                                            AppWindowPage addPage = (appWindow.Content as Frame).Content as AppWindowPage;

                                            addPage.appWindowViewModel.WebView2.CoreWebView2.PostWebMessageAsJson(data);
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Without a childWindowId the message is broadcast to every
                                // version window of the matching tab.
                                foreach (VersionWindow versionWindowModel in tabviewModel.VersionWindowList)
                                {
                                    var appWindow = versionWindowModel.CurrentWindow as Window;
                                    if (appWindow != null)
                                    {
                                        if (appWindow.Content as Frame != null && (appWindow.Content as Frame).Content != null)
                                        {
                                            AppWindowPage addPage = (appWindow.Content as Frame).Content as AppWindowPage;
                                            addPage.appWindowViewModel.WebView2.CoreWebView2.PostWebMessageAsJson(data);
                                        }
                                    }

                                }
                                if (tabviewModel.PresentationWindowList != null && tabviewModel.PresentationWindowList.Count>0)
                                {
                                    var appWindow = tabviewModel.PresentationWindowList.FirstOrDefault().CurrentWindow as Window;
                                    if (appWindow != null)
                                    {
                                        if (appWindow.Content as Frame != null && (appWindow.Content as Frame).Content != null)
                                        {
                                            AppWindowPage addPage = (appWindow.Content as Frame).Content as AppWindowPage;

                                            addPage.appWindowViewModel.WebView2.CoreWebView2.PostWebMessageAsJson(data);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(postToChildWindow_WM Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends data to every presentation window of the tab named by TabId, unlike
        /// postToChildWindow_WM, which reaches only the first one. Windows without a Frame holding
        /// a page are skipped.
        /// </summary>
        public void postOnPresWindowWebMessage(string data, string tabItem)
        {
            try
            {
                if (StaticBoolean.IsValidJson(tabItem))
                {
                    JObject jsonObject = JObject.Parse(tabItem);
                    string tabIdString = (string)jsonObject["TabId"];
                    string childWindowId = (string)jsonObject["childWindowId"];
                    foreach (TabViewModel tabviewModel in TabViewList)
                    {
                        // Tabs are matched by the string form of TabId, as in
                        // postToChildWindow_WM; every matching tab is processed.
                        if (tabviewModel!=null && !string.IsNullOrEmpty(tabIdString) && Convert.ToString(tabviewModel.TabId) == tabIdString)
                        {
                            if (tabviewModel.PresentationWindowList != null && tabviewModel.PresentationWindowList.Count>0)
                            {
                                foreach (PresentationWindow presentationWindowModel in tabviewModel.PresentationWindowList)
                                {
                                    var appWindow = presentationWindowModel.CurrentWindow as Window;
                                    if (appWindow != null)
                                    {
                                        if (appWindow.Content as Frame != null && (appWindow.Content as Frame).Content != null)
                                        {
                                            AppWindowPage addPage = (appWindow.Content as Frame).Content as AppWindowPage;

                                            addPage.appWindowViewModel.WebView2.CoreWebView2.PostWebMessageAsJson(data);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(postOnPresWindowWebMessage Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends data to the page of every tab other than the one named by TabId. A tab whose
        /// WebView2 has not been initialised yet (never shown) is skipped.
        /// </summary>
        public void postAcrossTabs_WM(string data, string tabItem)
        {
            try
            {
                // The sender's TabId is the only tab excluded. When tabItem is not valid JSON,
                // tabIdString is null and no tab is excluded by id match.
                string tabIdString = StaticBoolean.IsValidJson(tabItem) ? (string)JObject.Parse(tabItem)["TabId"] : null;
                foreach (TabViewModel tabviewModel in TabViewList)
                {
                    // The pattern checks that DataContent is a Grid whose first child is a
                    // WebView2 and binds it in one step. Tabs laid out differently are silently
                    // skipped.
                    if (tabviewModel != null && Convert.ToString(tabviewModel.TabId) != tabIdString
                        && (tabviewModel.DataContent as Grid)?.Children.FirstOrDefault() is WebView2 webView2 && webView2.CoreWebView2 != null)
                    {
                        webView2.CoreWebView2.PostWebMessageAsJson(data);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(postAcrossTabs_WM Method: " + ex.Message);
            }
        }
        #endregion

        #region config property

        /// <summary>
        /// data is {"key":…, "value":…}, and both tokens are stored by their ToString text. For
        /// example, {"key":"theme","value":"dark"} stores "dark" under "theme", while an object
        /// value is stored as its JSON text. A missing key or value gives a null token, which
        /// throws into the catch so nothing is stored.
        /// </summary>
        public void ConfigProperty_write(string data)
        {
            try
            {
                JObject web_messageDictionary = JObject.Parse(data);
                if (web_messageDictionary != null)
                {
                    JToken keyValue = web_messageDictionary["key"];
                    JToken valuevalue = web_messageDictionary["value"];
                    string keyString = keyValue.ToString();
                    string valueString = valuevalue.ToString();
                    ShowCommonUtil.SetValueToLocalSettings(keyString, valueString);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(ConfigProperty_write Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Only "key" is read. A missing key throws into the catch, so no setting is removed.
        /// </summary>
        public void ConfigProperty_delete(string data)
        {
            try
            {
                JObject web_messageDictionary = JObject.Parse(data);
                if (web_messageDictionary != null)
                {
                    JToken keyValue = web_messageDictionary["key"];
                    string keyString = keyValue.ToString();
                    ShowCommonUtil.RemoveKeyFromLocalSettings(keyString);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(ConfigProperty_delete Method: " + ex.Message);
            }
        }

        /// <summary>
        /// The request has the shape {"uuid":…, "keys":[…]}. The reply
        /// {"operation":"Response_ConfigProperty_read", "uuid":…, "data":{key:value…}} goes back
        /// only to the sending CoreWebView2. The uuid is echoed only when present, so the page can
        /// pair the reply with its request.
        /// </summary>
        public void ConfigProperty_read(string data, CoreWebView2 sender)
        {
            try
            {
                JObject web_messageDictionary = JObject.Parse(data);
                // The request is parsed with Newtonsoft, while the reply is built with
                // Windows.Data.Json objects whose ToString gives the JSON text that is posted.
                var obj = new Windows.Data.Json.JsonObject();
                JsonObject messagepayload = new JsonObject();
                obj["operation"] = JsonValue.CreateStringValue("Response_ConfigProperty_read");
                if (web_messageDictionary != null)
                {
                    dynamic readDeserializeObject = JsonConvert.DeserializeObject(data);
                    string uuidString = "";
                    JToken uuidToken = web_messageDictionary["uuid"];
                    if (uuidToken != null)
                    {
                        uuidString = uuidToken.ToString();
                        obj["uuid"] = JsonValue.CreateStringValue(uuidString);
                    }
                    // Each requested key becomes a string entry in the reply payload, with the
                    // stored value converted through Convert.ToString. If "keys" is absent, the
                    // foreach throws, the catch logs the error, and no reply is sent.
                    foreach (dynamic key in readDeserializeObject.keys)
                    {
                        string valueString = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings(key.ToString()));
                        messagepayload[key.ToString()] = JsonValue.CreateStringValue(valueString.ToString());
                    }
                }
                obj["data"] = messagepayload;
                // The reply is posted even when the keys list was empty; in that case "data" is an
                // empty object.
                sender.PostWebMessageAsJson(obj.ToString());



            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(ConfigProperty_read Method: " + ex.Message);
            }
        }


        #endregion


        #region TopBar

        /// <summary>
        /// Minimises the main window only when its AppWindow uses an OverlappedPresenter; with any
        /// other presenter the call does nothing.
        /// </summary>
        public void Minimize()
        {
            try
            {
                var presenter = MainWindow_VM.MainAppWindow.Presenter as OverlappedPresenter;
                if (presenter != null)
                {
                    presenter.Minimize();
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(Minimize Method: " + ex.Message);
            }
        }

        #endregion
        #region Tabview selection

        /// <summary>
        /// To move next and pervious tab
        /// </summary>
        public void TabSelection(string param)
        {
            try
            {
                // tabIndex tracks the position of the tab being visited in a snapshot of
                // TabViewList, so it equals the selected tab's index when the match is found.
                int tabIndex = 0;

                // to get current selected tab id
                foreach (var source in TabViewList.ToList())
                {
                    if (source.IsSelected)
                    {
                        // ShowNext moves to the following tab or wraps from the last tab to the
                        // first. For example, with 3 tabs and index 2 selected, Count-1 equals 2,
                        // so TabSelectedIndex becomes 0.
                        if (param  == "ShowNext")
                        {
                            if (TabViewList.Count - 1 > tabIndex)
                            {
                                TabSelectedIndex =   tabIndex + 1;
                                break;
                            }
                            else if (TabViewList.Count - 1 < tabIndex)
                            {
                                tabIndex++;
                                continue;
                            }
                            else
                            {
                                TabSelectedIndex = 0;
                                break;
                            }



                        }
                        else if (param == "ShowPrevious")
                        {
                            // ShowPrevious moves back one tab, and from index 0 wraps to the last
                            // tab. For example, with 3 tabs it selects index 2.
                            if (tabIndex > 0)
                            {
                                TabSelectedIndex = tabIndex - 1;
                                break;
                            }
                            else if (tabIndex == 0)
                            {
                                TabSelectedIndex = TabViewList.Count - 1;
                            }
                            break;
                        }
                    }

                    // The index advances only past tabs that were not handled above. If no tab is
                    // selected, or param is neither value, the loop ends without changing
                    // TabSelectedIndex.
                    tabIndex++;

                }




            }
            catch (Exception ex)
            {
                Logger.Error("Error in HomeViewModel.cs(TabSelection Method: " + ex.Message);
            }
        }

        #endregion
    }
}
