/*
 * Handles the WebView2 events and JSON web messages of the home window's pages. Pages post a JSON
 * string whose "operation" field MessageReceived switches on; each handler either changes
 * view-model state or replies to the same CoreWebView2 with PostWebMessageAsJson, using an
 * operation name that starts with "Response_". To find which tab or child window sent a message,
 * handlers compare the sender's Source URL with the WebView2 held in each entry of TabViewList,
 * BackgroundTabViewList and each tab's child-window lists. File actions read and rewrite
 * "key:value" lines in FilePath, one at a time behind webViewCacheLock. Every handler logs
 * exceptions and does not rethrow them.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using ShowWinUI.Base;
using ShowWinUI.Model;
using ShowWinUI.View;
using Windows.Storage.Streams;
using ShowWinUI.Utils;
using Microsoft.UI.Windowing;
using Windows.Data.Json;
using System.Text.Json;
using System.Drawing;
using Microsoft.UI.Xaml.Input;
using Color = Windows.UI.Color;
using Windows.UI.ViewManagement;
using Windows.Data.Xml.Dom;
using WinRT.Interop;
using WinRT;
using Evdeza;

using Evdeza.Logging;
using Application = Microsoft.UI.Xaml.Application;
using System.Runtime.InteropServices.WindowsRuntime;
using static ShowWinUI.Utils.StaticBoolean;
using ShowWinUI.Util;


namespace ShowWinUI.ViewModel
{
    /// <summary>
    /// Home view - Contains WebView and load various windows like presentation,video etc..
    /// </summary>
    public partial class HomeViewModel : BaseClass
    {
        /// <summary>
        /// Theme Support in Home Window
        /// </summary>
        /// <param name="Mode">Response from WebView2</param>
        /// <param name="window"></param>
        public void ThemeHeaderDarkBG(string Mode, Microsoft.UI.Xaml.Window window)
        {
            // Recolors the window's title bar from a page-supplied mode. The colors are built
            // first, then one of two fixed sets of ten title bar properties is assigned.
            try
            {
                // ColorHelper.ToColor turns each "#RRGGBB" string into an opaque Windows.UI.Color;
                // all thirteen are parsed on each call, whichever mode is chosen.
                Color TitleBar_Background_Light = ColorHelper.ToColor("#E4E4E4");

                Color Button_Background_PressedHover_Light = ColorHelper.ToColor("#454545");

                Color Button_Background_Idle_Light = ColorHelper.ToColor("#F2F2F2");


                Color Button_Background_Inactive_Light = ColorHelper.ToColor("#FFFFFF");

                Color Button_Foreground_PressedHover_Light = ColorHelper.ToColor("#111111");

                Color Button_Foreground_Idle_Light = ColorHelper.ToColor("#5B5B5B");

                Color Button_Foreground_Inactive_Light = ColorHelper.ToColor("#656565");


                Color TitleBar_Background_Dark = ColorHelper.ToColor("#202020");

                Color Button_Background_Idle_Dark = ColorHelper.ToColor("#0D0D0D");

                Color Button_Foreground_Idle_Dark = ColorHelper.ToColor("#EFEFEF");

                Color Button_Background_PressedHover_Dark = ColorHelper.ToColor("#202020");


                Color Button_Background_Inactive_Dark = ColorHelper.ToColor("#30323A");

                Color Button_Background_Pressed_Dark = ColorHelper.ToColor("#414450");

                Color Button_Foreground_PressedHover_Dark = ColorHelper.ToColor("#FFFFFF");

                // The match is exact and case-sensitive, so "light", "" or any other value assigns
                // nothing and the title bar keeps its current colors.
                if (Mode == "Light")
                {
                    window.AppWindow.TitleBar.BackgroundColor = TitleBar_Background_Light;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = Button_Background_Idle_Light;
                    window.AppWindow.TitleBar.ButtonForegroundColor = Button_Foreground_Idle_Light;
                    // In light mode the hover background takes the #FFFFFF value and the pressed
                    // background the #F2F2F2 idle value, so the variable names do not describe the
                    // role each color plays here.
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = Button_Background_Inactive_Light;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = Button_Background_Idle_Light;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = Button_Foreground_PressedHover_Light;
                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = TitleBar_Background_Light;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = Button_Foreground_Inactive_Light;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = TitleBar_Background_Light;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = Button_Foreground_PressedHover_Light;
                }
                else if (Mode == "Dark")
                {
                    // Dark mode uses the #202020 title bar color for the bar, the inactive bar and
                    // the inactive buttons, so a window losing focus keeps the same background.
                    window.AppWindow.TitleBar.BackgroundColor = TitleBar_Background_Dark;
                    window.AppWindow.TitleBar.ButtonBackgroundColor = Button_Background_Idle_Dark;
                    window.AppWindow.TitleBar.ButtonForegroundColor = Button_Foreground_Idle_Dark;
                    window.AppWindow.TitleBar.ButtonHoverBackgroundColor = Button_Background_PressedHover_Dark;
                    window.AppWindow.TitleBar.ButtonPressedBackgroundColor = Button_Background_Pressed_Dark;
                    window.AppWindow.TitleBar.ButtonPressedForegroundColor = Button_Foreground_PressedHover_Dark;
                    window.AppWindow.TitleBar.ButtonHoverForegroundColor = Button_Foreground_Idle_Dark;
                    window.AppWindow.TitleBar.ButtonInactiveBackgroundColor = TitleBar_Background_Dark;
                    window.AppWindow.TitleBar.InactiveBackgroundColor = TitleBar_Background_Dark;
                    window.AppWindow.TitleBar.ButtonInactiveForegroundColor = Button_Foreground_Idle_Dark;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ThemeHeaderDarkBG Method: " + ex.Message);
            }
        }

        /// <summary>
        /// CoreWebView2 Source Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void CoreWebView2_SourceChanged(CoreWebView2 sender, CoreWebView2SourceChangedEventArgs args)
        {
            // Toggles the add-tab button each time a page navigates, based on the second item of
            // the tuple that UrlSeperation returns for the new Source.
            try
            {
                // A null or empty Source leaves IsAddButtonEnable at whatever value the last
                // navigation set.
                if (!string.IsNullOrEmpty(sender.Source))
                {
                    var url = UrlSeperation(sender.Source);
                    // The comparison is exact: only the value "new" disables the button, and every
                    // other value, including null, enables it.
                    if (url.Item2 == "new")
                    {
                        IsAddButtonEnable = false;
                    }
                    else
                    {
                        IsAddButtonEnable = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_SourceChanged Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Allow permissions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_PermissionRequested(CoreWebView2 sender, CoreWebView2PermissionRequestedEventArgs args)
        {
            try
            {
                // Every permission request is granted, whatever its kind or origin, and no prompt
                // is shown.
                args.State = CoreWebView2PermissionState.Allow;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_PermissionRequested Method: " + ex.Message);
            }
        }

        /// <summary>
        /// To get the title of each and tab view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CoreWebView2_DocumentTitleChanged(CoreWebView2 sender, object args)
        {
            // Sets tab header names and the window title after any page's title changes. The steps
            // run in order: name the matching tab, set the title from the selected tab, then force
            // the first tab's name.
            try
            {
                // UriHeader keeps the sender's raw title. The tab header further down is taken
                // from this value.
                UriHeader = sender.DocumentTitle;
                // The reset comes first so that the loop below can replace it. If several tabs are
                // dual-screen, the last one in list order wins.
                DualScreenHeader = "Evdeza Show";

                foreach (var item in TabViewList)
                {
                    if (item.IsDualScreen)
                    {
                        DualScreenHeader = item.HeaderName;
                    }
                    else
                    {
                        // If DataContent is not a Grid, the cast gives null and the next line
                        // throws. The catch logs it and the remaining steps are skipped for this
                        // event.
                        var grid = item.DataContent as Grid;
                        var webview = grid.Children.FirstOrDefault() as WebView2;
                        if (webview != null)
                        {
                            // Tabs are matched by URL, so every non-dual-screen tab showing the
                            // same Source as the sender gets this title.
                            if (webview.CoreWebView2 != null && sender.Source == webview.CoreWebView2.Source)
                            {
                                if (UriHeader.Contains("- Evdeza Show"))
                                {
                                    var removeEvdezaShow = "- Evdeza Show";
                                    // Example: the title "Deck - Evdeza Show" becomes "Deck " with
                                    // its space kept, because Replace only removes the exact
                                    // suffix text.
                                    item.HeaderName = UriHeader.Replace(removeEvdezaShow, "");
                                    MainWindow_VM.MainWindow_cs.Title = item.HeaderName;
                                }
                                else
                                {
                                    item.HeaderName = UriHeader;
                                    MainWindow_VM.MainWindow_cs.Title = item.HeaderName;
                                }
                            }
                        }
                    }

                }

                // This pass runs after the naming loop, so the window title ends up as the
                // selected tab's header even when the changed page belongs to another tab.
                foreach (var item in TabViewList)
                {
                    if (item.IsSelected == true)
                    {
                        MainWindow_VM.MainWindow_cs.Title = item.HeaderName;
                    }
                }

                // The first tab is treated as the home tab. This step runs last so that its header
                // stays "Home" whatever title its page reports.
                var myfirsttab = TabViewList.FirstOrDefault();
                if (myfirsttab != null)
                {
                    var grid = myfirsttab.DataContent as Grid;
                    var webview = grid.Children.FirstOrDefault() as WebView2;
                    // Unlike the loop above, this line does not check CoreWebView2 for null. A
                    // first tab whose WebView2 is not yet initialized throws here, and the catch
                    // logs it.
                    if (webview.CoreWebView2.Source == sender.Source)
                    {
                        myfirsttab.HeaderName = "Home";
                        if (myfirsttab.IsSelected)
                        {
                            MainWindow_VM.MainWindow_cs.Title = myfirsttab.HeaderName;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(CoreWebView2_DocumentTitleChanged Method: " + ex.Message);
            }
        }

        /// <summary>
        /// WebMessage receive event. This event is help to communicate C# and JavaScript each other using webmessage method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void WebMessageReceived(CoreWebView2 sender, CoreWebView2WebMessageReceivedEventArgs args)
        {
            try
            {
                // Passes the message on as text. If the page posted a non-string value,
                // TryGetWebMessageAsString throws and the catch logs the message as an error.
                MessageReceived(args.TryGetWebMessageAsString(), sender);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(WebMessageReceived Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Tab id Web message
        /// </summary>
        /// <param name="sender"></param>
        public void getTabID_WM(CoreWebView2 sender)
        {
            // Tells the asking page which tab owns it, by finding every view whose WebView2 Source
            // equals the sender's Source.
            try
            {
                // Reply shape: {"operation":"Response_getTabID","tabNativeData":{"TabId":...,
                // "childWindowId":...}}.
                var jsonObject = new JsonObject();
                var tabNativeData = new JsonObject();
                jsonObject["operation"] = JsonValue.CreateStringValue("Response_getTabID");
                // tabNativeData is added to the reply before its fields are set. The reply is
                // turned into text only at each post, so every post carries the values set just
                // before it.
                jsonObject["tabNativeData"] = tabNativeData;

                // A null or empty TabViewList skips straight to the background tabs, and no reply
                // is posted unless something matches.
                if (TabViewList != null && TabViewList.Count > 0)
                {
                    foreach (var item in TabViewList)
                    {
                        var grid = item.DataContent as Grid;
                        var webview = grid.Children.FirstOrDefault() as WebView2;
                        if (webview != null)
                        {
                            if (webview.CoreWebView2?.Source == sender.Source)
                            {
                                tabNativeData["TabId"] = JsonValue.CreateStringValue(item.TabId.ToString());
                                // An empty childWindowId marks the sender as a tab's main page and
                                // not a child window.
                                tabNativeData["childWindowId"] = JsonValue.CreateStringValue("");
                                // There is no break after a match. The search goes on, so a page
                                // can get several replies if more than one view shows the same
                                // URL.
                                sender.PostWebMessageAsJson(jsonObject.ToString());
                            }
                        }

                        // Presentation, version and Twitter windows are searched the same way:
                        // each window's Content must be a Frame that holds an AppWindowPage, whose
                        // view model owns the WebView2 to compare.
                        foreach(var presWindow in item.PresentationWindowList)
                        {
                            var window = presWindow.CurrentWindow;
                            if (window != null)
                            {
                                var frame = window.Content as Frame;
                                if (frame != null && frame.Content != null)
                                {
                                    // A Frame holding some other page type makes this cast null,
                                    // and the next line then throws into the catch.
                                    var childWindowContent = frame.Content as AppWindowPage;
                                    if (childWindowContent.appWindowViewModel.WebView2?.CoreWebView2?.Source == sender.Source)
                                    {
                                        tabNativeData["TabId"] = JsonValue.CreateStringValue(item.TabId.ToString());
                                        // For a child window, the reply carries both the owning
                                        // tab's id and the child window's own id, turned into a
                                        // string.
                                        tabNativeData["childWindowId"] = JsonValue.CreateStringValue(Convert.ToString(childWindowContent.appWindowViewModel.ChildWindowId));
                                        sender.PostWebMessageAsJson(jsonObject.ToString());
                                    }
                                }
                            }
                        }

                        foreach (var versionWindow in item.VersionWindowList)
                        {
                            var window = versionWindow.CurrentWindow;
                            if (window != null)
                            {
                                var frame = window.Content as Frame;
                                if (frame != null && frame.Content != null)
                                {
                                    var childWindowContent = frame.Content as AppWindowPage;
                                    if (childWindowContent.appWindowViewModel.WebView2?.CoreWebView2?.Source == sender.Source)
                                    {
                                        tabNativeData["TabId"] = JsonValue.CreateStringValue(item.TabId.ToString());
                                        tabNativeData["childWindowId"] = JsonValue.CreateStringValue(Convert.ToString(childWindowContent.appWindowViewModel.ChildWindowId));
                                        sender.PostWebMessageAsJson(jsonObject.ToString());
                                    }
                                }
                            }
                        }

                        foreach (var twitterWindow in item.TwitterWindowList)
                        {
                            var window = twitterWindow.CurrentWindow;
                            if (window != null)
                            {
                                var frame = window.Content as Frame;
                                if (frame != null && frame.Content != null)
                                {
                                    var childWindowContent = frame.Content as AppWindowPage;
                                    if (childWindowContent.appWindowViewModel.WebView2?.CoreWebView2?.Source == sender.Source)
                                    {
                                        tabNativeData["TabId"] = JsonValue.CreateStringValue(item.TabId.ToString());
                                        tabNativeData["childWindowId"] = JsonValue.CreateStringValue(Convert.ToString(childWindowContent.appWindowViewModel.ChildWindowId));
                                        sender.PostWebMessageAsJson(jsonObject.ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                // Hidden background tabs are checked last and answer like main pages, with an
                // empty childWindowId.
                if (BackgroundTabViewList != null && BackgroundTabViewList.Count > 0)
                {
                    foreach (var item in BackgroundTabViewList)
                    {
                        var grid = item.DataContent as Grid;
                        var webview = grid.Children.FirstOrDefault() as WebView2;
                        if (webview != null)
                        {
                            if (webview.CoreWebView2?.Source == sender.Source)
                            {
                                tabNativeData["TabId"] = JsonValue.CreateStringValue(item.TabId.ToString());
                                tabNativeData["childWindowId"] = JsonValue.CreateStringValue("");
                                sender.PostWebMessageAsJson(jsonObject.ToString());
                            }
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(getTabID_WM Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Post the creator data of the matching hidden tab
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sender"></param>
        public string getCreatorData_WM(CoreWebView2 sender, string data)
        {
            // Replies with the creator data stored on the hidden tab whose page sent the request.
            // The same string is returned to the caller, though MessageReceived does not use it.
            try
            {
                var jsonObject = new JsonObject();
                // data must be a JSON object. Other text makes Parse throw, and then no reply is
                // posted and "" is returned from the catch.
                JObject js = JObject.Parse(data);
                JToken extractedID = js["uuid"];
                // When present, the uuid is echoed back so the page can match this reply to its
                // request. Without it, the reply has no uuid field.
                if (extractedID != null)
                {
                    string uuid = extractedID.ToString();
                    jsonObject["uuid"] = JsonValue.CreateStringValue(uuid);
                }

                jsonObject["operation"] = JsonValue.CreateStringValue("Response_getCreatorData");
                // Only BackgroundTabViewList is searched, and the first tab with a matching Source
                // wins.
                foreach (var item in BackgroundTabViewList)
                {
                    var grid = item.DataContent as Grid;
                    var webview = grid.Children.FirstOrDefault() as WebView2;
                    if (webview?.CoreWebView2?.Source == sender.Source)
                    {
                        jsonObject["data"] = JsonValue.CreateStringValue(item.CreatorData_HiddenTab);
                        sender.PostWebMessageAsJson(jsonObject.ToString());

                        return item.CreatorData_HiddenTab;
                    }

                }
                // No match still posts a reply, with data set to "", so the page does not wait for
                // an answer that never comes.
                jsonObject["data"] = JsonValue.CreateStringValue("");
                sender.PostWebMessageAsJson(jsonObject.ToString());

                return "";
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(getCreatorData_WM Method: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// get Virtual host folder
        /// </summary>
        /// <param name="sender"></param>
        public void getVirtualHostFolder(CoreWebView2 sender)
        {
            // Replies with the list of files in VirtualHostFolder, or with an empty string if the
            // folder does not exist.
            try
            {
                var jsonObject = new JsonObject();
                jsonObject["operation"] = JsonValue.CreateStringValue("Response_getVirtualHostFolder");
                jsonObject["virtualHostFolder"] = JsonValue.CreateStringValue("");
                if (Directory.Exists(VirtualHostFolder))
                {
                    // GetFiles lists only the top level of the folder and returns full paths.
                    var files = Directory.GetFiles(VirtualHostFolder);
                    // The path array is serialized to JSON text and then stored as one string
                    // value. The page gets text such as ["a","b"] inside a string and must parse
                    // it a second time.
                    var jsonString = System.Text.Json.JsonSerializer.Serialize(files);
                    jsonObject["virtualHostFolder"] = JsonValue.CreateStringValue(jsonString);
                    sender.PostWebMessageAsJson(jsonObject.ToString());
                }
                else
                {
                    // A missing folder still gets a reply, with virtualHostFolder left as "".
                    sender.PostWebMessageAsJson(jsonObject.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(getVirtualHostFolder Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Write to File
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private async Task WriteToFileAsync(string key, string value)
        {
            try
            {
                // Appends one "key:value" line and creates the file if it is missing. Writing the
                // same key twice leaves two lines, and later updates and deletes act on both.
                using (var writer = new StreamWriter(FilePath, append: true))
                {
                    await writer.WriteLineAsync($"{key}:{value}");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(WriteToFileAsync Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Update File
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private async Task UpdateFileAsync(string key, string value)
        {
            try
            {
                // A missing file is left missing. Update never adds a line, so a key with no line
                // stays absent.
                if (System.IO.File.Exists(FilePath))
                {
                    // A line matches when its text before the first ':' equals key. Example: key
                    // "theme" with value "light" turns "theme:dark" into "theme:light". A key that
                    // itself contains ':' never matches.
                    var lines = (await System.IO.File.ReadAllLinesAsync(FilePath)).Select(line => line.Split(':')[0] == key ? $"{key}:{value}" : line);
                    // ReadAllLinesAsync has already loaded the whole file into an array, so the
                    // file is fully read before the write opens it again.
                    await System.IO.File.WriteAllLinesAsync(FilePath, lines);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(UpdateFileAsync Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Delete File
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private async Task DeleteFromFileAsync(string key)
        {
            try
            {
                if (System.IO.File.Exists(FilePath))
                {
                    // This is a prefix test on "key:". Example: key "a" removes "a:1" but keeps
                    // "ab:1", and every line with that key is removed.
                    var lines = (await System.IO.File.ReadAllLinesAsync(FilePath)).Where(line => !line.StartsWith($"{key}:"));
                    await System.IO.File.WriteAllLinesAsync(FilePath, lines);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(DeleteFromFileAsync Method: " + ex.Message);
            }
        }

        // One file operation at a time: a message waits until the one before it is done.
        private readonly SemaphoreSlim webViewCacheLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Write, update, delete or read a key in the configuration file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="data"></param>
        public async void readAndWriteFile(CoreWebView2 sender,string data)
        {
            // The wait comes before the try so that Release in the finally runs only when the lock
            // was actually taken.
            await webViewCacheLock.WaitAsync();
            try
            {
                var jsonObject = new JsonObject();
                // action, key and value are optional. Each missing field becomes "", and an
                // unknown or empty action matches no case and does nothing.
                JObject js = JObject.Parse(data);
                JToken action = js["action"];
                JToken key = js["key"];
                JToken value = js["value"];
                string actionString = "";
                string keyString = "";
                string valueString = "";
                if (action != null)
                {
                    actionString = action.ToString();
                }

                if (key != null)
                {
                    keyString = key.ToString();
                }

                if (value != null)
                {
                    valueString = value.ToString();
                }
                switch (actionString)
                {
                    case "write":
                        await WriteToFileAsync(keyString, valueString);
                        break;
                    case "update":
                        await UpdateFileAsync(keyString, valueString);
                        break;
                    case "delete":
                        await DeleteFromFileAsync(keyString);
                        break;
                    case "read":
                        // read is passed the sender together with the key and is not awaited,
                        // unlike the other three actions.
                        ReadFromFileAsync(sender, keyString);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(readAndWriteFile Method: " + ex.Message);
            }
            finally
            {
                // Releasing in the finally frees the lock even after a parse error, so the next
                // queued message can go ahead.
                webViewCacheLock.Release();
            }
        }

        /// <summary>
        /// To perform action in HomeWindow based on the response received
        /// </summary>
        /// <param name="webMsg"></param>
        /// <param name="sender"></param>
        public void MessageReceived(string webMsg, CoreWebView2 sender)
        {
            // Routes one web message by its "operation" field. Messages that are not valid JSON,
            // or that name an unknown operation, are dropped without any reply.
            try
            {
                if (StaticBoolean.IsValidJson(webMsg))
                {
                    // Missing "operation", "data" or "tabNativeData" fields become "". Handlers
                    // then get empty strings and never null.
                    JObject js = JObject.Parse(webMsg);
                    JToken action = js["operation"];
                    JToken objData = js["data"];
                    JToken tabNativeData = js["tabNativeData"];
                    string actionString = "";
                    string data = "";
                    string tabData = "";
                    if (action != null)
                    {
                        actionString = action.ToString();
                    }

                    // JToken.ToString gives the raw text of a string token, but for an object it
                    // gives indented JSON, which handlers such as getCreatorData_WM parse again.
                    if (objData != null)
                    {
                        data = objData.ToString();
                    }

                    if(tabNativeData != null)
                    {
                        tabData = tabNativeData.ToString();   
                    }

                    switch (actionString)
                    {
                        case "Action_getTabID":
                            getTabID_WM(sender);
                            break;

                        case "Action_getVirtualHostFolder":
                            getVirtualHostFolder(sender);
                            break;

                        case "Action_getCreatorData":
                            // The string that getCreatorData_WM returns is discarded here. The
                            // page gets its answer only through the posted reply.
                            getCreatorData_WM(sender, data);
                            break;

                        case "goToHome":
                            GoToHomeTab(data);
                            break;

                        case "readAndWriteTemFile":
                            // readAndWriteFile is async void, so this call returns as soon as the
                            // work is queued. Messages that follow wait on webViewCacheLock and
                            // run in arrival order.
                            readAndWriteFile(sender,data);
                            break;

                        case "mandatoryUpdate":
                            // A mandatory update only sets view-model state from StaticStrings,
                            // and no reply goes back to the page.
                            NewVersionAvailableHeader = StaticStrings.NewVersionAvailableHeaderText;
                            NewVersionAvailableBody = StaticStrings.NewVersionAvailableBodyText;
                            IsMandatoryUpdate = true;
                            break;

                        case "LoggedOut":
                            LogOut();
                            break;

                        case "LoginEvent":
                            LoginWebMessage(data,sender);
                            break;

                        case "recentlyClosed":
                            OpenRecentlyClosedTab();
                            break;

                        case "closeTab":
                            CloseTab();
                            break;

                        case "showNextTab":
                            TabSelection("ShowNext");
                            break;

                        case "showPreviousTab":
                            TabSelection("ShowPrevious");
                            break;

                        case "minimilize":
                            Minimize();
                            break;

                        case "newTab":
                            AddNewTab();
                            break;

                        case "paste":
                            CallWebView2("Paste");
                            break;


                        case "postOnPresChildWindow":
                            postOnPresWindowWebMessage(data, tabData);
                            break;

                        case "Response_newTab":

                            newTab_WM(data);

                            break;

                        case "postToChildWindow":
                            postToChildWindow_WM(data, tabData);
                            break;

                        case "Response_menuOptions":
                            enableMenuOptions_WebMessage(data);
                            break;

                        case "postAcrossTabs":
                            postAcrossTabs_WM(data, tabData);
                            break;

                        case "closeCurrentTab":
                            closeCurrentTab_WebMessage(data, tabData);
                            break;

                        case "ConfigProperty_read":
                            ConfigProperty_read(data, sender);
                            break;

                        case "ConfigProperty_write":
                            ConfigProperty_write(data);
                            break;

                        case "ConfigProperty_delete":
                            ConfigProperty_delete(data);
                            break;

                        case "CreateHiddenTab":
                            CreateHiddenTab(data);
                            break;

                        case "Response_beforeUnload":
                            // The timer is stopped before the before-unload reply is handled, so
                            // it cannot fire while response_BeforeUnload runs.
                            timer.Stop();
                            response_BeforeUnload(data);
                            break;

                        case "offlineSetupDone":
                            // The first-run network flag is stored before the pending task is
                            // completed. ?. skips the task when none is waiting, and TrySetResult
                            // does nothing if it is already complete.
                            ShowCommonUtil.SetValueToLocalSettings("IsFirstTimeNetworkCheck", "IsFirstTime", "");
                            _webViewResponseTaskforOpenWith?.TrySetResult("offlineSetupDone");
                            break;

                            case "Action_getClipboardFromWindows":
                            ResponseClipboardDataToWeb(data, sender);
                            break;

                        case "SetGlobalPopupVisibility":
                            GlobalPopupVisibility(data, sender);
                            break;

                        case "UserLoggedOut":
                            UserLoggedOut();
                            break;
                        // The last group of operations hands data, sender or tabData to the
                        // matching handlers without checking them first. Any exception they throw
                        // is caught and logged below.
                        case "checkTabStatus":
                            checkTabStatus(sender);
                            break;
                        case "isHomeTab":
                            isHomeTab(sender,tabData);
                            break;
                        case "loggedOut_CloseChildWindows":
                            LoggedOut_CloseChildWindows();
                            break;
                        case "Response_checkForNativeImport":
                            Response_checkForNativeImport(data, sender);
                            break;
                        case "Response_nativeImportPassword":
                            Response_nativeImportPassword(data, sender);
                            break;
                        case "Action_clearImportData":
                            Action_clearImportData();
                            break;
                        case "Response_cancelImport":
                            Response_cancelImport();
                            break;
                        case "Response_canEnableImportMenu":
                            Response_canEnableImportMenu(data);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(MessageReceived Method: " + ex.Message);
            }
        }
    }
}
