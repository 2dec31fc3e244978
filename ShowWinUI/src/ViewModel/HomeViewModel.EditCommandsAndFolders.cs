/*
 * Extends the home view model with the bridge between app commands and the WebView2 in each tab,
 * plus helpers for files and folders. Menu and toolbar commands go through CallWebView2, which
 * finds the selected tab's WebView2 and then runs a page script, reloads the page, or posts a JSON
 * message. The hidden tab's initialization handler configures its CoreWebView2 and maps two
 * virtual host names to folder paths. Those paths come from EnsureTemDataFolderExistsAsync
 * (VirtualHostFolder) and GetImageFolderFromPackageAsync (ImageFolder). Both must finish before
 * the handler runs, or the mapping step fails and is only logged.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.Web.WebView2.Core;
using ShowWinUI.Base;
using Evdeza.Logging;
using ShowWinUI.Model;
using ShowWinUI.Util;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.System;
using WinRT.Interop;
using static System.Net.Mime.MediaTypeNames;
using ComboBox = Microsoft.UI.Xaml.Controls.ComboBox;
using JsonObject = Windows.Data.Json.JsonObject;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        #region SplitView_OpenFile
        /// <summary>
        /// Acts on every tab in TabViewList whose IsSelected is true. It expects the tab's
        /// DataContent to be a Grid whose first child is the WebView2. Because the method is async
        /// void, callers cannot await it, and any exception, including a cast that yields null, is
        /// caught and logged here.
        /// </summary>
        private async void CallWebView2(string param)
        {
            try
            {
                if (TabViewList.ToList() is not null)
                {
                    foreach (TabViewModel tabViewModel in TabViewList)
                    {
                        if (tabViewModel.IsSelected)
                        {
                            var mainGrid = tabViewModel.DataContent as Grid;
                            var webView2 = mainGrid.Children.FirstOrDefault() as WebView2;

                            // Gives the WebView2 keyboard focus before the command is sent, so
                            // that page-side handlers act on the web content.
                            webView2.Focus(FocusState.Programmatic);
                            string script = "";
                            var focusedElement = FocusManager.GetFocusedElement();
                            JsonObject sendMessage = new JsonObject();
                            // Each command is handled in one of three ways: a script (Cut, Copy),
                            // a direct CoreWebView2 call (Reload), or a JSON message with an
                            // "operation" name and an empty "data" string. For example, "ZoomIn"
                            // posts {"operation":"Action_zoom_in","data":""}.
                            switch (param)
                            {
                                case "Undo":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_undo");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "Redo":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_redo");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "Cut":
                                    // The typeof guard makes the script return undefined instead
                                    // of throwing when the page has not defined
                                    // ZSWindowsAppHandling.
                                    script = "typeof ZSWindowsAppHandling !== 'undefined' ? ZSWindowsAppHandling.cut() : undefined;";
                                    if (!string.IsNullOrEmpty(script))
                                    {
                                        await webView2.CoreWebView2.ExecuteScriptAsync(script);
                                    }
                                    // This return leaves the whole method, not just the switch, so
                                    // no other selected tab is visited after a cut.
                                    return;
                                case "Copy":
                                    script = "typeof ZSWindowsAppHandling !== 'undefined' ? ZSWindowsAppHandling.copy() : undefined;";
                                    if (!string.IsNullOrEmpty(script))
                                    {
                                        await webView2.CoreWebView2.ExecuteScriptAsync(script);
                                    }
                                    return;
                                case "Paste":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_paste");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "Duplicate":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_duplicate");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "Delete":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_delete");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "HundredPercentage":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_zoom_hundredPercentage");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "Reset":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_zoom_fitToScreen");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "ZoomIn":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_zoom_in");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "ZoomOut":
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("Action_zoom_out");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                                case "Reload":
                                    // Reload goes directly to CoreWebView2 and returns, so no web
                                    // message is posted for it.
                                    webView2.CoreWebView2.Reload();
                                    return;
                                default:
                                    // An unrecognized command still posts a message, with an empty
                                    // operation name, to the page.
                                    sendMessage["operation"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    sendMessage["data"] = Windows.Data.Json.JsonValue.CreateStringValue("");
                                    break;
                            }
                            if (sendMessage is not null)
                            {
                                // PostWebMessageAsJson is delivered only because
                                // IsWebMessageEnabled is set to true when the hidden tab's
                                // CoreWebView2 is initialized.
                                webView2.CoreWebView2.PostWebMessageAsJson(sendMessage.ToString());
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in {nameof(HomeViewModel)}.cs(CallWebView2 Method: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues a delegate on the given WebView2's dispatcher at normal priority and awaits the
        /// dispatch. Any failure is logged and is not rethrown.
        /// </summary>
        public async Task ComputeNextMove(WebView2 webView2)
        {
            try
            {
                await webView2.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, async () =>
                {


                });

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in {nameof(HomeViewModel)}.cs(ComputeNextMove Method: " + ex.Message);
            }
        }

        #endregion

        #region

        /// <summary>
        /// Reads the whole stream from offset 0, whatever its current position, into a new array of
        /// stream.Size bytes. On any error it logs and returns an empty array, so callers see a
        /// failure and an empty stream the same way.
        /// </summary>
        public async Task<byte[]> ConvertRandomAccessStreamToByteArray(IRandomAccessStream stream)
        {
            try
            {
                using (DataReader reader = new DataReader(stream.GetInputStreamAt(0)))
                {
                    await reader.LoadAsync((uint)stream.Size);
                    // Records in the Size property how many bytes the reader actually loaded.
                    Size = reader.UnconsumedBufferLength;
                    byte[] bytes = new byte[stream.Size];
                    reader.ReadBytes(bytes);
                    return bytes;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in {nameof(HomeViewModel)}.cs(ConvertRandomAccessStreamToByteArray Method: " + ex.Message);
                return new byte[0];
            }
        }

        /// <summary>
        /// Makes sure a "webViewTemdata" folder exists under the app's local data folder. It then
        /// stores that folder's path in VirtualHostFolder and the path of "WebViewCache.txt" inside
        /// it in filePath.
        /// </summary>
        private async Task EnsureTemDataFolderExistsAsync()
        {
            try
            {
                StorageFolder localFolder = ApplicationData.Current.LocalFolder;

                // TryGetItemAsync returns null when nothing has that name, so the creation branch
                // runs. It also runs when a file, not a folder, has that name; then FailIfExists
                // makes the create throw, the error is logged, and neither path is set.
                if (await localFolder.TryGetItemAsync("webViewTemdata") is not StorageFolder myTempFolder)
                {
                    myTempFolder = await localFolder.CreateFolderAsync("webViewTemdata", CreationCollisionOption.FailIfExists);
                    VirtualHostFolder = myTempFolder.Path;
                }
                else
                {
                    VirtualHostFolder = myTempFolder.Path;
                }
                // filePath is only assigned on success, so after a failure it keeps its previous
                // value.
                filePath = Path.Combine(VirtualHostFolder, "WebViewCache.txt");

            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in {nameof(HomeViewModel)}.cs(EnsureTemDataFolderExistsAsync Event: " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up the "Html" folder in the installed package and stores it in ImageFolder, which
        /// is later mapped to the "local" virtual host. There is no catch here, so a missing folder
        /// surfaces as an exception to the awaiting caller.
        /// </summary>
        private async Task GetImageFolderFromPackageAsync()
        {
            StorageFolder folder = await Windows.ApplicationModel.Package.Current.InstalledLocation.GetFolderAsync("Html");
            ImageFolder = folder;
        }
        /// <summary>
        /// Returns the given file unchanged when it is not null. Otherwise it shows a picker
        /// limited to .pptx and .zslides files, starting in Downloads, and returns the picked file,
        /// which is null if the user cancels.
        /// </summary>
        public async Task<StorageFile> FilePickerMethod(StorageFile storageFile)
        {
            if (storageFile == null)
            {
                FileOpenPicker openPicker = new();
                var window = MainWindow_VM.MainWindow_cs;
                // A desktop WinUI app must tie the picker to a window handle, here the main
                // window, before showing it.
                var hwnd = WindowNative.GetWindowHandle(window);
                InitializeWithWindow.Initialize(openPicker, hwnd);
                openPicker.SuggestedStartLocation = PickerLocationId.Downloads;
                openPicker.FileTypeFilter.Add(".pptx");
                openPicker.FileTypeFilter.Add(".zslides");
                storageFile = await openPicker.PickSingleFileAsync();
            }
            return storageFile;
        }
        #endregion

        #region HiddenWebView2_CoreWebView2Initialized
        /// <summary>
        /// Runs once per WebView2, since it removes itself on entry. It hooks message, navigation,
        /// title, full-screen, close and permission events and locks down browser features. Any
        /// failure, such as a null ImageFolder, is logged and leaves the setup partly done.
        /// </summary>
        private async void HiddenTabWebView2_CoreWebView2Initialized(WebView2 sender, CoreWebView2InitializedEventArgs args)
        {
            try
            {
                sender.CoreWebView2Initialized -= HiddenTabWebView2_CoreWebView2Initialized;
                sender.CoreWebView2.WebMessageReceived += WebMessageReceived;
                // The version comes from the local setting "APP_Version" and is embedded in the
                // user agent string.
                string? version = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("APP_Version"));
                string? newUserAgent = "";
                string? currentUserAgent = sender.CoreWebView2.Settings.UserAgent;
                // The Contains check keeps the suffix from being appended twice if the user agent
                // already carries it. Otherwise, for version "1.2" the agent ends in "
                // ShowUWP(1.2)ShowJRE".
                if (currentUserAgent.Contains("ShowUWP"))
                {
                    sender.CoreWebView2.Settings.UserAgent = currentUserAgent;

                }
                else
                {
                    if (isStoreBuild == true)
                    {
                        newUserAgent = sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + version + ")ShowJRE";
                        sender.CoreWebView2.Settings.UserAgent = newUserAgent;
                    }
                    else
                    {
                        newUserAgent = sender.CoreWebView2.Settings.UserAgent + " ShowUWP(" + version + ")ShowJRE";
                        sender.CoreWebView2.Settings.UserAgent = newUserAgent;
                    }
                }

                // Turns off dev tools, zoom, pinch, swipe navigation, the status bar and default
                // context menus, but keeps script dialogs. Web messaging is enabled because
                // CallWebView2 and WebMessageReceived depend on it.
                sender.CoreWebView2.Settings.AreDevToolsEnabled = false;
                sender.CoreWebView2.Settings.IsZoomControlEnabled = false;
                sender.CoreWebView2.Settings.IsPinchZoomEnabled = false;
                sender.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;
                sender.CoreWebView2.Settings.IsStatusBarEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
                sender.CoreWebView2.Settings.AreDefaultScriptDialogsEnabled = true;
                sender.CoreWebView2.Settings.IsWebMessageEnabled = true;
                sender.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
                // Mapping the local folder images path
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping("local", ImageFolder.Path, CoreWebView2HostResourceAccessKind.Allow);
                // Mapping the streaming folder path
                sender.CoreWebView2.SetVirtualHostNameToFolderMapping("showWindowsVirtualHostFolderAccess", VirtualHostFolder, CoreWebView2HostResourceAccessKind.Allow);
                // These handlers are added to sender's CoreWebView2, so each one is registered
                // only once per control, because this handler detaches itself.
                sender.CoreWebView2.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged;
                sender.CoreWebView2.NavigationStarting += CoreWebView2_NavigationStarting;
                sender.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompletedHiddenTab;
                sender.CoreWebView2.ContainsFullScreenElementChanged += FullScreenMode;
                sender.CoreWebView2.WindowCloseRequested += CoreWebView2_WindowCloseRequested;
                sender.CoreWebView2.PermissionRequested += CoreWebView2_PermissionRequested;
                // EnsureCoreWebView2Async is awaited on the HiddenWebView2 field, not on sender.
                await HiddenWebView2.EnsureCoreWebView2Async();
            }
            catch (Exception ex)
            {
                // The log text names the method and includes only the exception message, not its
                // stack trace.
                Logger.Error(LogManager.GetCallerInfo(), $"Error in {nameof(HomeViewModel)}.cs(HiddenTabWebView2_CoreWebView2Initialized Method: " + ex.Message);
            }


        }
        #endregion


    }
}
