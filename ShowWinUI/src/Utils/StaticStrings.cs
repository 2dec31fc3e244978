/*
 * Static helpers for URL and string handling: splitting a URL path into five segments, swapping a
 * URL's host or a domain's final extension, stripping enclosing quotes, reading a brush color,
 * converting byte counts, setting the launch window size and fetching a URL's body over HTTP.
 * Several of them catch failures, log them and hand back a fallback such as empty segments, the
 * unchanged input or null. It also holds header and body texts for new-version and up-to-date
 * messages.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShowWinUI.Model;
using Windows.Foundation;
using Evdeza.Logging;
using System.Collections.ObjectModel;
using System.Net.Http;

namespace ShowWinUI.Utils
{
    public static class StaticStrings
    {
        private static Evdeza.Logging.Logger.ILogger Logger = Evdeza.Logging.LogManager.GetLogger();

        /// <summary>
        /// Public static field with no initializer, so it stays null until some caller assigns it.
        /// </summary>
        public static ObservableCollection<TabViewModel> webviewlist;
        public static string headerIcon = "ms-appx:///Assets/Home.png";
        public static string NewVersionAvailableHeaderText = "New Version Available";
        public static string NewVersionAvailableBodyText = "Update to the latest version to enjoy all of Show's capabilities.";
        public static string NewVersionNotAvailableHeaderText = "You're all caught up!";
        public static string NewVersionNotAvailableBodyText = "We'll let you know when we have a new version available.";




        public static Tuple<string,string,string, string, string> MultiWindowUrlSeperation(string Url)
        {
            System.Diagnostics.Debug.WriteLine("WebView URL Change Initiated");
            try
            {
                // A relative or malformed URL throws here and falls to the catch, which returns
                // five empty strings.
                Uri uri = new Uri(Url);
                string scheme = uri.Scheme;
                string host = uri.Host;

                // Extract desired components
                string[] pathComponents = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                // Example: If the URL pattern is "scheme://host:port/components1/components2/components3/components4/components5"
                string component1 = "";
                string component2 = "";
                string component3 = "";
                string component4 = "";
                string component5 = "";

                int i = 0;
                foreach (string s in pathComponents)
                {
                    if (i == 0 && s.Length > 0)
                    {
                        component1 = s;
                    }
                    if (i == 1 && s.Length > 0)
                    {
                        component2 = s;
                    }
                    if (i == 2 && s.Length > 0)
                    {
                        component3 = s;
                    }
                    if (i == 3 && s.Length > 0)
                    {
                        component4 = s;
                    }
                    if (i == 4 && s.Length > 0)
                    {
                        component5 = s;
                    }
                    i++;
                }
                return Tuple.Create(component1,component2, component3, component4, component5);
            }
            catch(Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticStrings.cs(MultiWindowUrlSeperation Method: " + ex.Message);
                return Tuple.Create("","","","","");
            }

        }

        public static string GetColorCode(string key)
        {
            // The resource under key must be a SolidColorBrush for this cast to succeed; the
            // color's string form is hex with alpha first, like "#FF0078D4".
            SolidColorBrush? brush = (SolidColorBrush)Application.Current.Resources[key];
            string theme = Application.Current.RequestedTheme.ToString();
            return Convert.ToString(brush.Color);
        }
        
        public static double ConvertBytesToKilobytes(long bytes)
        {

            // Dividing by 1024.0 keeps the fraction so Floor drops it: 1536 bytes gives 1, 1023
            // gives 0, and -1 gives -1 because Floor rounds down.
            return Math.Floor(bytes / 1024.0);
            
        }
        public static string ExtractText(string input)
        {
            // Strips one pair of enclosing double quotes, so "\"abc\"" gives "abc". A lone quote
            // character starts and ends with a quote but fails the length check, so it comes back
            // unchanged. Input must not be null.
            if (input.StartsWith("\"") && input.EndsWith("\"") && input.Length >= 2)
            {
                return input.Substring(1, input.Length - 2);
            }
            return input;
        }
        public static void LaunchWindowSize()
        {
            try
            {
                // The preferred launch size becomes the full screen size, in raw pixels, of the
                // current view.
                var displayInfo = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
                double width = displayInfo.ScreenWidthInRawPixels;
                double height = displayInfo.ScreenHeightInRawPixels;
               
                Windows.Foundation.Size size = new Windows.Foundation.Size
                {
                    Height = height,
                    Width = width
                };
                Windows.UI.ViewManagement.ApplicationView.PreferredLaunchViewSize = size;
                
            }


            catch (Exception ex)
            {
                // Any failure is caught and dropped without logging; since the assignment is the
                // last step, the launch size then stays as it was.
                var errMessage = ex.Message;
            }

        }
        public static string ReplaceDomain(string originalUrl, string newDomain)
        {

            try
            {
                Uri uri = new Uri(originalUrl);
                // Only the host after the scheme is swapped; Uri lowercases it, so case is ignored.
                int hostStart = originalUrl.IndexOf(uri.Host, uri.Scheme.Length, StringComparison.OrdinalIgnoreCase);
                return originalUrl.Remove(hostStart, uri.Host.Length).Insert(hostStart, newDomain);
            }
            catch (UriFormatException ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticStrings.cs(ReplaceDomain Method: " + ex.Message);
                // Handle the case where the URL is not valid
                return originalUrl;
            }
        }

        public static void Trace(string methodeName)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticStrings.cs(Trace Method: " + ex.Message);
            }
        }

        public static string ReplaceExtension(string originalDomain, string newExtension)
        {
            try
            {
                var pattern = @"\.[a-zA-Z]+$"; // This pattern matches everything from the last dot to the end.
                // Only letters may follow the final dot, so "show.vendor.com" with ".cn" gives
                // "show.vendor.cn", while "host.co2" or a string with no dot comes back unchanged.
                // newExtension must carry its own leading dot.
                return Regex.Replace(originalDomain, pattern, newExtension);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticStrings.cs(ReplaceExtension Method: " + ex.Message);
                // Handle the case where the URL is not valid
                return originalDomain;
            }
        }
        public static async Task<string> MakeApiCallAsync(string apiUrl)
        {
            try
            {
                // A new HttpClient is created and disposed for each call. Non-success status
                // codes, network errors and invalid URLs all end in the catch.
                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(apiUrl);
                    response.EnsureSuccessStatusCode(); // Throw an exception if the API call was unsuccessful

                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticStrings.cs(MakeApiCallAsync Method: " + ex.Message);
                // A failed call gives null, never a body
                return null;
            }

        }

    }
}
