using System.Configuration;

namespace AudioLogger.Recorder.Properties
{
    /// <summary>
    /// Application settings from AudioLogger.Recorder.exe.config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The settings file, relative to the program's folder.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Setting.dat")]
        public string SettingFilePath
        {
            get { return (string)this["SettingFilePath"]; }
        }
    }
}
