using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Windows.Storage;
using Evdeza.Logging;

namespace ShowWinUI.Util
{
    /// <summary>
    /// The program's settings in ApplicationData.Current.LocalSettings, and the list of recently
    /// closed tabs kept there.
    /// </summary>
    public static class ShowCommonUtil
    {
        private static Evdeza.Logging.Logger.ILogger Logger = Evdeza.Logging.LogManager.GetLogger();

        // The recently closed tabs are kept oldest first, as one JSON array of addresses.
        private const string RecentlyClosedTabsKey = "RecentlyClosedTabs";

        /// <summary>
        /// A non-empty containerName uses that settings container; an empty one the root.
        /// </summary>
        private static ApplicationDataContainer GetContainer(string containerName)
        {
            ApplicationDataContainer localSettings = ApplicationData.Current.LocalSettings;
            return string.IsNullOrEmpty(containerName) ? localSettings : localSettings.CreateContainer(containerName, ApplicationDataCreateDisposition.Always);
        }

        public static object GetValueFromLocalSettings(string key, object defaultValue = null, string containerName = "")
        {
            try
            {
                if (GetContainer(containerName).Values.TryGetValue(key, out object value))
                    return value;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in ShowCommonUtil.cs(GetValueFromLocalSettings Method: " + ex.Message);
            }
            return defaultValue;
        }

        public static void SetValueToLocalSettings(string key, object value, string containerName = "")
        {
            try
            {
                GetContainer(containerName).Values[key] = value;
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in ShowCommonUtil.cs(SetValueToLocalSettings Method: " + ex.Message);
            }
        }

        public static void RemoveKeyFromLocalSettings(string key)
        {
            try
            {
                ApplicationData.Current.LocalSettings.Values.Remove(key);
            }
            catch (Exception ex)
            {
                Logger.Error(LogManager.GetCallerInfo(), "Error in ShowCommonUtil.cs(RemoveKeyFromLocalSettings Method: " + ex.Message);
            }
        }

        /// <summary>
        /// The addresses of the closed tabs, oldest first; an empty list when none are kept.
        /// </summary>
        public static List<string> GetRecentlyClosedTabs()
        {
            string stored = Convert.ToString(GetValueFromLocalSettings(RecentlyClosedTabsKey));
            return string.IsNullOrEmpty(stored) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(stored);
        }

        public static void TabClosed(string url)
        {
            List<string> closedTabs = GetRecentlyClosedTabs();
            closedTabs.Add(url);
            SetValueToLocalSettings(RecentlyClosedTabsKey, JsonConvert.SerializeObject(closedTabs));
        }

        public static void ClearRecentlyClosedTabs()
        {
            RemoveKeyFromLocalSettings(RecentlyClosedTabsKey);
        }
    }
}
