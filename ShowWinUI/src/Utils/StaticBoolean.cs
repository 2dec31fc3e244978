/*
 * Static helpers that check whether a string parses as JSON and derive a domain suffix from a
 * URL's host, storing it under the local setting key "Domain". Each catches only the exception its
 * parser raises for bad text, logs it and returns a fallback instead of throwing.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShowWinUI.Util;
using Windows.Foundation.Metadata;
using Windows.Storage;
using Evdeza.Logging;
namespace ShowWinUI.Utils
{
    public static class StaticBoolean
    {
        private static Evdeza.Logging.Logger.ILogger Logger = Evdeza.Logging.LogManager.GetLogger();

        public static bool LogOut = false;
        public static bool IsValidJson(string jsonString)
        {
            try
            {
                // Parsing is the whole test: the token is discarded, and any JSON value, including
                // a bare number or a quoted string, counts as valid.
                JToken temp = JToken.Parse(jsonString);
                return true;
            }
            catch (JsonReaderException ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticBoolean.cs(IsValidJson Method: " + ex.Message);
                return false;
            }
        }

        public static string DomainChangeIndentifier(string redirectedUrl, bool LoginEvent)
        {
            try
            {
                // Parse the redirected URL
                Uri uri = new Uri(redirectedUrl);
                string host = uri.Host;
                string domain = uri.IdnHost;
                

                string[] stepOneDomain = uri.Host.Split('.');
                // Only the last label of the host is kept, e.g. "a.b.example" gives "example",
                // which becomes ".example".
                string domainAfterSplit = stepOneDomain[stepOneDomain.Length - 1];
                if (!domainAfterSplit.StartsWith("."))
                {
                    domainAfterSplit = $".{domainAfterSplit}";

                    // Hosts ending in cn or au store the two-level suffix ".com.cn" or ".com.au",
                    // whatever label comes before it.
                    if(domainAfterSplit == ".cn" || domainAfterSplit == ".au")
                    {
                        domainAfterSplit = ".com" + domainAfterSplit;
                    }
                }

                ShowCommonUtil.SetValueToLocalSettings("Domain", domainAfterSplit);
                return "Domain and Host Stored Successfully";
            }
            catch(UriFormatException ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), $"Error in StaticBoolean.cs(DomainChangeIndentifier Method: " + ex.Message);
                return "Error in Domain";
            }
            

        }

    }
}
