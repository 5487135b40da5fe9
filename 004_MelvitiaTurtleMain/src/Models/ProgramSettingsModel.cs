/*
 * Aggregates the program settings: logging, localization, shortcut display time, data folder
 * options, database auto-send, and the nested display, database and edit-mode models. The
 * constructor sets defaults, creates the nested models and then tries to read the locale from the
 * current user's registry. Clone copies the nested models, and CopyFrom copies values into the
 * existing nested instances. Validation routes each listed property through GetValidationError,
 * running the display and data folder checks only for the Dialog type.
 */
using Melvitia.Configuration.Types;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Microsoft.Win32;
using System;
using System.Xml.Serialization;

namespace Melvitia.Turtle.Main.Models
{
    [Serializable]
    public class ProgramSettingsModel : SerializedValidationModelBase
    {
        #region Properties

        // Logging Group
        private LogTypeUserEnum logType;
        public LogTypeUserEnum LogType
        {
            get { return logType; }
            set { logType = value; OnPropertyChanged("LogType"); }
        }

        private string localizationName;
        /// <summary>
        /// Not written by XmlSerializer; its value comes from the constructor's registry read and
        /// from CopyFrom.
        /// </summary>
        [XmlIgnore]
        public string LocalizationName
        {
            get { return localizationName; }
            set { localizationName = value; OnPropertyChanged("LocalizationName"); }
        }

        // Display Group
        private byte shortcutViewSeconds;
        public byte ShortcutViewSeconds
        {
            get { return shortcutViewSeconds; }
            set { shortcutViewSeconds = value; OnPropertyChanged("ShortcutViewSeconds"); }
        }

        // Data Group
        private string dataFolder;
        public string DataFolder
        {
            get { return dataFolder; }
            set { dataFolder = value; OnPropertyChanged("DataFolder"); }
        }

        private SubFolderNamedByEnum subfolderNamedBy;
        public SubFolderNamedByEnum SubFolderNamedBy
        {
            get { return subfolderNamedBy; }
            set { subfolderNamedBy = value; OnPropertyChanged("SubFolderNamedBy"); }
        }

        private bool sendDataToDBAuto;
        public bool SendDataToDBAuto
        {
            get { return sendDataToDBAuto; }
            set { sendDataToDBAuto = value; OnPropertyChanged("SendDataToDBAuto"); }
        }

        private DisplaySettingsModel display;
        public DisplaySettingsModel Display
        {
            get { return display; }
            set { display = value; OnPropertyChanged("Display"); }
        }

        private DatabaseConnectionParameters dbConnPars;
        /// <summary>
        /// Database connection parameters.
        /// </summary>
        public DatabaseConnectionParameters DBConnPars
        {
            get { return dbConnPars; }
            set { dbConnPars = value; OnPropertyChanged("DBConnPars"); }
        }

        private ConfigurationSettingsModel config;
        public ConfigurationSettingsModel Config
        {
            get { return config; }
            set { config = value; OnPropertyChanged("Config"); }
        }

        #endregion //Properties

        #region Fields

        /// <summary>
        /// LogType, SubFolderNamedBy, SendDataToDBAuto and LocalizationName are not validated.
        /// </summary>
        private readonly string[] validatedProperties = new string[]{
            "ShortcutViewSeconds",
            "DataFolder",
            "Display",
            "DBConnPars",
            "Config"
        };

        #endregion //Fields

        #region Constructors

        public ProgramSettingsModel()
        {
            shortcutViewSeconds = 7;
            subfolderNamedBy = SubFolderNamedByEnum.name;

            sendDataToDBAuto = false;

            // The nested models are created before anything can copy or validate into them.
            display = new DisplaySettingsModel();
            dbConnPars = new DatabaseConnectionParameters();
            config = new ConfigurationSettingsModel();

            logType = LogTypeUserEnum.disabled;

            // Goes through the DataFolder setter, so it raises PropertyChanged; a new object has
            // no subscribers yet.
            SetDefaultDatafolder();
            // Fallback kept when the registry read below fails.
            localizationName = "en-US";

            // read loczalization from registry
            try
            {
                var sk1 = Registry.CurrentUser;
                // If the subkey is missing, OpenSubKey returns null, the GetValue call throws, and
                // the empty catch keeps en-US. If the subkey exists without a Locale value,
                // GetValue returns null and the name becomes null.
                using (var srk = sk1.OpenSubKey("Software\\MelvitiaLoggers\\Vision\\MainForm"))
                {
                    localizationName = (string)srk.GetValue("Locale");
                }
            }
            catch { };
        }

        internal void SetDefaultDatafolder()
        {
            // Can also be called after construction to reset the folder to the default from
            // TurtleConsts.
            this.DataFolder = TurtleConsts.Instance.DefaultDataFolder;
        }

        #endregion //Constructors

        #region Implementation - ICloneable

        public override object Clone()
        {
            ProgramSettingsModel clone = (ProgramSettingsModel)MemberwiseClone();

            // Each nested model is replaced by its own copy, so editing the clone leaves the
            // original's nested settings untouched; the setters raise PropertyChanged on the
            // clone.
            clone.Display = (DisplaySettingsModel)this.display.Clone();
            clone.DBConnPars = (DatabaseConnectionParameters)this.dbConnPars.Clone();
            clone.Config = (ConfigurationSettingsModel)this.config.Clone();

            return clone;
        }

        #endregion //ICloneable

        #region Methods

        /// <summary>
        /// Copy the "from" object data into this object data.
        /// </summary>
        public void CopyFrom(ProgramSettingsModel aFrom)
        {
            // Top-level values go through the setters, while the nested models copy in place, so
            // existing references and bindings to them stay valid.
            ShortcutViewSeconds = aFrom.ShortcutViewSeconds;
            DataFolder = aFrom.DataFolder;
            SubFolderNamedBy = aFrom.SubFolderNamedBy;
            SendDataToDBAuto = aFrom.SendDataToDBAuto;
            Display.CopyFrom(aFrom.Display);
            DBConnPars.CopyFrom(aFrom.DBConnPars);
            Config.CopyFrom(aFrom.Config);
            LogType = aFrom.LogType;
            // Copied even though it is not serialized.
            LocalizationName = aFrom.LocalizationName;
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string validationError = null;

            switch (aPropertyName)
            {
                // Listed for validation but produce no error here.
                case "DBConnPars":
                    break;
                case "Config":
                    break;

                case "ShortcutViewSeconds":
                    // A byte, so only 0 fails; 7, the default, passes.
                    if (shortcutViewSeconds == 0) { validationError = StrLocal.FixMainTimeIntervalMustBePositive; }
                    break;

                case "DataFolder":
                    // ValidateDataFolder returns null, so the folder never produces a message.
                    if (aValidationType == ValidationType.Dialog)
                        validationError = ValidateDataFolder();
                    break;

                case "Display":
                    if (aValidationType == ValidationType.Dialog)
                        ValidateDisplay();
                    break;
            }

            return validationError;
        }

        public override bool Validate()
        {
            // ErrorList is not cleared here, so entries already present remain when IsValid runs.
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        private void ValidateDisplay()
        {
            // Copies the display model's errors under the key Display when its validation fails.
            if (!Display.Validate())
                ValidationError.AddError("Display", Display.ValidationError.ErrorList);
        }

        private string ValidateDataFolder()
        {
            return null;
        }

        #endregion //Methods
    }
}
