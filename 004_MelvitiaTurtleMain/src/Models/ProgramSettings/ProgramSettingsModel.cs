/*
 * Holds the program's user settings as one serializable object with change notification and
 * validation, and wraps it with the data needed to store it in a file. ProgramSettingsModel fills
 * its defaults in the constructor, where it also reads the locale from the registry. Clone gives a
 * copy whose three nested models are not shared with the source, and CopyFrom writes an edited
 * copy back into a live instance. Validate asks GetValidationError about each listed property; the
 * data-folder error depends on a flag that SetCannotCreateFolderPath sets and any new DataFolder
 * clears. ProgramSettingsToFile derives an AES key from its Version and Ticks to encrypt and
 * decrypt the database password, and WindowSettings holds a window's size, position and state.
 */
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels;
using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings
{
    [Serializable()]
    public class ProgramSettingsModel : SerializedValidationModelBase
    {
        public byte ShortcutViewSeconds
        {
            get { return shortcutViewSeconds; }
            // Being a byte, the value ranges from 0 to 255, and GetValidationError reports 0 as an
            // error.
            set { shortcutViewSeconds = value; OnPropertyChanged("ShortcutViewSeconds"); }
        }
        public LogTypeUserEnum LogType
        {
            get { return logType; }
            set { logType = value; OnPropertyChanged("LogType"); }
        }
       
        /// <summary>
        /// Left out of XML output, so the value is not read back from a file; each new instance
        /// takes it from the constructor's registry lookup, and an assigned value lasts only for
        /// that instance.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string LocalizationName
        {
            get { return localizationName; }
            set { localizationName = value; OnPropertyChanged("LocalizationName"); }
        }
        public bool CanAutoCheckNewVersion
        {
            get { return canAutoCheckNewVersion; }
            set { canAutoCheckNewVersion = value; OnPropertyChanged("CanAutoCheckNewVersion"); }
        }
        public string DataFolder
        {
            get { return dataFolder; }
            set 
            { 
                dataFolder = value; 
                // A new path resets the failure flag, so an error about a folder that could not be
                // created does not carry over to the next value.
                CannotCreateFolderPath = false;
                OnPropertyChanged("DataFolder"); 
            }
        }
        public SubFolderNamedByEnum SubFolderNamedBy
        {
            get { return subfolderNamedBy; }
            set { subfolderNamedBy = value; OnPropertyChanged("SubFolderNamedBy"); }
        }
        public bool ShowSaveFileDialog
        {
            get { return showSaveFileDialog; }
            set { showSaveFileDialog = value; OnPropertyChanged("ShowSaveFileDialog"); }
        }
        public bool RecordNoteDialogEnabled
        {
            get { return recordNoteDialogEnabled; }
            set
            {
                // Unlike the other setters, this one raises no change event when the value is the
                // same.
                if (recordNoteDialogEnabled == value)
                {
                    return;
                }
                recordNoteDialogEnabled = value;
                OnPropertyChanged("RecordNoteDialogEnabled");
            }
        }
        public DatabaseConnectionParameters DBConnPars
        {
            get { return dbConnPars; }
            set { dbConnPars = value; OnPropertyChanged("DBConnPars"); }
        }
        public bool SendDataToDBAuto
        {
            get { return sendDataToDBAuto; }
            set { sendDataToDBAuto = value; OnPropertyChanged("SendDataToDBAuto"); }
        }
        public PropertiesByDeviceModel PropertiesByDeviceModel { get; set; }
        public DesignModel DesignModel { get; set; }

        /// <summary>
        /// Not stored in XML. SetCannotCreateFolderPath sets it, the DataFolder setter clears it,
        /// and ValidateDataFolder reads it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool CannotCreateFolderPath
        {
            get;
            private set;
        }

        public bool MelvitiaCloudDepend
        {
            get { return melvitiaCloudDepend; }
            set { melvitiaCloudDepend = value; OnPropertyChanged("MelvitiaCloudDepend"); }
        }

        public bool IsRememberMe { get; set; }
        public string RememberMeEmail { get; set; }

        public string DataFolderOpenConf {
            get { return dataFolderOpenConf; }
            set { dataFolderOpenConf = value; OnPropertyChanged("DataFolderOpenConf"); }
        }
        public string DataFolderOpenFile {
            get { return dataFolderOpenFile;  }
            set 
            { 
                dataFolderOpenFile = value; 
                OnPropertyChanged("DataFolderOpenFile"); 
            }
        }
        public string DataFolderOpenFWFile
        {
            get { return dataFolderOpenFWFile; }
            set
            {
                dataFolderOpenFWFile = value;
                OnPropertyChanged("DataFolderOpenFWFile");
            }
        }
        public string FolderOpenMassExport
        {
            get { return folderOpenMassExport; }
            set
            {
                folderOpenMassExport = value;
                OnPropertyChanged("FolderOpenMassExport");
            }
        }
        public uint LastIdNews
        {
            get { return lastIdNews; }
            set { lastIdNews = value; OnPropertyChanged("LastIdNews"); }
        }

        /// <summary>
        /// Property names handed to ConfigurationValidation.IsValid together with
        /// GetValidationError; "Display" and "Config" have no check in GetValidationError, so they
        /// always yield null.
        /// </summary>
        private readonly string[] validatedProperties = new string[] { "ShortcutViewSeconds", "DataFolder", "Display", "DBConnPars", "Config" };
        private byte shortcutViewSeconds;
        private LogTypeUserEnum logType;
        private string localizationName;
        private bool canAutoCheckNewVersion;
        private string dataFolder;
        private SubFolderNamedByEnum subfolderNamedBy;
        private bool showSaveFileDialog;
        private bool recordNoteDialogEnabled;
        private DatabaseConnectionParameters dbConnPars;
        private bool sendDataToDBAuto;
        private string dataFolderOpenConf;
        private string dataFolderOpenFile;
        private string dataFolderOpenFWFile;
        private string folderOpenMassExport;
        private uint lastIdNews;
        private bool melvitiaCloudDepend;

        public ProgramSettingsModel()
        {
            // Most defaults go straight into fields, so they raise no change events;
            // SetDefaultDatafolder and MelvitiaCloudDepend go through their setters, and
            // SetDefaultDatafolder also clears CannotCreateFolderPath.
            this.shortcutViewSeconds = 7;
            this.logType = LogTypeUserEnum.all;
            this.canAutoCheckNewVersion = true;
            this.subfolderNamedBy = SubFolderNamedByEnum.name;
            this.recordNoteDialogEnabled = true;
            this.showSaveFileDialog = false;
            SetDefaultDatafolder();
            this.sendDataToDBAuto = false;
            this.dbConnPars = new DatabaseConnectionParameters();
            this.PropertiesByDeviceModel = new PropertiesByDeviceModel();
            this.DesignModel = new DesignModel();
            MelvitiaCloudDepend = false;
            IsRememberMe = false;
            localizationName = "en";
            // The locale is read from the current user's key first, and the machine-wide key is
            // used only if that read throws.
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
                string softwarePath = "Software\\PeldaZo\\Vision\\MainForm";
                using (Microsoft.Win32.RegistryKey key2 = key.OpenSubKey(softwarePath))
                {
                    // When the subkey is missing, key2 is null and this call throws, which sends
                    // control to the catch block. When only the value is missing, GetValue returns
                    // null and localizationName ends up null instead of "en".
                    localizationName = (string)key2.GetValue("Locale");
                }
            }
            catch
            {
                // Nothing catches exceptions thrown in this block, so any failure here leaves the
                // constructor.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
                string softwarePath = "Software\\PeldaZo\\Vision\\MainForm";
                using (Microsoft.Win32.RegistryKey key2 = key.OpenSubKey(softwarePath))
                {
                    // Without this check a missing machine-wide key would throw; in that case the
                    // "en" default is kept.
                    if (key2 != null)
                    {
                        localizationName = (string)key2.GetValue("Locale");
                    }
                }
            }
        }

        internal void SetDefaultDatafolder()
        {
            DataFolder = TurtleConsts.Instance.DefaultDataFolder;
        }

        internal void SetDefaultCollectionData()
        {
            PropertiesByDeviceModel.RSloggerProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities.Add(Melvitia.Configuration.Types.ComputedQuantitiesEnum.DewPoint);
            PropertiesByDeviceModel.CommeterProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities.Add(Melvitia.Configuration.Types.ComputedQuantitiesEnum.DewPoint);
        }

        public override object Clone()
        {
            // MemberwiseClone copies every field, but reference fields would still point at the
            // source's objects, so the three nested models are cloned separately below.
            ProgramSettingsModel clone = (ProgramSettingsModel)this.MemberwiseClone();
            clone.DBConnPars = (DatabaseConnectionParameters)this.dbConnPars.Clone();            
            clone.PropertiesByDeviceModel = (PropertiesByDeviceModel)this.PropertiesByDeviceModel.Clone();
            clone.DesignModel = (DesignModel)this.DesignModel.Clone();
            return clone;
        }

        public void CopyFrom(ProgramSettingsModel aFrom)
        {
            // Only these properties are copied; MelvitiaCloudDepend, IsRememberMe,
            // RememberMeEmail, the folder-open paths and LastIdNews keep their current values.
            // Each assignment goes through its setter and raises a change event, and assigning
            // DataFolder also clears CannotCreateFolderPath.
            this.ShortcutViewSeconds = aFrom.ShortcutViewSeconds;
            this.LogType = aFrom.LogType;
            this.LocalizationName = aFrom.LocalizationName;
            this.CanAutoCheckNewVersion = aFrom.CanAutoCheckNewVersion;
            this.DataFolder = aFrom.DataFolder;
            this.SubFolderNamedBy = aFrom.SubFolderNamedBy;
            this.ShowSaveFileDialog = aFrom.ShowSaveFileDialog;
            this.RecordNoteDialogEnabled = aFrom.RecordNoteDialogEnabled;
            this.SendDataToDBAuto = aFrom.SendDataToDBAuto;
            // The nested objects are filled in place instead of being replaced, so anything
            // holding a reference to them sees the new values.
            this.DBConnPars.CopyFrom(aFrom.DBConnPars);
            this.PropertiesByDeviceModel.CopyFrom(aFrom.PropertiesByDeviceModel);
            this.DesignModel.CopyFrom(aFrom.DesignModel);
        }

        public void SetCannotCreateFolderPath()
        {
            CannotCreateFolderPath = true;
            // The event is raised for DataFolder, not for the flag, because the flag changes the
            // result of DataFolder's validation.
            OnPropertyChanged("DataFolder");
        }

        public override string GetValidationError(string aPropertyName, Melvitia.Configuration.Types.ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case "ShortcutViewSeconds":
                    // Zero is the only invalid value, since a byte cannot be negative.
                    if (shortcutViewSeconds == 0)
                        error = Melvitia.Turtle.Main.Resources.StrLocal.FixMainTimeIntervalMustBePositive;
                    break;
                case "DataFolder":
                    error = ValidateDataFolder();
                    break;
                // No check exists for these names, so error stays null.
                case "DBConnPars":
                    break;
                case "Config":
                    break;
                default:
                    break;
            }
            return error;
        }

        public override bool Validate()
        {
            // Errors of an earlier run are cleared, so a mended value validates.
            this.ValidationError.ErrorList.Clear();
            return Melvitia.Configuration.Types.ConfigurationValidation.IsValid(this.validatedProperties, GetValidationError, this.ValidationError);
        }

        private string ValidateDataFolder()
        {
            if (CannotCreateFolderPath)
            {
                return Melvitia.Turtle.Main.Resources.StrLocal.FixMainDlgCannotCreatePathTitle;
            }
            return null;
        }
    }

    [Serializable()]
    public class ProgramSettingsToFile
    {
        public string Version { get; set; }
        public long Ticks { get; set; }
        public ProgramSettingsModel ProgramSettings { get; set; }
        public System.Collections.Generic.List<ListSettingsModel.DevicePointSettingsModel.ConnectionPoint> Connections { get; set; }        

        /// <summary>
        /// Encrypts the plain password in place and stores it as Base64; EncodeDBPasswowrd reverses
        /// this, and it can do so only if Ticks and Version still have the values they had during
        /// encryption.
        /// </summary>
        internal void DecodeDBPassword()
        {
            // A null or empty password is left as it is, so an empty password stays empty after a
            // round trip.
            if (ProgramSettings != null && ProgramSettings.DBConnPars != null && !String.IsNullOrEmpty(ProgramSettings.DBConnPars.Password))
            {
                // The key source is the tick count followed by the key for Version; a Version
                // missing from Keys throws KeyNotFoundException, and this method does not catch
                // it.
                string tmp = string.Format("{0}{1}", Ticks, ProgramSettingsConst.Keys[Version]);
                // The password is turned into UTF-16 bytes, and EncodeDBPasswowrd decodes them the
                // same way.
                byte[] encrypt = System.Text.UnicodeEncoding.Unicode.GetBytes(ProgramSettings.DBConnPars.Password);
                using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
                {
                    byte[] salt = { 0x53, 0x61, 0x6c, 0x74, 0x50, 0x6c, 0x61, 0x63, 0x65, 0x68, 0x6f, 0x6c, 0x64 };
                    // PBKDF2 over the same text and salt yields the same byte stream in both
                    // methods, so encryption and decryption get the same key and IV.
                    System.Security.Cryptography.Rfc2898DeriveBytes rdb = new System.Security.Cryptography.Rfc2898DeriveBytes(tmp, salt);
                    aes.Key = rdb.GetBytes(32);
                    // The IV is taken as the 16 bytes after the 32 key bytes of the same derived
                    // stream.
                    aes.IV = rdb.GetBytes(16);
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, aes.CreateEncryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                        {
                            cs.Write(encrypt, 0, encrypt.Length);
                            // Closing flushes the final padded block into ms. ToArray is called
                            // after that, so the ciphertext it returns is complete.
                            cs.Close();
                        }
                        ProgramSettings.DBConnPars.Password = Convert.ToBase64String(ms.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts the Base64 password written by DecodeDBPassword back to plain text in place,
        /// using the same key and IV derivation.
        /// </summary>
        internal void EncodeDBPasswowrd()
        {
            if (ProgramSettings != null && ProgramSettings.DBConnPars != null)
            {
                if (!String.IsNullOrEmpty(ProgramSettings.DBConnPars.Password))
                {
                    try
                    {
                        string tmp = string.Format("{0}{1}", Ticks, ProgramSettingsConst.Keys[Version]);
                        // Spaces are changed back to '+' so that a Base64 string whose '+' signs
                        // became spaces still decodes.
                        byte[] encrypt = Convert.FromBase64String(ProgramSettings.DBConnPars.Password.Replace(" ", "+"));
                        using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
                        {
                            byte[] salt = { 0x53, 0x61, 0x6c, 0x74, 0x50, 0x6c, 0x61, 0x63, 0x65, 0x68, 0x6f, 0x6c, 0x64 };
                            System.Security.Cryptography.Rfc2898DeriveBytes rdb = new System.Security.Cryptography.Rfc2898DeriveBytes(tmp, salt);
                            aes.Key = rdb.GetBytes(32);
                            aes.IV = rdb.GetBytes(16);
                            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                            {
                                // Decrypting also goes through a write-mode stream: ciphertext is
                                // written in and plain bytes gather in ms.
                                using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, aes.CreateDecryptor(), System.Security.Cryptography.CryptoStreamMode.Write))
                                {
                                    cs.Write(encrypt, 0, encrypt.Length);
                                    cs.Close();
                                }
                                ProgramSettings.DBConnPars.Password = System.Text.UnicodeEncoding.Unicode.GetString(ms.ToArray());
                            }
                        }
                    }
                    catch
                    {
                        // A failure of any kind, such as bad Base64, a wrong key, bad padding or
                        // an unknown Version, leaves the password empty instead of throwing.
                        ProgramSettings.DBConnPars.Password = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keys maps a settings-file version string to the key text that ProgramSettingsToFile combines
    /// with Ticks; VERSION names the current entry.
    /// </summary>
    internal static class ProgramSettingsConst
    {
        public static string VERSION { get; private set; } = "1.0";
        public static System.Collections.Generic.Dictionary<string, string> Keys { get; private set; } = new System.Collections.Generic.Dictionary<string, string>(){ { "1.0", "KEY_PLACEHOLDER" } };
    }

    [Serializable()]
    public class WindowSettings
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
        public System.Windows.WindowState State { get; set; }
        public bool IsMinimalizedManageDevicePanel { get; set; }

        /// <summary>
        /// The defaults give a 1024 by 768 window at the top-left corner in the normal state, with
        /// the device panel not minimized.
        /// </summary>
        public WindowSettings()
        {
            Width = 1024;
            Height = 768;
            Top = 0;
            Left = 0;
            State = System.Windows.WindowState.Normal;
            IsMinimalizedManageDevicePanel = false;
        }
    }
}
