namespace Alvavex.EvteVia.Properties {
    
    // This class allows you to handle specific events on the settings class.
    internal sealed partial class Settings {
        
        public Settings() {
            // Mono saves only settings that were assigned (RecentlyOpenedFileList is changed in place,
            // by Insert/RemoveAt) and writes one that still holds its default value as an empty string,
            // which reads back as Color.Empty, 0 or an error: every value is assigned before each save.
            this.SettingsSaving += (sender, e) => {
                foreach (global::System.Configuration.SettingsPropertyValue value in this.PropertyValues)
                    value.PropertyValue = value.PropertyValue;
            };
        }
    }
}
