namespace telviRo.Framework.Services.Interfaces
{
    /// <summary>
    /// Provides methods to manage application configuration settings.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Gets a configuration setting.
        /// </summary>
        /// <param name="name">Setting name.</param>
        /// <returns>The setting value if found. Otherwise, null.</returns>
        string GetSetting(string name);

        /// <summary>
        /// Updates the given configuration setting. If the setting name is not found, a new setting is created using the given values.
        /// </summary>
        /// <param name="name">Name of the configuration setting</param>
        /// <param name="value">Value to be associcated with the setting.</param>
        void UpdateSetting(string name, string value);

        /// <summary>
        /// Saves all custom application configuration settings in external file.
        /// </summary>
        void SaveSettings();
    }
}
