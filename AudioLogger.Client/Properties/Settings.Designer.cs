namespace AudioLogger.Client.Properties
{
    /// <summary>
    /// The client's application settings (AudioLogger.Client.exe.config): the server's remoting
    /// port, the server's RemotingPort.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8085")]
        public int RemotingPort
        {
            get { return ((int)(this["RemotingPort"])); }
        }
    }
}
