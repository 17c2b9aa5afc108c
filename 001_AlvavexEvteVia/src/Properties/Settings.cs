namespace Alvavex.EvteVia.Properties {
    
    // This class allows you to handle specific events on the settings class.
    internal sealed partial class Settings {
        
        public Settings() {
            // RecentlyOpenedFileList is changed in place (Insert/RemoveAt). Mono saves only settings
            // that were assigned, so the list is assigned again before each save.
            this.SettingsSaving += (sender, e) => this["RecentlyOpenedFileList"] = this.RecentlyOpenedFileList;
        }
    }
}
