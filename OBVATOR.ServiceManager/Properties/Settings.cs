namespace OBVATOR_Service_Manager.Properties
{
    /// <summary>
    /// The user's settings of the monitor, kept between starts in the user's settings file.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings _defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _defaultInstance; }
        }

        /// <summary>
        /// The monitor window's "X|Y|Width|Height|WindowState"; empty until the window is first closed.
        /// </summary>
        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string WindowGeometry
        {
            get { return (string)this["WindowGeometry"]; }
            set { this["WindowGeometry"] = value; }
        }
    }
}
