using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using AudioLogger.Common;

namespace AudioLogger.Server
{
    /// <summary>
    /// Where a radio is recorded, as the recorders tell in their &lt;machine&gt;.rinf.xml files
    /// (RecorderInfo[@Username,@Password]/Recorders/Recorder[@Priority]/{ID, IsStereo,
    /// DestinationDirectory}) in the folder of the setting RecorderInfoFolder.
    /// </summary>
    public class Recorder
    {
        private Recorder(Radio radio, DirectoryPath[] destinationDirectories)
        {
            Radio = radio;
            DestinationDirectories = destinationDirectories;
        }

        public Radio Radio { get; private set; }

        /// <summary>
        /// The folders the radio's recorders write to, by their priority.
        /// </summary>
        public DirectoryPath[] DestinationDirectories { get; private set; }

        /// <summary>
        /// The folders the radio's recordings are found in: where they are recorded, then the
        /// backup folders of the recording computers.
        /// </summary>
        public DirectoryPath[] DestinationDirectoriesAndBackups
        {
            get { return DestinationDirectories.Concat(DestinationDirectories.Select(d => new BackupService().GetBackupFolder(Radio.ID, d.GetComputerName())).Where(b => b != null)).Distinct().ToArray(); }
        }

        /// <summary>
        /// The recorder of the radio, or null when no recorder's file names the radio. The files are
        /// read at every call, so what reload asks for is always done.
        /// </summary>
        public static Recorder GetRecorder(Radio radio, bool reload)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Properties.Settings.Default.RecorderInfoFolder);
            if (!Directory.Exists(folder))
                return null;

            var found = new List<KeyValuePair<int, DirectoryPath>>();
            foreach (string file in Directory.GetFiles(folder, "*.rinf.xml"))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                XmlElement root = doc.DocumentElement;
                foreach (XmlElement recorder in root.SelectNodes("Recorders/Recorder"))
                {
                    if (recorder["ID"] == null || recorder["ID"].InnerText != radio.ID.ToString())
                        continue;
                    DirectoryPath path = new DirectoryPath();
                    path.Directory = recorder["DestinationDirectory"].InnerText;
                    path.UserName = root.GetAttribute("Username");
                    path.Password = DecPass(root.GetAttribute("Password"));
                    int priority;
                    int.TryParse(recorder.GetAttribute("Priority"), out priority);
                    found.Add(new KeyValuePair<int, DirectoryPath>(priority, path));
                }
            }
            if (found.Count == 0)
                return null;
            return new Recorder(radio, found.OrderBy(p => p.Key).Select(p => p.Value).ToArray());
        }

        /// <summary>
        /// Undoes the recorder's encryption of the share password.
        /// </summary>
        private static string DecPass(string pass)
        {
            if (string.IsNullOrEmpty(pass))
                return string.Empty;

            AesManaged crypto = new AesManaged();
            crypto.Key = Encoding.ASCII.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000");
            crypto.IV = Encoding.ASCII.GetBytes("REPLACE_IV_16_CH");

            using (CryptoStream cryptoStream = new CryptoStream(new MemoryStream(Convert.FromBase64String(pass)), crypto.CreateDecryptor(), CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(cryptoStream))
                return reader.ReadToEnd();
        }
    }
}
