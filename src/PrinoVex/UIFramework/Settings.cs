using System.Configuration;

namespace PrinoVex.UIFramework
{
    public static class Settings
    {
        /// <summary>
        /// Returns the app setting of that key from App.config, or null where there is none.
        /// </summary>
        public static string GetSettingValue(string p_strKey)
        {
            return ConfigurationManager.AppSettings[p_strKey];
        }
    }
}
