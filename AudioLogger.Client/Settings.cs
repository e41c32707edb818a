using System;
using System.IO;
using System.Xml.Serialization;

namespace AudioLogger.Client
{
    /// <summary>
    /// The client's own settings: the server to connect to and the folder rebuilt programs are
    /// written to. Kept in a file beside the program.
    /// </summary>
    [Serializable]
    public class Settings
    {
        private static Settings current;

        private static string FileName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioLogger.Client.Settings.xml"); }
        }

        public string ServerName { get; set; }

        public string WorkingFolder { get; set; }

        public Settings()
        {
            ServerName = "localhost";
            WorkingFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "AudioLogger");
        }

        public static Settings Current
        {
            get { return current; }
        }

        /// <summary>
        /// Loads the settings file into Current; false when there is none or it can't be read.
        /// </summary>
        public static bool ReadSettingsFromFile()
        {
            if (!File.Exists(FileName))
                return false;
            try
            {
                using (FileStream stream = File.OpenRead(FileName))
                    current = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public static void SetSettings(Settings settings, bool persist)
        {
            current = settings;
            if (!persist)
                return;
            using (FileStream stream = File.Create(FileName))
                new XmlSerializer(typeof(Settings)).Serialize(stream, settings);
        }
    }
}
