using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Melvitia.Types.Companies;

namespace Melvitia.Types
{
    /// <summary>
    /// The company, application and folder values of a program. They start as the Melvitia
    /// values; an init file shipped beside the program can replace them for another company's
    /// build.
    /// </summary>
    public class AppConsts
    {
        #region Constants
        /// <summary>
        /// The optional init file, looked for in the program's folder.
        /// </summary>
        public const string INIT_FILE_NAME = "AppInit.xml";
        public const string MELVITIA_COMPANY = "Melvitia";
        public const string MELVITIA_COMPANY_LONG = "Melvitia a.s.";
        public const string MELVITIA_WEB_ADDRESS = "www.melvitia.example";
        #endregion

        #region Properties
        /// <summary>
        /// The short company name; for another company's build it names that company.
        /// </summary>
        public string Company { get; protected set; }
        public string CompanyLong { get; protected set; }
        /// <summary>
        /// The company's folder under the system's data folders.
        /// </summary>
        public string CompanyFolderPart { get; protected set; }
        public string AppName { get; protected set; }
        public string AppNameLong { get; protected set; }
        /// <summary>
        /// The program's folder under the company's folder.
        /// </summary>
        public string AppFolderPart { get; protected set; }
        public string WebAddress { get; set; }
        public ProgramID ProgramID { get; set; }
        /// <summary>
        /// The device families this build works with.
        /// </summary>
        public List<DevType> SupportedDeviceTypes { get; protected set; }
        public DeviceTypesNames DeviceTypesNames { get; protected set; }

        /// <summary>
        /// True for the company's own build, whatever the case of the name in the init file.
        /// </summary>
        public bool IsMelvitia
        {
            get { return string.Equals(Company, MELVITIA_COMPANY, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// The program's machine-wide data (licence and service files); created when missing.
        /// </summary>
        public string AppDataFolder
        {
            get
            {
                string path = GetFolder(Environment.SpecialFolder.CommonApplicationData);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The user's data folder (downloaded records, logs, settings file); created when missing.
        /// </summary>
        public string DefaultDataFolder
        {
            get
            {
                string path = GetFolder(Environment.SpecialFolder.MyDocuments);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The data folder shared by all users, where a service can write too.
        /// </summary>
        public string CommonDataFolderPath
        {
            get { return GetFolder(Environment.SpecialFolder.CommonDocuments); }
        }
        #endregion

        #region Constructors
        protected AppConsts()
        {
            InitToMelvitia();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets every value to the company's own build.
        /// </summary>
        protected virtual void InitToMelvitia()
        {
            Company = MELVITIA_COMPANY;
            CompanyLong = MELVITIA_COMPANY_LONG;
            CompanyFolderPart = MELVITIA_COMPANY;
            AppName = "MELVITIA";
            AppNameLong = "MELVITIA software";
            AppFolderPart = "Vision";
            WebAddress = MELVITIA_WEB_ADDRESS;
            SupportedDeviceTypes = new List<DevType> { DevType.Multilogger, DevType.RSLogger, DevType.ULogger, DevType.Commeter, DevType.LoraSensor };
            DeviceTypesNames = new DeviceTypesNames();
        }

        /// <summary>
        /// Sets the Melvitia values, then the ones the init file beside the program gives: an
        /// element of the file's root named like a property (Company, CompanyLong,
        /// CompanyFolderPart, AppName, AppNameLong, AppFolderPart, WebAddress) replaces its value.
        /// Without the file the Melvitia values stay.
        /// </summary>
        public void LoadXMLInitFile()
        {
            InitToMelvitia();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, INIT_FILE_NAME);
            if (!File.Exists(path))
                return;

            XElement root = XDocument.Load(path).Root;
            Company = (string)root.Element(nameof(Company)) ?? Company;
            CompanyLong = (string)root.Element(nameof(CompanyLong)) ?? CompanyLong;
            CompanyFolderPart = (string)root.Element(nameof(CompanyFolderPart)) ?? CompanyFolderPart;
            AppName = (string)root.Element(nameof(AppName)) ?? AppName;
            AppNameLong = (string)root.Element(nameof(AppNameLong)) ?? AppNameLong;
            AppFolderPart = (string)root.Element(nameof(AppFolderPart)) ?? AppFolderPart;
            WebAddress = (string)root.Element(nameof(WebAddress)) ?? WebAddress;
        }

        /// <summary>
        /// The computer and the program, written into the files the program saves.
        /// </summary>
        public string GetPCInfo()
        {
            return string.Format("{0}; {1}; {2}; {3}", Environment.MachineName, Environment.UserName, Environment.OSVersion, AppName);
        }

        private string GetFolder(Environment.SpecialFolder specialFolder)
        {
            return Path.Combine(Environment.GetFolderPath(specialFolder), CompanyFolderPart, AppFolderPart);
        }
        #endregion
    }
}
