namespace AudioLogger.Server.Properties
{
    /// <summary>
    /// The server's settings: AudioLogger.Server.exe.config (App.config) holds them; the values
    /// below are used where it doesn't.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string DataSource
        {
            get { return ((string)(this["DataSource"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AudioLogger")]
        public string InitialCatalog
        {
            get { return ((string)(this["InitialCatalog"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("audiologger")]
        public string UserName
        {
            get { return ((string)(this["UserName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("audiologger")]
        public string Password
        {
            get { return ((string)(this["Password"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8085")]
        public int RemotingPort
        {
            get { return ((int)(this["RemotingPort"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableLimitedUser
        {
            get { return ((bool)(this["EnableLimitedUser"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public long BackupMinimumSpaceMB
        {
            get { return ((long)(this["BackupMinimumSpaceMB"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int BackupHourKeepDistance
        {
            get { return ((int)(this["BackupHourKeepDistance"])); }
        }

        /// <summary>The folder (under the server's own when relative) of the recorders' &lt;machine&gt;.rinf.xml files.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RecorderInfo")]
        public string RecorderInfoFolder
        {
            get { return ((string)(this["RecorderInfoFolder"])); }
        }

        /// <summary>The port of the HTTP audio host (the client asks port 4000).</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4000")]
        public int HttpPort
        {
            get { return ((int)(this["HttpPort"])); }
        }

        /// <summary>Seconds behind now that live playback runs.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int LiveOffset
        {
            get { return ((int)(this["LiveOffset"])); }
        }

        /// <summary>Milliseconds a timeline of recorded files is reused.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60000")]
        public int TimelineCacheExpirationDuration
        {
            get { return ((int)(this["TimelineCacheExpirationDuration"])); }
        }
    }
}
