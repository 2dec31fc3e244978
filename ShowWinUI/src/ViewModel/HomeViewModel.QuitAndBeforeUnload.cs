/*
 * Handles three jobs for the main window and its WebView2 tabs. QuitApp asks the user to confirm,
 * stores each tab's address and selection in local settings under url_list, closes every WebView2,
 * detaches the window-changed handler and exits the application. response_BeforeUnload takes a
 * page's before-unload reply, asks for confirmation when the page supplied a message, and then
 * finishes closing the tab held in TabCloseRequested. ReadFromFileAsync answers a page's lookup by
 * key from WebViewCache.txt inside the webViewTemdata folder, the folder PrepareTempFoldersAsync
 * creates alongside its working subfolders.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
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
using Evdeza.Logging;
using ApplicationData = Windows.Storage.ApplicationData;
using CreationCollisionOption = Windows.Storage.CreationCollisionOption;
using FileIO = Windows.Storage.FileIO;
using StorageFile = Windows.Storage.StorageFile;
using StorageFolder = Windows.Storage.StorageFolder;

namespace ShowWinUI.ViewModel
{
    public partial class HomeViewModel : BaseClass
    {
        #region New Methods

        public async Task QuitApp()
        {
            try
            {
                // A WinUI ContentDialog must be given the XamlRoot of a live window before
                // ShowAsync, which is why the root is taken from the main window's content.
                var dialog = new ContentDialog
                {
                    Title = "Confirm Exit",
                    Content = "Do you really want to close Evdeza Show?",
                    PrimaryButtonText = "Yes",
                    SecondaryButtonText = "No",
                    CornerRadius = new CornerRadius(4),
                    Width = 300,
                    Height = 100,
                    XamlRoot = mainWindow_VM.MainWindow_cs.Content.XamlRoot, // 🔥 IMPORTANT
                    Style = (Style)Microsoft.UI.Xaml.Application.Current.Resources["nmContentDialogStyle"],
                    DefaultButton = ContentDialogButton.Primary
                };
                var result = await dialog.ShowAsync();
                // Only Yes continues; No, or dismissing the dialog any other way, goes to the else
                // branch and returns without saving or closing anything.
                if (result == ContentDialogResult.Primary)
                {
                    // With no tabs, or during a logout, the saved list is cleared to an empty
                    // string instead of being rebuilt.
                    if (TabViewList != null && TabViewList.Count > 0 && !IsLogOut)
                    {
                        var mainData = new JsonObject();
                        List<string> urlList = new List<string>();
                        List<object> objUrlLists = new List<object>();
                        // The same user id is stamped on every tab entry, and the rebuilt list is
                        // stored only when this id is present.
                        var userZuid = Convert.ToString(ShowCommonUtil.GetValueFromLocalSettings("Zuid"));
                        foreach (var tabObj in TabViewList)
                        {
                            // Each tab's content is taken to be a Grid whose first child is the
                            // WebView2; any other layout throws here, and the catch then stops the
                            // exit. A tab never shown has no CoreWebView2 yet: its Url is saved.
                            var webView = ((tabObj.DataContent as Grid).Children).FirstOrDefault() as WebView2;
                            var url = webView?.CoreWebView2?.Source ?? tabObj.Url;

                            // An address containing nonetwork is replaced by the tab's
                            // LastSavedUrl, so the offline placeholder page is not the address
                            // recorded.
                            if (url.Contains("nonetwork"))
                            {
                                url = tabObj.LastSavedUrl;
                            }
                            // Each tab becomes its own JSON string here, so two open tabs give two
                            // strings, each holding Url, IsOpened and Zuid.
                            var tabEntryJson = JsonConvert.SerializeObject(new LastSavedTabViewList
                            {
                                Url = url,
                                IsOpened = tabObj.IsSelected,
                                Zuid = userZuid
                            });
                            urlList.Add(tabEntryJson);
                        }
                        // Parsing each string back into an object makes the later SerializeObject
                        // write one JSON array of objects rather than an array of quoted JSON
                        // strings.
                        foreach (string tabEntryJson in urlList)
                        {
                            var urlObj = JsonConvert.DeserializeObject(tabEntryJson);
                            objUrlLists.Add(urlObj);
                        }
                        string urlLists = "";
                        // An empty id, or the literal text "null" read from local settings, stores
                        // an empty url_list, so tabs are never saved without a user id.
                        if (!string.IsNullOrEmpty(userZuid) && userZuid != "null")
                        {
                            urlLists = JsonConvert.SerializeObject(objUrlLists);
                            ShowCommonUtil.SetValueToLocalSettings("url_list", urlLists);
                        }
                        else
                        {
                            ShowCommonUtil.SetValueToLocalSettings("url_list", urlLists);
                        }
                    }
                    else
                    {
                        ShowCommonUtil.SetValueToLocalSettings("url_list", "");
                    }
                }
                else
                {
                    return;
                }
                // Runs after both Yes branches, so every WebView is closed whether or not the tab
                // list was saved.
                foreach (var item in TabViewList)
                {
                    var webView = ((item.DataContent as Grid).Children).FirstOrDefault() as WebView2;
                    if (webView != null)
                    {
                        webView?.Close();
                    }
                }
                if (LoginPage != null)
                {
                    LoginPage.nmWebview2.Close();
                }
                if (MainWindow_VM != null)
                {
                    // Detaching the handler before Exit keeps it from running on window changes
                    // raised while the application shuts down.
                    MainWindow_VM.MainAppWindow.Changed -= HomeViewClass.MainAppWindow_Changed;
                }
                Microsoft.UI.Xaml.Application.Current.Exit();
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(QuitApp Method: " + ex.Message);
            }
        }
        /// <summary>
        /// Creates the working folders under local app data, or opens them if they already exist.
        /// The returned tuple holds fileassociate, pptxConversion and temDataDirectory.
        /// </summary>
        private async Task<(StorageFolder fileAssociateFolder, StorageFolder pptxConversionFolder, StorageFolder temDataFolder)> PrepareTempFoldersAsync()
        {
            // The parent webViewTemdata folder is not returned, but it is the same folder
            // ReadFromFileAsync reads WebViewCache.txt from.
            StorageFolder webViewTemDataFolder;
            StorageFolder fileAssociateFolder;
            StorageFolder pptxConversionFolder;
            webViewTemDataFolder = await ApplicationData.Current.LocalFolder.CreateFolderAsync("webViewTemdata", CreationCollisionOption.OpenIfExists);
            fileAssociateFolder = await webViewTemDataFolder.CreateFolderAsync("fileassociate", CreationCollisionOption.OpenIfExists);
            pptxConversionFolder = await webViewTemDataFolder.CreateFolderAsync("pptxConversion", CreationCollisionOption.OpenIfExists);
            var temDataFolder = await webViewTemDataFolder.CreateFolderAsync("temDataDirectory", CreationCollisionOption.OpenIfExists);
            return (fileAssociateFolder, pptxConversionFolder, temDataFolder);
        }
        /// <summary>
        /// Expects JSON with an unloadMessage field, and TabCloseRequested must already hold the
        /// tab being closed. Once the JSON is valid, Isresponse_BeforeUnload is cleared on every
        /// outcome, errors included; invalid JSON leaves both the flag and the pending tab
        /// untouched.
        /// </summary>
        private async void response_BeforeUnload(string Data)
        {
            try
            {
                if (StaticBoolean.IsValidJson(Data))
                {
                    var unloadMessage = (string)JObject.Parse(Data)["unloadMessage"];
                    // The literal text "null" counts as no message, so {"unloadMessage":"null"}
                    // closes the tab at once without showing a dialog.
                    if (unloadMessage == "null") unloadMessage = null;
                    if (!string.IsNullOrEmpty(unloadMessage))
                    {
                        var dialog = new ContentDialog
                        {
                            Title = "Tab Close",
                            Content = unloadMessage ?? "",
                            PrimaryButtonText = "Yes",
                            SecondaryButtonText = "No",
                            CornerRadius = new CornerRadius(4),
                            Width = 300,
                            Height = 100,
                            XamlRoot = mainWindow_VM.MainWindow_cs.Content.XamlRoot, // 🔥 IMPORTANT
                            Style = (Style)Microsoft.UI.Xaml.Application.Current.Resources["nmContentDialogStyle"],
                            DefaultButton = ContentDialogButton.Primary,
                        };
                        AutomationProperties.SetAutomationId(dialog, "auTapCloseYesOrNoPopUp");
                        var result = await dialog.ShowAsync();
                        // Yes closes the pending tab and then resets TabCloseRequested; No returns
                        // early, leaving TabCloseRequested set to the tab that stays open.
                        if (result == ContentDialogResult.Primary)
                        {
                            Isresponse_BeforeUnload = false;
                            TabCloseRequest(TabCloseRequested);
                        }
                        else
                        {
                            Isresponse_BeforeUnload = false;
                            return;
                        }
                    }
                    else
                    {
                        Isresponse_BeforeUnload = false;
                        TabCloseRequest(TabCloseRequested);
                    }
                    TabCloseRequested = new TabViewModel();
                }
            }
            catch (Exception ex)
            {
                Isresponse_BeforeUnload = false;
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(response_BeforeUnload Method: " + ex.Message);
            }
        }
        /// <summary>
        /// Replies to the sending page with a Response_readedFile message for the given key. A
        /// missing WebViewCache.txt posts one reply whose Value is "file not found"; a missing
        /// webViewTemdata folder throws, and the catch only logs it, with no reply.
        /// </summary>
        private async void ReadFromFileAsync(CoreWebView2 sender, string key)
        {
            try
            {
                var obj = new JsonObject();
                obj["operation"] = JsonValue.CreateStringValue("Response_readedFile");
                obj["key"] = JsonValue.CreateStringValue(key);
                obj["value"] = JsonValue.CreateStringValue("");
                var localFolder = ApplicationData.Current.LocalFolder;
                var cacheFileName = "WebViewCache.txt";
                var file = await (await localFolder.TryGetItemAsync("webViewTemdata") as StorageFolder).TryGetItemAsync(cacheFileName) as StorageFile;

                if (file == null)
                {
                    obj["Value"] = JsonValue.CreateStringValue("file not found");
                    sender.PostWebMessageAsJson(obj.ToString());
                    return;
                }
                var lines = await FileIO.ReadLinesAsync(file);
                // Every line whose key matches posts its own reply, so a key listed twice gives
                // two messages and no match gives none.
                foreach (var line in lines)
                {
                    // Splitting at the first colon only keeps colons inside values: the line
                    // "theme:dark:blue" gives key theme and value "dark:blue".
                    var parts = line.Split(':', 2);
                    if (parts.Length == 2 && parts[0] == key)
                    {
                        obj["Value"] = JsonValue.CreateStringValue(parts[1]);
                        sender.PostWebMessageAsJson(obj.ToString());
                    }
                }
                obj = null;
                cacheFileName = null;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in HomeViewModel.cs(ReadFromFileAsync Method: " + ex.Message);
            }
        }
        #endregion
    }
}
