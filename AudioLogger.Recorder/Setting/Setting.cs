/*
 * Keeps the recorder's configuration as one lazily loaded instance, stored in a DES-encrypted file
 * next to the executable, and keeps Windows file shares of recorders' destination folders in step
 * with it. The first read of Current loads that file, or creates and saves defaults, and then
 * creates or removes shares to match EnableShareMechanism. UpdateSetting removes shares the new
 * settings no longer need, swaps in the new instance, saves it, rewrites a per-machine XML file
 * listing assigned recorders and their destination paths, and raises SettingsUpdated. Shares are
 * named from the radio ID and handled through WMI's Win32_Share class, which is skipped under
 * Mono.
 */
namespace AudioLogger.Recorder.Setting
{
    using ComponentFactory.Krypton.Toolkit;
    using DaldaRa;
    using Galrovel.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Runtime.Remoting;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using AudioLogger.Common;
    using AudioLogger.Recorder.Properties;

    [Serializable]
    public class Setting : BaseEntity<Setting>
    {
        /// <summary>
        /// Null means no recorders are configured; share reconciliation and the recorder info file
        /// then do nothing.
        /// </summary>
        private List<RecorderSetting> recorders;
        private Channel monitorChannel;
        private Radio[] radioList;
        private int warningLevelMB;
        private int autoCleanLevelMB;
        private CalendarMode calendar;
        private NetworkReferenceType networkReferenceType;
        private string customNetworkReference;
        private bool enableShareMechanism;
        private bool enableAutoCleanup;

        /// <summary>
        /// The shared instance, null until Current is first read and afterwards replaced only by
        /// UpdateSetting.
        /// </summary>
        private static Setting current;
        /// <summary>
        /// One provider serves both ReadSetting and Save, so a file written by Save decrypts with
        /// the same key and IV when read back.
        /// </summary>
        private static DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        /// <summary>
        /// Built from the machine name, so each machine writes its own info file; for a machine
        /// named REC01 the file is REC01.rinf.xml.
        /// </summary>
        private static readonly string recorderInfoFileName = Environment.MachineName + ".rinf.xml";
        private static ManagementClass wmiShare;

        /// <summary>
        /// Key and IV are fixed 8-byte values; any change leaves setting files written before it
        /// undecryptable.
        /// </summary>
        static Setting()
        {
            cryptoProvider.Key = BitConverter.GetBytes((long)196241958230952676);
            cryptoProvider.IV = BitConverter.GetBytes((long)184467440737095516);
        }

        private Setting()
        {
        }

        public bool EnableAutoCleanup
        {
            get { return enableAutoCleanup; }
            set { enableAutoCleanup = value; }
        }

        public bool EnableShareMechanism
        {
            get { return enableShareMechanism; }
            set { enableShareMechanism = value; }
        }

        public List<RecorderSetting> Recorders
        {
            get { return recorders; }
            set { recorders = value; }
        }

        public Radio[] RadioList
        {
            get { return radioList; }
            set { radioList = value; }
        }

        public Channel MonitorChannel
        {
            get { return monitorChannel; }
            set { monitorChannel = value; }
        }

        public int AutoCleanLevelMB
        {
            get { return autoCleanLevelMB; }
            set { autoCleanLevelMB = value; }
        }

        public int WarningLevelMB
        {
            get { return warningLevelMB; }
            set { warningLevelMB = value; }
        }

        public CalendarMode Calendar
        {
            get { return calendar; }
            set { calendar = value; }
        }

        public string CustomNetworkReference
        {
            get { return customNetworkReference; }
            set { customNetworkReference = value; }
        }

        public NetworkReferenceType NetworkReferenceType
        {
            get { return networkReferenceType; }
            set { networkReferenceType = value; }
        }

        public string SharingUserName
        {
            get;
            set;
        }

        /// <summary>
        /// Kept in plain form inside the encrypted setting file and written to the recorder info
        /// file only through EncPass.
        /// </summary>
        public string SharingPassword
        {
            get;
            set;
        }

        private static Setting CreateDefaultSettings()
        {
            Setting setting = new Setting().BindableEntity;
            setting.MonitorChannel = DirectSoundPlayer.GetOutputChannels(true)[0];
            // With no recorders, the first share check and info-file write return at once.
            setting.Recorders = null;
            setting.WarningLevelMB = 800;
            setting.AutoCleanLevelMB = 200;

            return setting;
        }

        /// <summary>
        /// Decrypts and deserializes in one pass; disposing the CryptoStream also closes the file
        /// stream it wraps.
        /// </summary>
        private static Setting ReadSetting(string settingFilePath)
        {
            using (CryptoStream cryptoStream = new CryptoStream(File.OpenRead(settingFilePath), cryptoProvider.CreateDecryptor(), CryptoStreamMode.Read))
            {
                return Deserialize(cryptoStream);
            }
        }

        /// <summary>
        /// File.Create truncates any existing file. Reading Current here does not re-enter loading
        /// during the first load, because the getter assigns current before it calls Save.
        /// </summary>
        public static void Save()
        {
            using (CryptoStream cryptoStream = new CryptoStream(File.Create(SettingFilePath), cryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
            {
                Serialize(cryptoStream, Current);
            }
        }

        /// <summary>
        /// Loads once: an existing file is decrypted and deserialized, otherwise defaults are
        /// created and written so the next start finds a file.
        /// </summary>
        public static Setting Current
        {
            get
            {
                if (current == null)
                {
                    if (File.Exists(SettingFilePath))
                        current = ReadSetting(SettingFilePath);
                    else
                    {
                        current = CreateDefaultSettings();
                        Save();
                    }

                    // Runs after current is assigned, so the Current reads inside it return this
                    // instance instead of loading again.
                    CheckRecorderShareIntegrity();
                }

                return current;
            }
        }

        /// <summary>
        /// Makes the machine's shares match EnableShareMechanism: when on, each recorder with an
        /// assigned radio gets its share if missing; when off, those shares are removed by name.
        /// </summary>
        private static void CheckRecorderShareIntegrity()
        {
            if (Current.Recorders == null || Current.Recorders.Count == 0)
            {
                return;
            }

            if (Current.EnableShareMechanism)
            {
                foreach (var recorder in Current.Recorders)
                {
                    if (recorder.IsAssignedRadio)
                    {
                        // IsDirectoryShared needs both name and path to match, so a share named
                        // for this radio but pointing at another folder counts as missing and
                        // Create is attempted again.
                        if (!IsDirectoryShared(recorder))
                        {
                            SharePath(recorder, GetShareNameForRecorder(recorder));
                        }
                    }
                }
            }
            else
            {
                foreach (var recorder in Current.Recorders)
                {
                    if (recorder.IsAssignedRadio)
                    {
                        UnsharePath(GetShareNameForRecorder(recorder));
                    }
                }
            }
        }

        public static string SettingFilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.SettingFilePath); }
        }

        /// <summary>
        /// Raised at the end of UpdateSetting with typeof(Setting) as sender, after the setting
        /// file and info file are written.
        /// </summary>
        public static event EventHandler SettingsUpdated;

        /// <summary>
        /// Shares are removed here only when sharing stays on or is switched off; shares the new
        /// settings need are created afterwards, when CreateRecorderInfoFile builds each path
        /// through GetSharedPath.
        /// </summary>
        public static void UpdateSetting(Setting setting)
        {
            if (current != null)
            {
                if (current.EnableShareMechanism && !setting.EnableShareMechanism)
                {
                    foreach (var oldRecorder in Current.Recorders)
                    {
                        if (oldRecorder.IsAssignedRadio)
                        {
                            UnsharePath(GetShareNameForRecorder(oldRecorder));
                        }
                    }
                }
                else if (current.EnableShareMechanism && setting.EnableShareMechanism)
                {
                    //check new sharing
                    var performAction = true;
                    // An old share survives only if some new recorder maps to the same share name,
                    // that is the same RadioID, and the same destination folder. Example: old
                    // radio 3 at D:\rec and new radio 3 at E:\rec drops ALRecord(3), and
                    // CreateRecorderInfoFile then shares E:\rec under that name again.
                    foreach (var oldRecorder in Current.Recorders)
                    {
                        if (oldRecorder.IsAssignedRadio)
                        {
                            performAction = true;
                            var expectedShareName = GetShareNameForRecorder(oldRecorder);
                            foreach (var r in setting.Recorders)
                            {
                                if (GetShareNameForRecorder(r) == expectedShareName && r.DestinationDirectory == oldRecorder.DestinationDirectory)
                                {
                                    performAction = false;
                                    break;
                                }
                            }

                            if (performAction)
                            {
                                UnsharePath(expectedShareName);
                            }
                        }
                    }
                }
            }

            // The new instance must be in place first: Save writes Current and the info file reads
            // current.
            current = setting;
            Save();

            CreateRecorderInfoFile();

            if (SettingsUpdated != null)
                SettingsUpdated(typeof(Setting), EventArgs.Empty);
        }

        public static void CreateRecorderInfoFile()
        {
            // Removing the old file first means that with no recorders, or none with a RadioID of
            // 0 or more, no info file is left behind.
            DeleteRecorderInfoFile();

            if (current.Recorders == null)
            {
                return;
            }

            bool found = false;
            foreach (var r in current.Recorders)
            {
                if (r.RadioID >= 0)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                DeleteRecorderInfoFile();
                return;
            }

            XmlDocument doc = new XmlDocument();
            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(dec);
            // One Priority attribute of "0" is built here and a clone is attached to each Recorder
            // element.
            XmlAttribute priority = doc.CreateAttribute("Priority");
            priority.Value = "0";
            XmlNode root = doc.CreateElement("RecorderInfo");
            // Declares the xsi prefix so the root names RecorderInfo.xsd as its schema.
            XmlAttribute attr = doc.CreateAttribute("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            attr.Value = "RecorderInfo.xsd";
            root.Attributes.Append(attr);
            doc.AppendChild(root);

            XmlNode recorders = doc.CreateElement("Recorders");

            // Credentials go on the root element: the user name as stored and the password
            // encrypted by EncPass, or empty when none is set.
            attr = doc.CreateAttribute("Username");
            attr.Value = current.SharingUserName;
            root.Attributes.Append(attr);
            attr = doc.CreateAttribute("Password");
            attr.Value = EncPass(current.SharingPassword);
            root.Attributes.Append(attr);

            root.AppendChild(recorders);
            XmlNode recorder, item;

            foreach (var r in current.Recorders)
            {
                // Only recorders with an assigned radio get a Recorder element.
                if (r.IsAssignedRadio)
                {
                    recorder = doc.CreateElement("Recorder");
                    // A copy each: an attribute appended to a second element leaves the first.
                    recorder.Attributes.Append((XmlAttribute)priority.Clone());

                    recorders.AppendChild(recorder);

                    item = doc.CreateElement("ID");
                    item.InnerText = r.RadioID.ToString();
                    recorder.AppendChild(item);

                    item = doc.CreateElement("IsStereo");
                    // bool.ToString gives "True" or "False"; lower-casing yields "true" or
                    // "false".
                    item.InnerText = r.Stereo.ToString().ToLower();
                    recorder.AppendChild(item);

                    item = doc.CreateElement("DestinationDirectory");
                    // With sharing on, GetSharedPath may create the folder and its share as side
                    // effects, and it falls back to the local path if sharing fails.
                    item.InnerText = Current.EnableShareMechanism ? GetSharedPath(r) : r.DestinationDirectory;
                    recorder.AppendChild(item);
                }
            }

            // Written to the application base directory, replacing any file of the same name.
            doc.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, recorderInfoFileName));
        }

        /// <summary>
        /// Encrypts with AES and returns Base64; null or empty input gives an empty string rather
        /// than ciphertext.
        /// </summary>
        private static string EncPass(string pass)
        {
            if (string.IsNullOrEmpty(pass))
                return string.Empty;

            // AES accepts only 16, 24 or 32-byte keys and a 16-byte IV, so these ASCII strings
            // must keep those lengths or the setters throw.
            AesManaged crypto = new AesManaged();
            crypto.Key = Encoding.ASCII.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000");
            crypto.IV = Encoding.ASCII.GetBytes("REPLACE_IV_16_CH");

            MemoryStream cipherStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(cipherStream, crypto.CreateEncryptor(), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(pass);
            writer.Flush();
            // FlushFinalBlock pads and writes the last block; without it ToArray would miss the
            // final bytes.
            cryptoStream.FlushFinalBlock();

            cipherStream.Position = 0;

            return Convert.ToBase64String(cipherStream.ToArray());
        }

        private static ManagementClass WMIShare
        {
            get
            {
                if (wmiShare == null)
                {
                    wmiShare = new ManagementClass("Win32_Share");
                }

                return wmiShare;
            }
        }

        /// <summary>
        /// Returns the UNC path for the recorder's folder, creating the folder and share when
        /// needed; on Mono, or when Create fails, IsDirectoryShared or SharePath yields false and
        /// the local folder path is returned instead.
        /// </summary>
        private static string GetSharedPath(RecorderSetting recorder)
        {
            if (!Directory.Exists(recorder.DestinationDirectory))
            {
                Directory.CreateDirectory(recorder.DestinationDirectory);
            }

            var shareName = GetShareNameForRecorder(recorder);
            if (!IsDirectoryShared(recorder))
            {
                if (!SharePath(recorder, shareName)) return recorder.DestinationDirectory;
            }

            string networkAddress;

            if (Current.NetworkReferenceType == NetworkReferenceType.Custom)
            {
                networkAddress = Current.CustomNetworkReference;
            }
            else
            {
                networkAddress = Environment.MachineName;
            }

            // Example: radio 5 on machine REC01 with the default reference type gives
            // \\REC01\ALRecord(5).
            return string.Format(@"\\{0}\{1}", networkAddress, shareName);
        }

        private static bool SharePath(RecorderSetting recorder, string shareName)
        {
            // WMI (Win32_Share) is Windows-only: elsewhere nothing is shared and the folder's own path is used.
            if (Type.GetType("Mono.Runtime") != null) return false;
            // Create takes the share name, the local path and a type; the description includes the
            // radio ID.
            var inClass = WMIShare.GetMethodParameters("Create");

            inClass["Description"] = "Audio Logger Recorder (" + recorder.RadioID + ")";
            inClass["Name"] = shareName;
            inClass["Path"] = recorder.DestinationDirectory;
            // Type 0 is a disk drive share in Win32_Share.
            inClass["Type"] = 0;

            ManagementBaseObject outParams = WMIShare.InvokeMethod("Create", inClass, null);

            // A non-zero ReturnValue is a WMI error code; it is shown to the user and the method
            // reports failure.
            uint ret = (uint)outParams.Properties["ReturnValue"].Value;
            if (ret != 0)
            {
                KryptonMessageBox.Show("Unable to share destination folder:\r\n" + recorder.DestinationDirectory + "\r\nError Code:" + ret, "Share", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes the first disk share with this exact name, whatever folder it points at; returns
        /// false when none exists, on Mono, or when delete returns non-zero.
        /// </summary>
        private static bool UnsharePath(string shareName)
        {
            // WMI (Win32_Share) is Windows-only: elsewhere nothing is shared and the folder's own path is used.
            if (Type.GetType("Mono.Runtime") != null) return false;
            var instances = WMIShare.GetInstances();

            foreach (ManagementObject instance in instances)
            {
                if (instance["Name"].ToString() == shareName && Convert.ToInt32(instance["Type"]) == 0)
                {
                    var ret = Convert.ToInt32(instance.InvokeMethod("delete", null));

                    return ret == 0;
                }
            }

            return false;
        }

        private static string GetShareNameForRecorder(RecorderSetting recorder)
        {
            // Depends only on RadioID, so radio 7 gives ALRecord(7) and two recorders with the
            // same radio ID share one name.
            return "ALRecord(" + recorder.RadioID + ")";
        }

        private static bool IsDirectoryShared(RecorderSetting recorder)
        {
            // WMI (Win32_Share) is Windows-only: elsewhere nothing is shared and the folder's own path is used.
            if (Type.GetType("Mono.Runtime") != null) return false;
            var expectedShareName = GetShareNameForRecorder(recorder);

            var instances = WMIShare.GetInstances();

            foreach (ManagementObject instance in instances)
            {
                // Plain string equality, so a path differing only in letter case or a trailing
                // backslash counts as not shared.
                if (instance["Name"].ToString() == expectedShareName && instance["Path"].ToString() == recorder.DestinationDirectory && Convert.ToInt32(instance["Type"]) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        public static void DeleteRecorderInfoFile()
        {
            var infoFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, recorderInfoFileName);
            if (File.Exists(infoFilePath))
                File.Delete(infoFilePath);
        }
    }
}
