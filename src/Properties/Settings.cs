using System.Configuration;

namespace SkySonde_Server.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono's settings provider saves a setting that still holds its default value as empty, so
        /// the next start would read no antenna: each value is set before the settings are saved.
        /// </summary>
        public Settings()
        {
            SettingsSaving += (sender, e) =>
            {
                foreach (SettingsProperty property in Properties)
                {
                    this[property.Name] = this[property.Name];
                }
            };
        }
    }
}
