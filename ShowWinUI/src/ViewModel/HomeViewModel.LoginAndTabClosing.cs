/*
 * Handles JSON messages from hosted pages and manages tab lifetime for the home view model. The
 * login message stores the domain, home URL, supported file formats and account id in local
 * settings. It then either resets the tabs when the account changes or tells every page which
 * account is active. A keyboard-style close goes through CloseTab, which posts a beforeUnload
 * message and starts a timer; Timer_Tick then calls TabCloseRequest about 100 ms later, passing
 * the tab through the shared TabCloseRequested field. Page-driven close requests call
 * TabCloseRequest directly. Each tab's WebView2 is taken as the first child of the Grid in its
 * DataContent, and index 0 of TabViewList is treated as the home tab.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using ShowWinUI.Base;
using ShowWinUI.Model;
using ShowWinUI.Util;
using ShowWinUI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Data.Json;
using Windows.Foundation;
using Windows.ApplicationModel.Core;
using Evdeza.Logging;



namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// Expects data to be a JSON object; the keys domain, zuid, supportedFiles and homeTabURL
        /// are all optional, and a missing key leaves its value as the empty string. sender is the
        /// page that sent the message, and its Source is where the home tab is sent on an account
        /// switch. Any parse or cast failure is caught and logged, and settings already written
        /// before the failure stay written.
        /// </summary>
        public void LoginWebMessage(string data,CoreWebView2 sender)
        {
            try
            {
                var host = "";
                var receivedZuid = "";
                var homeTabURL = "";
                JObject obj = JObject.Parse(data);
                JToken hostToken = obj["domain"];
                JToken ZuidToken = obj["zuid"];
                JToken supportedfile = obj["supportedFiles"];
                JToken homeTabURLToken = obj["homeTabURL"];
                if (homeTabURLToken != null)
                {
                    homeTabURL = homeTabURLToken.ToString();
                }
                if (hostToken != null)
                {
                    host = hostToken.ToString();
                }
                // Only the first message completes _webViewResponseTaskforOpenWith_LoginMessage,
                // if it is set, with "homePageLoad". ForFirstTime then stays true, so later
                // messages skip this step.
                if (!ForFirstTime)
                {
                    _webViewResponseTaskforOpenWith_LoginMessage?.TrySetResult("homePageLoad");
                    ForFirstTime = true;
                }
                // Host and homeTabURL are written on every message, so a message lacking those
                // keys overwrites the stored values with empty strings.
                ShowCommonUtil.SetValueToLocalSettings("Host", host, "");
                ShowCommonUtil.SetValueToLocalSettings("homeTabURL", homeTabURL, "");
                // The domain change hook runs only for a non-empty host.
                if (!string.IsNullOrEmpty(host))
                {
                    StaticBoolean.DomainChangeIndentifier(host, true);
                }
                if (ZuidToken != null)
                {
                    receivedZuid = ZuidToken.ToString();
                }
                if (supportedfile != null)
                {
                    // supportedFiles is re-parsed from its text, so it must be a JSON object; an
                    // array or plain value throws and jumps to the catch, skipping all account
                    // handling below. Each format list is stored only when present, so a missing
                    // key keeps the list stored earlier.
                    JObject objs = JObject.Parse(supportedfile.ToString());
                    JToken pres = objs["pres"];
                    JToken images = objs["images"];
                    JToken audio = objs["audio"];
                    JToken video = objs["video"];
                    if (pres != null)

                    {
                        ShowCommonUtil.SetValueToLocalSettings("supportedFormatpres", pres.ToString(), "");
                    }
                    if (images != null)
                    {
                        ShowCommonUtil.SetValueToLocalSettings("supportedFormatimages", images.ToString(), "");
                    }
                    if (audio != null)
                    {
                        ShowCommonUtil.SetValueToLocalSettings("supportedFormatAudios", audio.ToString(), "");
                    }
                    if (video != null)
                    {
                        ShowCommonUtil.SetValueToLocalSettings("supportedFormatVideos", video.ToString(), "");
                    }
                }
                // storedZuid is the stored account and receivedZuid is the one just received. Their
                // comparison picks one of three branches below.
                var storedZuid = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("Zuid"));
                // isLogOut is cleared on every message, before any branch runs.
                isLogOut = false;
                // Account switch: both ids are known, the received one is not offlineGuest, and
                // they differ. Example: stored "A" and received "B" land here. Stored "A" and
                // received "offlineGuest" do not, and fall through to the last branch.
                if (!string.IsNullOrEmpty(storedZuid) && !string.IsNullOrEmpty(receivedZuid) && receivedZuid != "offlineGuest" && storedZuid != receivedZuid)
                {
                    ShowCommonUtil.ClearRecentlyClosedTabs();
                    var i = 0;
                    // The home tab is navigated to the sender's Source, and every later tab is
                    // closed and removed. The list is copied with ToList because tabs are removed
                    // while it is walked.
                    foreach (var tabpage in TabViewList.ToList())
                    {
                        var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                        var web = grid.Children.FirstOrDefault() as WebView2;
                        if (i == 0)
                        {
                            web.CoreWebView2?.Navigate(sender.Source);
                        }
                        else
                        {
                            web.Close();
                            TabViewList.Remove(tabpage);
                        }
                        i++;
                    }
                    // The new id is saved before it is sent. Every remaining tab (only the home
                    // tab at this point) and every background tab then gets Response_ZuidSetInApp
                    // carrying it.
                    ShowCommonUtil.SetValueToLocalSettings("Zuid", receivedZuid, "");
                    foreach (var tabpage in TabViewList.ToList())
                    {
                        var ZuidResponse = new JsonObject();
                        ZuidResponse["operation"] = JsonValue.CreateStringValue("Response_ZuidSetInApp");
                        ZuidResponse["data"] = JsonValue.CreateStringValue(receivedZuid);
                        var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                        var web = grid.Children.FirstOrDefault() as WebView2;
                        web.CoreWebView2?.PostWebMessageAsJson(ZuidResponse.ToString());
                    }
                    foreach (var tabpage in BackgroundTabViewList.ToList())
                    {
                        var ZuidResponse = new JsonObject();
                        ZuidResponse["operation"] = JsonValue.CreateStringValue("Response_ZuidSetInApp");
                        ZuidResponse["data"] = JsonValue.CreateStringValue(receivedZuid);
                        var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                        var web = grid.Children.FirstOrDefault() as WebView2;
                        web.CoreWebView2?.PostWebMessageAsJson(ZuidResponse.ToString());
                    }
                }
                else
                {
                    // Same account again: both ids are known, equal, and not offlineGuest. Nothing
                    // is stored, and every tab except the first gets Action_login with empty data.
                    // Example: stored "A" and received "A".
                    if (!string.IsNullOrEmpty(storedZuid) && !string.IsNullOrEmpty(receivedZuid) && storedZuid != "offlineGuest" && storedZuid == receivedZuid)
                    {
                        var j = 0;
                        foreach (var tabpage in TabViewList.ToList())
                        {
                            if (j != 0)
                            {
                                var loginMessage = new JsonObject();
                                loginMessage["operation"] = JsonValue.CreateStringValue("Action_login");
                                loginMessage["data"] = JsonValue.CreateStringValue("");
                                var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                                var web = grid.Children.FirstOrDefault() as WebView2;
                                web.CoreWebView2?.PostWebMessageAsJson(loginMessage.ToString());
                            }
                            j++;
                        }
                    }
                    else
                    {
                        // All other cases end here: no stored id, an empty received id,
                        // offlineGuest on either side, or a received offlineGuest replacing an
                        // account. The received id, even when empty, replaces the stored one. It
                        // is sent to all foreground and background tabs without closing any.
                        ShowCommonUtil.SetValueToLocalSettings("Zuid", receivedZuid, "");
                        foreach (var tabpage in TabViewList.ToList())
                        {
                            var ZuidResponse = new JsonObject();
                            ZuidResponse["operation"] = JsonValue.CreateStringValue("Response_ZuidSetInApp");
                            ZuidResponse["data"] = JsonValue.CreateStringValue(receivedZuid);
                            var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                            var web = grid.Children.FirstOrDefault() as WebView2;
                            web.CoreWebView2?.PostWebMessageAsJson(ZuidResponse.ToString());
                        }
                        foreach (var tabpage in BackgroundTabViewList.ToList())
                        {
                            var ZuidResponse = new JsonObject();
                            ZuidResponse["operation"] = JsonValue.CreateStringValue("Response_ZuidSetInApp");
                            ZuidResponse["data"] = JsonValue.CreateStringValue(receivedZuid);
                            var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                            var web = grid.Children.FirstOrDefault() as WebView2;
                            web.CoreWebView2?.PostWebMessageAsJson(ZuidResponse.ToString());
                        }
                    }
                }
                // After any branch, the top bar is refreshed from the first tab's page if it has a
                // CoreWebView2.
                if (TabViewList != null && TabViewList.Count > 0)
                {
                    var selTab = TabViewList.FirstOrDefault();
                    if (selTab != null)
                    {
                        var grid = selTab.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                        var webView2 = grid.Children.FirstOrDefault() as WebView2;
                        if (webView2 != null && webView2.CoreWebView2 != null)
                        {
                            TopBarVisibility(webView2.CoreWebView2);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(LoginWebMessage Method: {ex.Message}");
            }
        }
        /// <summary>
        /// DeviceFamilyVersion is a decimal string of a 64-bit value packing four 16-bit parts,
        /// major.minor.build.revision from high to low. Major is the top 16 bits and build is the
        /// third group. Example: 10.0.22621.x gives major 10 and build 22621, so Segoe UI Variable
        /// is chosen; 10.0.19045.x gives build 19045 and Segoe UI. A parse failure is logged and
        /// leaves WindowsFont unchanged.
        /// </summary>
        public void SetFontBasedOnOS()
        {
            try
            {
                ulong versionNumber = ulong.Parse(Windows.System.Profile.AnalyticsInfo.VersionInfo.DeviceFamilyVersion);
                ulong major = (versionNumber & 0xFFFF000000000000L) >> 48;
                ulong build = (versionNumber & 0x00000000FFFF0000L) >> 16;

                if (major == 10 && build >= 22000)
                    WindowsFont = new Microsoft.UI.Xaml.Media.FontFamily("Segoe UI Variable");
                else
                    WindowsFont = new Microsoft.UI.Xaml.Media.FontFamily("Segoe UI");
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(SetFontBasedOnOS Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Always tries to select the home tab (index 0) and mark the home icon selected. When data
        /// is valid JSON with a non-empty url, the home tab's WebView2 is first pointed at that
        /// url; empty or non-JSON data only selects the tab. A url that Uri cannot parse throws
        /// before the selection lines run, so the error is logged and the selection is left as it
        /// was.
        /// </summary>
        public void GoToHomeTab(string data = "")
        {
            try
            {
                if (!string.IsNullOrEmpty(data) && StaticBoolean.IsValidJson(data))
                {
                    JToken urlToken = JObject.Parse(data)["url"];
                    string url = "";
                    if (urlToken != null)
                    {
                        url = urlToken.ToString();
                    }
                    var homeTab = TabViewList.FirstOrDefault();
                    if (homeTab != null && !string.IsNullOrEmpty(url))
                    {
                        var grid = homeTab.DataContent as Grid;
                        var webView = grid.Children.FirstOrDefault() as WebView2;
                        webView.Source = new Uri(url);
                    }
                }
                TabSelectedIndex = 0;
                IsHomeIconSelected = true;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(GoToHomeTab Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Posts a message to the home tab's page. A home tab that was never shown has no
        /// CoreWebView2 yet, so it is shown and the message goes once its page has loaded.
        /// </summary>
        public void PostToHomePage(WebView2 homeWebView, string message)
        {
            try
            {
                if (homeWebView.CoreWebView2 != null)
                {
                    homeWebView.CoreWebView2.PostWebMessageAsJson(message);
                    return;
                }
                // The handler is first declared as null so the lambda can refer to itself. It
                // unsubscribes on its first completed navigation, so the message is posted only
                // once.
                TypedEventHandler<WebView2, CoreWebView2NavigationCompletedEventArgs> postOnLoad = null;
                postOnLoad = (sender, args) =>
                {
                    sender.NavigationCompleted -= postOnLoad;
                    sender.CoreWebView2.PostWebMessageAsJson(message);
                };
                // Subscribing before GoToHomeTab ensures that a navigation started by showing the
                // tab cannot complete before the handler is in place.
                homeWebView.NavigationCompleted += postOnLoad;
                GoToHomeTab();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(PostToHomePage Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Does nothing when there are no tabs. Each tab after the first is sent to reload.html
        /// carrying its current address, IsLogOut is set, and closeMultiWindow_child is called for
        /// it; the tabs stay in TabViewList. Afterwards the top bar follows the selected tab and
        /// the stored Domain is cleared. The first tab's page is not touched.
        /// </summary>
        public void LogOut()
        {
            try
            {
                if (TabViewList.Count > 0 && TabViewList != null)
                {
                    int i = 0;
                    foreach (var tabpage in TabViewList)
                    {
                        var grid = tabpage.DataContent as Microsoft.UI.Xaml.Controls.Grid;

                        if (i != 0)
                        {
                            var web = grid.Children.FirstOrDefault() as Microsoft.UI.Xaml.Controls.WebView2;
                            var sourceURL = web.CoreWebView2?.Source;
                            // The source URL is appended without encoding, so any query in it
                            // becomes part of reload.html's query string. A tab never shown loads
                            // afresh when it is first shown.
                            web.CoreWebView2?.Navigate("http://local/reload.html?loadURL=" + sourceURL);
                            IsLogOut = true;

                            closeMultiWindow_child(tabpage);
                        }
                        i++;
                    }
                    // The selected tab's page decides the top bar; a selected tab without a
                    // CoreWebView2 is skipped.
                    foreach (var tabPage in TabViewList)
                    {
                        if (tabPage.IsSelected)
                        {
                            var grid = tabPage.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                            var webview = grid.Children.FirstOrDefault() as Microsoft.UI.Xaml.Controls.WebView2;
                            if (webview != null && webview.CoreWebView2 != null)
                            {
                                TopBarVisibility(webview.CoreWebView2);
                            }
                        }
                    }
                    ShowCommonUtil.SetValueToLocalSettings("Domain", "", "");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(LogOut Method: {ex.Message}");
            }
        }
        /// <summary>
        /// A page asking to close its window closes the tab whose page it is. The home tab is
        /// never closed.
        /// </summary>
        private void CoreWebView2_WindowCloseRequested(CoreWebView2 sender, object args)
        {
            try
            {
                // Skip(1) leaves out the home tab. A tab matches when its page's Source equals the
                // sender's Source. If several tabs show the same address, the first one after home
                // is chosen, which need not be the sender's own tab. Tabs without a CoreWebView2
                // yield null and never match.
                var tabToRemove = TabViewList.Skip(1).FirstOrDefault(tabPage => ((tabPage.DataContent as Microsoft.UI.Xaml.Controls.Grid)?.Children.FirstOrDefault() as WebView2)?.CoreWebView2?.Source == sender.Source);
                if (tabToRemove != null)
                {
                    TabCloseRequest(tabToRemove);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(CoreWebView2_WindowCloseRequested Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Mode is compared case-sensitively with "Light" and "Dark"; any other value leaves the
        /// title bar colours as they were. Light sets fixed grey fills with a dark grey foreground.
        /// Dark sets every colour, foregrounds included, to transparent.
        /// </summary>
        public void ThemeHeaderTransparent(string Mode, Microsoft.UI.Xaml.Window window)
        {
            try
            {
                Windows.UI.Color lightFill = ColorHelper.ToColor("#E4E4E4");
                Windows.UI.Color lightFontColor = ColorHelper.ToColor("#454545");
                Windows.UI.Color lightHover = ColorHelper.ToColor("#F2F2F2");

                if (Mode == "Light")
                {
                    window.AppWindow.TitleBar.BackgroundColor = lightFill;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = lightFill;
                    window.AppWindow.TitleBar.ButtonForegroundColor = lightFontColor;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = lightHover;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = lightFill;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = lightFill;

                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = lightFill;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = lightFontColor;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = lightFill;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = lightFontColor;
                }
                else if (Mode == "Dark")
                {
                    window.AppWindow.TitleBar.BackgroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonForegroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = Microsoft.UI.Colors.Transparent;

                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = Microsoft.UI.Colors.Transparent;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = Microsoft.UI.Colors.Transparent;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(ThemeHeaderTransparent Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Toggles between full screen and the default presenter each time it is raised. Entering
        /// full screen hides the top bar, pulls the content up by 2 pixels and removes the custom
        /// drag area. Leaving it restores a zero margin, shows the top bar, and sets nmWindowDrag,
        /// looked up in TabViewListView, as the title bar again. Nothing happens if the window has
        /// no AppWindow.
        /// </summary>
        private void FullScreenMode(CoreWebView2 sender, object args)
        {
            try
            {
                var appWindow = this.MainWindow_VM.MainWindow_cs.AppWindow;
                if (appWindow != null)
                {
                    if (appWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen)
                    {
                        appWindow.SetPresenter(AppWindowPresenterKind.Default);
                        TabContentPresenter.Margin = new Thickness(0, 0, 0, 0);
                        TopBarHeaderVisibility = true;
                        this.MainWindow_VM.MainWindow_cs.SetTitleBar(TabViewListView?.FindName("nmWindowDrag") as UIElement);
                    }
                    else
                    {
                        appWindow.SetPresenter(AppWindowPresenterKind.FullScreen);
                        TabContentPresenter.Margin = new Thickness(0, -2, 0, 0);
                        TopBarHeaderVisibility = false;
                        this.MainWindow_VM.MainWindow_cs.SetTitleBar(null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(FullScreenMode Method: {ex.Message}");
            }

        }

        /// <summary>
        /// Runs only when there are at least two tabs, so the last remaining tab is never closed
        /// here; the method does not itself check for the home tab. When the closing tab is the
        /// last in the list, the separator of the tab before it is hidden. If the closing tab is
        /// selected, selection moves to the next tab, or to the previous one when it is last.
        /// </summary>
        public void TabCloseRequest(TabViewModel args)
        {
            try
            {
                if (TabViewList.Count > 1)
                {
                    if (TabViewList.LastOrDefault() == args)
                    {
                        var index = (TabViewList.Count) - 2;
                        TabViewList[index].SeperatorVisibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                    }
                    // i is the 1-based position of tabPage, so Count > i means another tab follows
                    // it. Example with 4 tabs: closing the selected tab at index 1 (i = 2) sets
                    // TabSelectedIndex to 2, the next tab. Closing it at index 3 (i = 4) also sets
                    // it to 2, here the previous tab.
                    var i = 1;
                    foreach (var tabPage in TabViewList)
                    {
                        if (tabPage == args)
                        {
                            if (args.IsSelected)
                            {
                                if (TabViewList.Count > i)
                                {
                                    var index = TabViewList.IndexOf(tabPage) + 1;
                                    tabPage.IsSelected = false;

                                    TabSelectedIndex = index;
                                }
                                else
                                {
                                    var index = TabViewList.IndexOf(tabPage) - 1;
                                    tabPage.IsSelected = false;

                                    TabSelectedIndex = index;
                                }
                            }
                            break;
                        }
                        i++;
                    }

                    closeMultiWindow_child(args);

                    // If DataContent is not a Grid, the closed URL is not recorded and the tab
                    // stays in the list, though closeMultiWindow_child has already run for it.
                    var grid = args.DataContent as Microsoft.UI.Xaml.Controls.Grid;

                    if (grid != null)
                    {
                        var childControl = grid.Children.FirstOrDefault() as WebView2;
                        // A tab never shown has no CoreWebView2; its Url is recorded.
                        ShowCommonUtil.TabClosed(childControl?.CoreWebView2?.Source ?? args.Url);
                        if (childControl != null && childControl.CoreWebView2 != null)
                        {
                            // The WebView2 is closed only when its core exists; a tab that was
                            // never shown is just removed.
                            childControl.Close();
                        }
                        TabViewList.Remove(args);
                        // LastSeparator is hidden when the new last tab is selected and shown
                        // otherwise. The list still holds at least one tab here because Count was
                        // above one.
                        if (TabViewList.LastOrDefault().IsSelected)
                        {
                            LastSeparator = Microsoft.UI.Xaml.Visibility.Collapsed;
                        }
                        else
                        {
                            LastSeparator = Microsoft.UI.Xaml.Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(TabCloseRequest Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Creates a new 100 ms DispatcherTimer on each call and replaces the timer field. Its tick
        /// goes to Timer_Tick, which stops it after the first tick and closes the tab held in
        /// TabCloseRequested.
        /// </summary>
        public void StartTimer()
        {
            try
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(0.1);
                timer.Tick += Timer_Tick;
                timer.Start();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(StartTimer Method: {ex.Message}");
            }
        }

        private void Timer_Tick(object sender, object e)
        {
            try
            {
                // The timer that ticked is stopped first so the close runs only once; the field
                // may already hold a newer timer.
                (sender as DispatcherTimer).Stop(); // Stop the timer after it ticks
                // Closes the tab that CloseTab stored, then replaces the field with a fresh
                // TabViewModel so it no longer refers to the closed tab.
                TabCloseRequest(TabCloseRequested);
                TabCloseRequested = new TabViewModel();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(Timer_Tick Method: {ex.Message}");
            }
        }

        /// <summary>
        /// Finds the selected tab by scanning every tab; if more than one is selected, the last one
        /// wins. TabCloseRequested is set whenever a selected tab exists, even the home tab. Only a
        /// non-home tab gets Action_beforeUnload and a timer, and only then is it closed.
        /// </summary>
        public void CloseTab()
        {
            try
            {
                TabViewModel tabViewModel = null;
                foreach (TabViewModel tabPage in TabViewList)
                {
                    if (tabPage.IsSelected)
                    {
                        tabViewModel = tabPage;
                        TabCloseRequested = tabViewModel;
                    }
                }
                // The home tab (index 0) is never closed.
                if (tabViewModel != null && tabViewModel != TabViewList.FirstOrDefault())
                {
                    var grid = tabViewModel.DataContent as Microsoft.UI.Xaml.Controls.Grid;
                    var webView2 = grid.Children.FirstOrDefault() as WebView2;
                    var beforeUnloadMessage = new JsonObject();
                    beforeUnloadMessage["operation"] = JsonValue.CreateStringValue("Action_beforeUnload");
                    beforeUnloadMessage["data"] = JsonValue.CreateStringValue("");
                    // The page is told first and the actual close happens on the timer tick, so
                    // the page has about 100 ms to react to Action_beforeUnload.
                    webView2.CoreWebView2.PostWebMessageAsJson(beforeUnloadMessage.ToString());
                    StartTimer();
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in HomeViewModel.cs(CloseTab Method: {ex.Message}");
            }
        }
    }
}
