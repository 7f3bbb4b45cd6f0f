using System.Configuration;
using System.Linq;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Framework.Services
{
    /// <summary>
    /// Manages settings maintained in the applcation config file
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// One Configuration for the exe's config file, shared by all instances. Changes stay in
        /// memory until SaveSettings writes them.
        /// </summary>
        static Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        /// <summary>
        /// Gets the configuration with which the application config file will be read
        /// </summary>
        /// <returns>Configuration containing information read from the application config file</returns>
        private static Configuration GetAppConfig()
        {
            if (config == null)
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            return config;
        }
        /// <summary>
        /// Gets the setting value for the key provided
        /// </summary>
        /// <param name="name">A string value which depicts the key</param>
        /// <returns>The value associated with the key</returns>
        public string GetSetting(string name)
        {
            var config = GetAppConfig();
            // A missing key returns string.Empty, so an absent key reads the same as an empty
            // value.
            if (config.AppSettings.Settings.AllKeys.Contains(name))
                return config.AppSettings.Settings[name].Value;
            else
                return string.Empty;
        }
        /// <summary>
        /// Updates the setting value for the key provided
        /// </summary>
        /// <param name="name">A string value which depicts the key</param>
        /// <param name="value">A string value containing the value to be updated</param>
        public void UpdateSetting(string name, string value)
        {
            var config = GetAppConfig();
            // Adds the key if it is absent. Nothing is written to disk until SaveSettings.
            if (config.AppSettings.Settings.AllKeys.Contains(name))
                config.AppSettings.Settings[name].Value = value;
            else
                config.AppSettings.Settings.Add(new KeyValueConfigurationElement(name, value));
        }
        /// <summary>
        /// Saves a setting into the application's configuration file
        /// </summary>
        public void SaveSettings()
        {
            // forceSaveAll writes even if nothing was modified. RefreshSection makes later
            // ConfigurationManager.AppSettings reads see the saved values, not cached ones.
            GetAppConfig().Save(ConfigurationSaveMode.Minimal, true);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
