namespace Alvavex.EvteVia.Properties {
    
    // This class allows you to handle specific events on the settings class.
    internal sealed partial class Settings {
        
        public Settings() {
            // RecentlyOpenedFileList is changed in place (Insert/RemoveAt). Mono saves only settings
            // that were assigned, so the list is assigned again before each save.
            this.SettingsSaving += (sender, e) => this["RecentlyOpenedFileList"] = this.RecentlyOpenedFileList;
            // Mono writes a setting that still holds its default value as an empty string, which
            // reads back as Color.Empty, 0 or an error: such values are assigned too, so they are stored.
            this.SettingsSaving += (sender, e) => {
                foreach (global::System.Configuration.SettingsPropertyValue value in this.PropertyValues)
                    if (value.UsingDefaultValue)
                        value.PropertyValue = value.PropertyValue;
            };
        }
    }
}
