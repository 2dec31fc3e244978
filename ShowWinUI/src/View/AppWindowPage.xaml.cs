/*
 * Hosts one secondary window's web content, such as a presentation, a Twitter sign-in or a version
 * preview, inside a WebView2, and wires that window back to the tabs of the main view.
 * OnNavigatedTo receives the shared HomeViewModel and calls LoadWebViewData. LoadWebViewData picks
 * this window's URL, ids and Window out of the selected tab's window lists, builds the grid and
 * WebView2, then waits for the core. The core-initialized handler configures the browser and
 * navigates, and later JSON web messages are dispatched to clipboard copy, closing child windows,
 * posting to the parent tab or the home view model. The per-tab window lists in
 * HomeViewModel.TabViewList are state shared with other pages, and the close handlers here prune
 * them.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using System;
using ShowWinUI.Util;
using Microsoft.Web.WebView2.Core;
using System.Linq;
using ShowWinUI.Utils;
using Newtonsoft.Json;
using Windows.ApplicationModel.DataTransfer;
using System.Collections.Generic;
using Microsoft.UI.Windowing;
using ShowWinUI.Model;
using Microsoft.UI.Xaml;
using Application = Microsoft.UI.Xaml.Application;
using Window = Microsoft.UI.Xaml.Window;
using Evdeza.Logging;
using Newtonsoft.Json.Linq;
using Microsoft.UI.Xaml.Automation;

namespace ShowWinUI.View
{
    public sealed partial class AppWindowPage : Page
    {
        /// <summary>
        /// Shared by every instance of the page; most methods below wrap their body in try/catch
        /// and log only the exception message, so failures stay inside the handler instead of
        /// reaching the UI event loop.
        /// </summary>
        private static Evdeza.Logging.Logger.ILogger Logger = LogManager.GetLogger();

        /// <summary>
        /// Holds this page's Window, child URL, window ids, Grid and WebView2. Other AppWindowPage
        /// instances read this property on a page found through a window's Frame in order to close
        /// its WebView2.
        /// </summary>
        public ShowWinUI.ViewModel.AppWindowViewModel appWindowViewModel { get; set; }
        private ShowWinUI.ViewModel.HomeViewModel _homeViewModel;
        /// <summary>
        /// Assigned from the navigation parameter in OnNavigatedTo and null before that;
        /// LoadWebViewData and most handlers read TabViewList, selectedMultiWindow,
        /// selectedVersionId and ImageFolder through it.
        /// </summary>
        public ShowWinUI.ViewModel.HomeViewModel HomeViewModel
        {
            get { return _homeViewModel; }
            set { _homeViewModel = value; }
        }


        public AppWindowPage()
        {
            // Must run first so that the named XAML elements (nmTitlebar, nmWebViewGrid, nmTopBar)
            // exist before any later code touches them.
            InitializeComponent();

            appWindowViewModel = new ShowWinUI.ViewModel.AppWindowViewModel();
            // Bindings in the XAML resolve against this view model, so it must be set before the
            // page is shown.
            this.DataContext = appWindowViewModel;
            // Raised whenever the resolved light or dark theme of the page changes, including when
            // the system theme switches.
            this.ActualThemeChanged += OnThemeChanged;
        }




        /// <summary>
        /// This method will track the theme change of Show app.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnThemeChanged(FrameworkElement sender, object args)
        {
            try
            {
                // ActualTheme resolves to Light or Dark, so the text stored is "Light" or "Dark",
                // which are the two values ThemeHeader matches.
                var currentTheme = sender.ActualTheme.ToString();
                // The value is stored and then read straight back, so savedTheme equals
                // currentTheme unless the settings helper changes the value in between.
                ShowCommonUtil.SetValueToLocalSettings("SelectedThemes", currentTheme);
                var savedTheme = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("SelectedThemes"));
                // CurrentWindow stays null until LoadWebViewData assigns it, so a theme change
                // that comes earlier only stores the setting and leaves the title bar unchanged.
                if (appWindowViewModel.CurrentWindow != null)
                {
                    ThemeHeader(savedTheme, appWindowViewModel.CurrentWindow);
                }
            }
            catch (Exception ex) { Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(OnThemeChanged Method: " + ex.Message); }
        }

        private void WebMessageFromParent(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(WebMessageFromParent Method: " + ex.Message);
            }
        }

        /// <summary>
        /// this will take the home view model from the navigation parameter and load the web view.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                // The navigation parameter must be a HomeViewModel. Any other type throws
                // InvalidCastException, which is logged here, and the web view is then never
                // loaded.
                HomeViewModel = ((ShowWinUI.ViewModel.HomeViewModel)e.Parameter);
                // This must follow the assignment above, because LoadWebViewData reads
                // HomeViewModel straight away.
                LoadWebViewData();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(OnNavigatedTo Method: " + ex.Message);
            }
        }

        /// <summary>
        /// this method is using for changing the header(Button Name, Background And ForeColor) based on the theme.
        /// </summary>
        /// <param name="Mode"></param>
        /// <param name="window"></param>
        public void ThemeHeader(string Mode, Window window)
        {
            try
            {
                // Colors are rebuilt on each call from fixed hex strings, one light set and one
                // dark set, covering the background, foreground, hover and pressed states.
                var lightbg = ColorHelper.ToColor("#E4E4E4");
                var lightfg = ColorHelper.ToColor("#454545");
                var lighthigh = ColorHelper.ToColor("#F2F2F2");
                var lightPressedBg = ColorHelper.ToColor("#FFFFFF");
                var lightPressedFg = ColorHelper.ToColor("#111111");

                var darkbg = ColorHelper.ToColor("#202020");
                var darkfg = ColorHelper.ToColor("#EFEFEF");
                var darkHover = ColorHelper.ToColor("#30323A");
                var darkPresedBg = ColorHelper.ToColor("#414450");
                var darkPresedFg = ColorHelper.ToColor("#FFFFFF");

                // The comparison is case-sensitive. An ActualTheme of Dark gives "Dark" and takes
                // the second branch, while any other text, such as "dark" or an empty string,
                // leaves the title bar as it was.
                if (Mode == "Light")
                {
                    // Both branches set the same ten TitleBar properties, so switching themes
                    // overwrites every color the other branch set.
                    window.AppWindow.TitleBar.BackgroundColor = lightbg;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = lightbg;
                    window.AppWindow.TitleBar.ButtonForegroundColor = lightfg;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = lighthigh;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = lightPressedBg;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = lightPressedFg;
                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = lightbg;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = lightfg;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = lightbg;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = lightfg;
                }
                else if (Mode == "Dark")
                {
                    window.AppWindow.TitleBar.BackgroundColor = darkbg;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = darkbg;
                    window.AppWindow.TitleBar.ButtonForegroundColor = darkfg;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = darkHover;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = darkPresedBg;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = darkPresedFg;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = darkfg;
                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = darkbg;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = darkbg;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = darkfg;
                }

            }
            catch (Exception ex) { Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(ThemeHeader Method: " + ex.Message); }
        }

        /// <summary>
        /// this method will using for load the webview2 object and set values to webview2 events and properties.
        /// </summary>
        public async void LoadWebViewData()
        {
            try
            {
                // selectedMultiWindow chooses which per-tab list supplies this window.
                // "dualScreenSlideshow" uses PresentationWindowList, "TwitterAuthentication" uses
                // TwitterWindowList and "preview" uses VersionWindowList matched by
                // selectedVersionId. For any other value no window data is copied, but the grid
                // and web view below are still created.
                if (HomeViewModel.selectedMultiWindow == "dualScreenSlideshow")
                {
                    // Every tab with IsSelected is visited. If more than one tab were selected,
                    // the last one's values would overwrite the earlier ones.
                    foreach (var item in HomeViewModel.TabViewList)
                    {
                        if (item.IsSelected)
                        {
                            if (item.PresentationWindowList != null && item.PresentationWindowList.Count > 0)
                            {
                                // The Count check above means FirstOrDefault returns the list's
                                // first entry, so the page binds to the first presentation window
                                // of the selected tab.
                                var selectedPresentationObj = item.PresentationWindowList.FirstOrDefault();
                                appWindowViewModel.ChildUrl = selectedPresentationObj.ChildUrl;
                                appWindowViewModel.CurrentWindow = selectedPresentationObj.CurrentWindow;
                                appWindowViewModel.ChildWindowId = selectedPresentationObj.ChildWindowId;
                                var titleBarName = item.HeaderName;
                                // Strips the app-name suffix from the tab header. For a header
                                // "Sales - <suffix>" the removed text starts at the dash, so the
                                // title becomes "Sales " with its trailing space kept. Replace
                                // removes every occurrence, not only one at the end.
                                if (titleBarName.Contains("- Evdeza Show"))
                                {
                                    var appNameReplace = "- Evdeza Show";
                                    nmTitlebar.Text = titleBarName.Replace(appNameReplace, "");
                                    appWindowViewModel.CurrentWindow.Title = titleBarName.Replace(appNameReplace, "");
                                }
                                else
                                {
                                    nmTitlebar.Text = titleBarName;
                                    appWindowViewModel.CurrentWindow.Title = titleBarName;
                                }
                                // Closing this window later runs CurrentWindow_Closed, which
                                // removes its entry from the tab lists and closes its WebView2.
                                appWindowViewModel.CurrentWindow.Closed += CurrentWindow_Closed;

                            }
                        }
                    }
                }
                else if (HomeViewModel.selectedMultiWindow == "TwitterAuthentication")
                {
                    foreach (var item in HomeViewModel.TabViewList)
                    {
                        if (item.IsSelected)
                        {
                            if (item.TwitterWindowList != null && item.TwitterWindowList.Count > 0)
                            {
                                // The same steps as the presentation branch, applied to the first
                                // entry of the tab's Twitter window list.
                                var selectedTwitterObj = item.TwitterWindowList.FirstOrDefault();
                                appWindowViewModel.ChildUrl = selectedTwitterObj.ChildUrl;
                                appWindowViewModel.CurrentWindow = selectedTwitterObj.CurrentWindow;
                                appWindowViewModel.ChildWindowId = selectedTwitterObj.ChildWindowId;
                                var titleBarName = item.HeaderName;
                                if (titleBarName.Contains("- Evdeza Show"))
                                {
                                    var appNameReplace = "- Evdeza Show";
                                    nmTitlebar.Text = titleBarName.Replace(appNameReplace, "");
                                    appWindowViewModel.CurrentWindow.Title = titleBarName.Replace(appNameReplace, "");
                                }
                                else
                                {
                                    nmTitlebar.Text = titleBarName;
                                    appWindowViewModel.CurrentWindow.Title = titleBarName;
                                }
                                // This subscription is what lets the closes triggered in
                                // CoreWebView2_NavigationCompleted prune TwitterWindowList.
                                appWindowViewModel.CurrentWindow.Closed += CurrentWindow_Closed;
                            }
                        }
                    }
                }
                else if (HomeViewModel.selectedMultiWindow == "preview")
                {
                    foreach (var item in HomeViewModel.TabViewList)
                    {
                        if (item.IsSelected)
                        {
                            if (item.VersionWindowList != null && item.VersionWindowList.Count > 0)
                            {
                                // Every version entry is checked. Each entry whose VersionID
                                // equals selectedVersionId overwrites the view model's fields and
                                // adds a Closed subscription, so if several match, the last one
                                // supplies the values.
                                foreach (var version in item.VersionWindowList)
                                {
                                    if (version != null)
                                    {
                                        if (version.VersionID == HomeViewModel.selectedVersionId)
                                        {
                                            appWindowViewModel.ParentWindowId = version.ParentWindowId;
                                            appWindowViewModel.ChildWindowId = version.ChildWindowId;
                                            appWindowViewModel.ChildUrl = version.ChildUrl;
                                            appWindowViewModel.CurrentWindow = version.CurrentWindow;
                                            appWindowViewModel.CurrentWindow.Closed += CurrentWindow_Closed;
                                        }
                                    }
                                }

                                // The title is set from the tab header after the loop, using
                                // whichever CurrentWindow the matching version supplied.
                                var titleBarName = item.HeaderName;
                                if (titleBarName.Contains("- Evdeza Show"))
                                {
                                    var appNameReplace = "- Evdeza Show";
                                    nmTitlebar.Text = titleBarName.Replace(appNameReplace, "");
                                    appWindowViewModel.CurrentWindow.Title = titleBarName.Replace(appNameReplace, "");
                                }
                                else
                                {
                                    nmTitlebar.Text = titleBarName;
                                    appWindowViewModel.CurrentWindow.Title = titleBarName;
                                }
                            }

                        }
                    }
                }
                // Creates a new Grid and WebView2 on the view model. The three lines after it
                // depend on those objects, so this call must come first.
                CreatingTabViewUI();
                // The grid containing the WebView2 is placed into the page's host grid, so the
                // browser fills the area below the title bar.
                nmWebViewGrid.Children.Add(appWindowViewModel.Grid);
                // Subscribing before EnsureCoreWebView2Async means the initialized event, which
                // applies all settings and starts navigation, cannot fire unobserved.
                appWindowViewModel.WebView2.CoreWebView2Initialized += WebView2_CoreWebView2Initialized;
                // The method is async void, so callers do not wait for it. Exceptions raised after
                // this await are still caught by the surrounding try and logged.
                await appWindowViewModel.WebView2.EnsureCoreWebView2Async();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(LoadWebViewData Method: " + ex.Message);
            }
        }
        /// <summary>
        /// this will be called when Close the multi Window by the Close Button on title bar of multiwindow.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CurrentWindow_Closed(object sender, WindowEventArgs args)
        {
            try
            {
                // sender is the window being closed. Its root Frame's page gives the HomeViewModel
                // whose tab lists are searched, rather than this instance's field.
                var window = sender as Window;
                // get the window root.
                var window_root = window.Content as Frame;
                if (window_root != null)
                {
                    // page object.
                    var pagerender = window_root.Content as AppWindowPage;

                    if (pagerender != null)
                    {
                        // ToList takes snapshots of the tab list and each window list, so removing
                        // entries during the loops does not break enumeration.
                        foreach (var tabFrame in pagerender.HomeViewModel.TabViewList.ToList())
                        {
                            if (tabFrame.PresentationWindowList != null && tabFrame.PresentationWindowList.Count > 0)
                            {
                                foreach (var presentationFrame in tabFrame.PresentationWindowList.ToList())
                                {
                                    // Entries are matched by Window reference, so only entries
                                    // owned by the closing window are affected. All three lists
                                    // are searched, so a window listed in more than one list is
                                    // removed from each.
                                    if (presentationFrame.CurrentWindow == window)
                                    {
                                        var presentationFrameRoot = presentationFrame.CurrentWindow.Content as Frame;
                                        if (presentationFrameRoot != null)
                                        {
                                            if (presentationFrameRoot.Content != null)
                                            {
                                                var presentationFramePage = presentationFrameRoot.Content as AppWindowPage;
                                                // The owning page's WebView2 is closed to release
                                                // the browser before its entry is dropped from the
                                                // list.
                                                presentationFramePage.appWindowViewModel.WebView2.Close();
                                            }
                                        }
                                        tabFrame.PresentationWindowList.Remove(presentationFrame);
                                    }
                                }
                            }
                            if (tabFrame.TwitterWindowList != null && tabFrame.TwitterWindowList.Count > 0)
                            {
                                foreach (var twitterFrame in tabFrame.TwitterWindowList.ToList())
                                {
                                    if (twitterFrame.CurrentWindow == window)
                                    {
                                        var twitterFrameRoot = twitterFrame.CurrentWindow.Content as Frame;
                                        if (twitterFrameRoot != null)
                                        {
                                            if (twitterFrameRoot.Content != null)
                                            {
                                                var twitterFramePage = twitterFrameRoot.Content as AppWindowPage;
                                                twitterFramePage.appWindowViewModel.WebView2.Close();
                                            }
                                        }
                                        tabFrame.TwitterWindowList.Remove(twitterFrame);
                                    }
                                }
                            }
                            if (tabFrame.VersionWindowList != null && tabFrame.VersionWindowList.Count > 0)
                            {
                                foreach (var versionFrame in tabFrame.VersionWindowList.ToList())
                                {
                                    if (versionFrame.CurrentWindow == window)
                                    {
                                        var versionFrameRoot = versionFrame.CurrentWindow.Content as Frame;
                                        if (versionFrameRoot != null)
                                        {
                                            if (versionFrameRoot.Content != null)
                                            {
                                                var versionFramePage = versionFrameRoot.Content as AppWindowPage;
                                                versionFramePage.appWindowViewModel.WebView2.Close();
                                            }
                                        }
                                        tabFrame.VersionWindowList.Remove(versionFrame);
                                    }
                                }
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CurrentWindow_Closed Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This will using for setting the webview2 properties from argument.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void WebView2_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
        {
            try
            {
                // The app version read from local settings goes into the user-agent marker below,
                // so pages can identify this host and its version.
                var AppVersion = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("APP_Version"));

                var showUWP_UserAgent = sender.CoreWebView2.Settings.UserAgent;
                // The marker is appended only once. If the agent already contains "ShowUWP" it is
                // written back unchanged. Otherwise, with an APP_Version of v, the agent gains the
                // suffix " ShowUWP(v)ShowJRE".
                if (showUWP_UserAgent.Contains("ShowUWP"))
                    sender.CoreWebView2.Settings.UserAgent = showUWP_UserAgent;
                else
                {
                    sender.CoreWebView2.Settings.UserAgent = sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + AppVersion + ")ShowJRE";
                }

                // Maps the virtual host name "local" to the image folder, so pages can load those
                // files through URLs on host "local". IsAppOrigin treats that host as the app's
                // own origin. HomeViewModel.ImageFolder must be set before this point.
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping(
                "local", HomeViewModel.ImageFolder.Path, CoreWebView2HostResourceAccessKind.Allow);

                // Handlers are attached before Navigate at the end, so the first navigation
                // already raises them.
                sender.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                sender.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
                sender.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;
                sender.CoreWebView2.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged; ;
                sender.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested; ;

                // Zoom, swipe navigation, dev tools, the status bar and the default context menus
                // are turned off. Host objects, script dialogs and web messages are turned on.
                sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
                sender.CoreWebView2.Settings.IsPinchZoomEnabled = false;
                sender.CoreWebView2.WindowCloseRequested += CoreWebView2_WindowCloseRequested; ;
                sender.CoreWebView2.Settings.AreHostObjectsAllowed = true;
                sender.CoreWebView2.Settings.AreDevToolsEnabled = false;
                sender.CoreWebView2.PermissionRequested += CoreWebView2_PermissionRequested;
                sender.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
                sender.CoreWebView2.Settings.IsStatusBarEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true;
                // Must stay enabled, because WebMessageReceived is the only way page script drives
                // MessageReceived.
                sender.CoreWebView2.Settings.IsWebMessageEnabled = true;
                // Raised both when the page enters full screen and when it leaves, and
                // FullScreenMode toggles the window presenter on each event.
                sender.CoreWebView2.ContainsFullScreenElementChanged += FullScreenMode;
                // Navigates to the child URL copied from the tab's window entry in
                // LoadWebViewData, and is done last, after all settings and handlers are in place.
                sender.CoreWebView2.Navigate(appWindowViewModel.ChildUrl);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(WebView2_CoreWebView2Initialized Method: " + ex.Message);
            }
        }

        /// <summary>
        /// this will grant the requested permission without asking the user for pages of the app's own origin;
        /// requests from other sites keep the default behaviour and ask the user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_PermissionRequested(CoreWebView2 sender, CoreWebView2PermissionRequestedEventArgs args)
        {
            try
            {
                // A request whose URI is not absolute, or whose origin differs, leaves State
                // unchanged.
                if (IsAppOrigin(args.Uri))
                {
                    args.State = CoreWebView2PermissionState.Allow;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_PermissionRequested Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true when the URI is absolute and its host is "local" in any letter case, or
        /// when its scheme, host and port equal those of ChildUrl. With a child URL served over
        /// https from host A, an https request to A on any path, with any host letter case,
        /// matches. The same host over http, or with a different explicit port, does not match, and
        /// a relative or unparsable URI gives false.
        /// </summary>
        private bool IsAppOrigin(string uri)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out var requested))
                return false;
            if (string.Equals(requested.Host, "local", StringComparison.OrdinalIgnoreCase))
                return true;
            return Uri.TryCreate(appWindowViewModel.ChildUrl, UriKind.Absolute, out var child)
                && Uri.Compare(requested, child, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// this wiil be called when close web request come.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_WindowCloseRequested(CoreWebView2 sender, object args)
        {
            try
            {
                // Closing the hosting window raises its Closed event, and CurrentWindow_Closed
                // then prunes the tab lists if LoadWebViewData subscribed it.
                appWindowViewModel.CurrentWindow.Close();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_WindowCloseRequested Method: " + ex.Message);
            }
        }

        /// <summary>
        /// If the title changed that will be affect to the window title as well inside webview2 source.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_DocumentTitleChanged(CoreWebView2 sender, object args)
        {
            try
            {
                // A case-sensitive substring test on the current URL. Only pages whose address
                // contains "twitter" have their title mirrored, while all other pages keep the
                // tab-header title set in LoadWebViewData.
                if (sender.Source.Contains("twitter"))
                {
                    nmTitlebar.Text = sender.DocumentTitle;
                    appWindowViewModel.CurrentWindow.Title = sender.DocumentTitle;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_DocumentTitleChanged Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This will be called when new webwindow request come ( ex: user click URL value for open in new window)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private async void CoreWebView2_NewWindowRequested(CoreWebView2 sender, CoreWebView2NewWindowRequestedEventArgs args)
        {
            try
            {
                // Handled is set before anything else, so WebView2 never opens its own popup
                // window, including when the URI is dropped below or cannot be parsed.
                args.Handled = true;
                // Only web addresses go to the system browser; any other scheme could start an
                // arbitrary protocol handler or file.
                var uri = new Uri(args.Uri);
                if (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
                    await Windows.System.Launcher.LaunchUriAsync(uri);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_NewWindowRequested Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This method will be called when any message receive from website view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_WebMessageReceived(CoreWebView2 sender, CoreWebView2WebMessageReceivedEventArgs args)
        {
            try
            {
                // The sending CoreWebView2 is passed along so that operations such as
                // Action_getTabID can reply to the same web view.
                MessageReceived(args.TryGetWebMessageAsString(), sender);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_WebMessageReceived Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This method will run the operation requested by the web message.
        /// </summary>
        /// <param name="webMsg"></param>
        /// <param name="sender"></param>
        public void MessageReceived(string webMsg, CoreWebView2 sender)
        {
            try
            {
                // Messages that are not valid JSON are ignored without logging. listTab is read
                // but not used below.
                var isvalidJson = StaticBoolean.IsValidJson(webMsg);
                var listTab = HomeViewModel.TabViewList;
                if (isvalidJson)
                {
                    var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(webMsg);
                    // Each of the three fields is optional, and a missing field leaves its string
                    // empty. JToken.ToString returns a string value without quotes and an object
                    // as indented JSON text, which the handlers parse again. For example,
                    // {"operation":"copyToClipboard","data":{"text":"hi"}} passes the JSON text of
                    // the data object to CopyText.
                    var operation = jsonObj["operation"];
                    var messageData = jsonObj["data"];
                    var nativeData = jsonObj["tabNativeData"];
                    var opp = "";
                    var data = "";
                    var native = "";

                    if (operation != null)
                    {
                        opp = operation.ToString();
                    }
                    if (messageData != null)
                    {
                        data = messageData.ToString();
                    }
                    if (nativeData != null)
                    {
                        native = nativeData.ToString();
                    }
                    // The operation name is matched case-sensitively. An unknown or empty name
                    // does nothing.
                    switch (opp)
                    {
                        case "copyToClipboard":
                            CopyText(data);
                            break;
                        case "closeCurrentWindow":
                            closeMultiWindow_child(native);
                            break;
                        case "postToParentWindow":
                            postToParentVersion(data, native);
                            break;
                        case "postAcrossTabs":
                            // Cross-tab posting and the tab-id query are carried out by the home
                            // view model, not by this page.
                            HomeViewModel.postAcrossTabs_WM(data, native);
                            break;
                        case "Action_getTabID":
                            HomeViewModel.getTabID_WM(sender);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(MessageReceived Method: " + ex.Message);
            }
        }

        /// <summary>
        /// this will be called when the webview windows request comes for close the webview window.(EX: After authentication completes for twitter)
        /// </summary>
        /// <param name="nativeData"></param>
        public void closeMultiWindow_child(string nativeData)
        {
            try
            {
                // nativeData must be a JSON object carrying "TabId" and "childWindowId". If either
                // is missing or empty, the checks below match nothing and no window closes.
                if (StaticBoolean.IsValidJson(nativeData))
                {
                    var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(nativeData);
                    var TabId = (string)jsonObj["TabId"];
                    var ChildWindowId = (string)jsonObj["childWindowId"];
                    foreach (var tabFrame in HomeViewModel.TabViewList.ToList())
                    {
                        // The tab is matched by comparing text, so a TabId of "3" matches a tab
                        // whose TabId converts to "3". Only the version and presentation lists are
                        // searched here; the Twitter list is not.
                        if (!String.IsNullOrEmpty(TabId) && TabId == Convert.ToString(tabFrame.TabId) && tabFrame.VersionWindowList != null && tabFrame.VersionWindowList.Count > 0)
                        {
                            foreach (var preview in tabFrame.VersionWindowList.ToList())
                            {
                                var multiWin = preview.CurrentWindow;
                                if (multiWin != null)
                                {
                                    var window_root = multiWin.Content as Frame;
                                    if (window_root != null)
                                    {
                                        if (window_root.Content != null)
                                        {
                                            var pagerender = window_root.Content as AppWindowPage;

                                            // A version entry is matched by its ChildWindowId
                                            // text. The match closes its WebView2 first, then its
                                            // window, and then removes the entry from the
                                            // snapshot-protected list.
                                            if (!String.IsNullOrEmpty(ChildWindowId) && ChildWindowId == Convert.ToString(preview.ChildWindowId))
                                            {

                                                pagerender.appWindowViewModel.WebView2.Close();
                                                multiWin.Close();
                                                tabFrame.VersionWindowList.Remove(preview);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (!String.IsNullOrEmpty(TabId) && TabId == Convert.ToString(tabFrame.TabId) && tabFrame.PresentationWindowList != null && tabFrame.PresentationWindowList.Count > 0)
                        {
                            foreach (var presentation in tabFrame.PresentationWindowList.ToList())
                            {
                                var multiWin = presentation.CurrentWindow;
                                if (multiWin != null)
                                {
                                    var window_root = multiWin.Content as Frame;
                                    if (window_root != null)
                                    {
                                        if (window_root.Content != null)
                                        {
                                            var pagerender = window_root.Content as AppWindowPage;

                                            // Same sequence as the version branch, for
                                            // presentation windows of the matched tab.
                                            if (!String.IsNullOrEmpty(ChildWindowId) && ChildWindowId == Convert.ToString(presentation.ChildWindowId))
                                            {
                                                pagerender.appWindowViewModel.WebView2.Close();
                                                multiWin.Close();
                                                tabFrame.PresentationWindowList.Remove(presentation);
                                            }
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
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(closeMultiWindow_child Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This method will be called when copy, cut is occurred for copy the text to clipboard.
        /// </summary>
        /// <param name="data"></param>
        public void CopyText(string data)
        {
            try
            {
                // data must be the JSON text of an object. Text that is not JSON throws, is
                // logged, and leaves the clipboard untouched.
                Newtonsoft.Json.Linq.JObject jsonObj = Newtonsoft.Json.Linq.JObject.Parse(data);
                var textData = jsonObj["text"];
                var htmlData = jsonObj["html"];
                // One package carries both formats: a second package would replace the first.
                var dataPackage = new DataPackage();
                if (htmlData != null)
                {
                    var html = htmlData.ToString();

                    if (!string.IsNullOrEmpty(html))
                    {
                        // CreateHtmlFormat wraps the fragment in the clipboard's HTML format
                        // header, which is required for the HTML to paste as formatted text.
                        dataPackage.SetHtmlFormat(HtmlFormatHelper.CreateHtmlFormat(html));
                        // The clipboard is set after each format is added. For
                        // {"text":"a","html":"<b>a</b>"} it first holds HTML only, then the same
                        // package with both formats. Empty or missing values are skipped, so when
                        // both are empty the clipboard stays as it was.
                        Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
                    }

                }
                if (textData != null)
                {
                    var text = textData.ToString();

                    if (!String.IsNullOrEmpty(text))
                    {
                        dataPackage.SetText(text);
                        Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CopyText Method: " + ex.Message);
            }
        }


        public void postToParentVersion(string data, string nativeData)
        {
            try
            {
                // nativeData identifies the sending child window by tab id and child window id.
                // data is forwarded unchanged to the parent tab.
                if (StaticBoolean.IsValidJson(nativeData))
                {
                    var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(nativeData);
                    var TabId = (string)jsonObj["TabId"];
                    var ChildWindowId = (string)jsonObj["childWindowId"];
                    foreach (var tabFrame in HomeViewModel.TabViewList.ToList())
                    {
                        if (!String.IsNullOrEmpty(TabId) && TabId == Convert.ToString(tabFrame.TabId))
                        {
                            if (tabFrame.VersionWindowList != null && tabFrame.VersionWindowList.Count > 0)
                            {
                                // Checks that the matched tab's version list has an entry whose
                                // ChildWindowId equals childWindowId read as an integer. A
                                // non-numeric id throws FormatException, which is logged.
                                if (!String.IsNullOrEmpty(Convert.ToString(tabFrame.VersionWindowList.Where(x => x.ChildWindowId == Convert.ToInt32(ChildWindowId)).FirstOrDefault().ChildWindowId)))
                                {
                                    // The message goes to the parent tab's browser, taken as the
                                    // first child of the Grid stored in that tab's DataContent,
                                    // and not to this page's web view.
                                    var webview2 = ((Grid)HomeViewModel.TabViewList.Where(x => x.TabId == Convert.ToInt32(TabId)).FirstOrDefault().DataContent).Children.FirstOrDefault() as WebView2;
                                    // PostWebMessageAsJson parses data as JSON, so data must be
                                    // JSON text, such as the text MessageReceived produced from
                                    // the message's "data" field.
                                    webview2.CoreWebView2.PostWebMessageAsJson(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(postToParentVersion Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This will be called the browser navigation's operation is completes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_NavigationCompleted(CoreWebView2 sender, CoreWebView2NavigationCompletedEventArgs args)
        {
            try
            {
                // A document title containing "twitterauthconfirm" marks the end of the Twitter
                // sign-in flow. The title test is case-sensitive.
                if (sender.DocumentTitle.Contains("twitterauthconfirm"))
                {
                    foreach (var tabFrame in HomeViewModel.TabViewList)
                    {
                        if (tabFrame.TwitterWindowList != null && tabFrame.TwitterWindowList.Count > 0)
                        {
                            // Every Twitter window in every tab is closed, not only this page's
                            // own. The ToList snapshot keeps the loop valid while the Closed
                            // handlers remove entries.
                            foreach (var twitterFrame in tabFrame.TwitterWindowList.ToList())
                            {
                                twitterFrame.CurrentWindow.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_NavigationCompleted Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This method will be called the browser navigation to new url starting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_NavigationStarting(CoreWebView2 sender, CoreWebView2NavigationStartingEventArgs args)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CoreWebView2_NavigationStarting Method: " + ex.Message);
            }
        }


        /// <summary>
        /// This will set the full screen mode to show window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void FullScreenMode(CoreWebView2 sender, object args)
        {
            try
            {
                // The presenter is toggled from its current kind rather than from the page's
                // full-screen state. When the page enters full screen from a normal window, the
                // window goes full screen and the top bar collapses; the next event restores the
                // default presenter and shows the bar.
                AppWindow Apwin = appWindowViewModel.CurrentWindow.AppWindow;
                if (Apwin.Presenter.Kind == AppWindowPresenterKind.FullScreen)
                {
                    Apwin.SetPresenter(AppWindowPresenterKind.Default); // fixed slide screen
                    nmTopBar.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                }
                else
                {
                    Apwin.SetPresenter(AppWindowPresenterKind.FullScreen);
                    nmTopBar.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(FullScreenMode Method: " + ex.Message);
            }
        }

        /// <summary>
        /// This method will create the single tab content (grid, webview2).
        /// </summary>
        public void CreatingTabViewUI()
        {
            try
            {
                // Each call replaces the Grid and WebView2 held by the view model with new
                // instances, which LoadWebViewData then inserts and initializes.
                appWindowViewModel.Grid = new Grid();
                // The automation ids let UI automation tools find the host grid and the browser in
                // a secondary window.
                AutomationProperties.SetAutomationId(appWindowViewModel.Grid, "auGridMultipleWindow");
                appWindowViewModel.WebView2 = new WebView2();
                AutomationProperties.SetAutomationId(appWindowViewModel.WebView2, "auWebView2MultipleWindow");
                appWindowViewModel.Grid.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
                appWindowViewModel.Grid.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Stretch;
                RowDefinition WebView_Row1 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
                ColumnDefinition WebView_Column1 = new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) };
                // One star-sized column together with the stretch alignments above lets the single
                // WebView2 child fill the whole grid.
                appWindowViewModel.Grid.ColumnDefinitions.Add(WebView_Column1);
                appWindowViewModel.Grid.Children.Add(appWindowViewModel.WebView2);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in AppWindowPage.cs(CreatingTabViewUI Method: " + ex.Message);
            }
        }
    }
}
