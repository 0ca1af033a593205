namespace Test2_MatrixTransforms.Properties {
    /// <summary>
    /// This class allows you to handle specific events on the settings class:
    ///  The SettingChanging event is raised before a setting's value is changed.
    ///  The PropertyChanged event is raised after a setting's value is changed.
    ///  The SettingsLoaded event is raised after the setting values are loaded.
    ///  The SettingsSaving event is raised before the setting values are saved.
    /// </summary>
    sealed partial class Settings
    {
        /// <summary>
        /// A single synchronized instance, so settings access is thread-safe across the
        /// application.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.
            ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
    }
}
