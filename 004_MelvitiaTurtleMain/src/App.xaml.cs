/*
 * Starts and stops the desktop program. OnStartup runs a fixed sequence: it loads constants and
 * company data, merges the color theme, migrates and fills user settings, and reads command-line
 * flags. It then takes a machine-wide named mutex so only one copy normally runs, sets the thread
 * culture, creates the settings view model and services, and shows the start window. A later copy
 * hands its file path to the running one over a named pipe and quits, and the running copy handles
 * it in Instance_NewMutexMessageEvent. OnExit logs out of the cloud, releases the mutex, saves
 * options and settings, and stops the managers.
 */
using System;
using System.Linq;
using System.Windows;

using Melvitia;
using Melvitia.VisionCommon;
using Melvitia.VisionDataModel;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Views.StartUpViews;
using Melvitia.Turtle.Main.Managers;
using System.Globalization;
using System.Threading;
using Melvitia.Turtle.Main.CommToService;
using System.IO;
using System.Xml.Serialization;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using System.Xml;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.ViewModels;
using Melvitia.Types;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Melvitia.Types.Companies;
using System.Reflection;
using System.Windows.Threading;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.Views;
using System.Windows.Markup;
using System.Runtime.ExceptionServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Constants

        /// <summary>
        /// Joined with TurtleConsts.Instance.DefaultDataFolder by both SavePOToFile and
        /// LoadFromFile, so both methods use the same file.
        /// </summary>
        private const string PROGRAM_SETTINGS_FILE_NAME_XML = "programSettings.xml";

        #endregion
     
        #region Variables 

        public static Melvitia.VisionDataModel.VisionDataModel VisionData = new Melvitia.VisionDataModel.VisionDataModel();

        /// <summary>
        /// Set to null when this copy doesn't own the mutex (it hands its file to the running copy
        /// and shuts down, or runs beside it with "moreclients"). OnExit then skips releasing the
        /// mutex and stopping the pipe server.
        /// </summary>
        public static Mutex mutex = null;

        #endregion

        #region Properties

        /// <summary>
        /// True when settings.Upgrade threw during startup. Startup still carries on with whatever
        /// values the settings hold, and logs the exception once the start window is shown.
        /// </summary>
        internal static bool IsLoadProgramSettinsFailed { get; private set; } = false;

        #endregion

        #region Events

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // ShowDialog blocks the UI thread in a nested message loop until the user closes the
            // window.
            UnhandledExceptionWindow unhandledException = new UnhandledExceptionWindow(e);
            unhandledException.ShowDialog();
        }

        #endregion  

        #region Constructors

        public App()
        {
        }

        #endregion

        protected override void OnStartup(StartupEventArgs e)
        {
            // The base call raises the Startup event before any of the setup below runs.
            base.OnStartup(e);
            string filePathStartupEventArgs = null;

            // Local Turtle consts set
            TurtleConsts.Instance.ProgramID = ProgramID.Turtle;
            // Loaded before any TurtleConsts.Instance property is read below, including by
            // SetCompanyToVisionData.
            TurtleConsts.Instance.LoadXMLInitFile();

            SetCompanyToVisionData();

            #region Change theme

            // instantiate a ResourceDictionary instance
            Uri uriToMyTheme = new Uri("/ControlLibrary;component/Colors/BasicColorTheme.xaml", UriKind.Relative);
            // Merged into Application.Resources before any window is created, so the start window
            // and later windows resolve these colors.
            ResourceDictionary dictionaryMyTheme = new ResourceDictionary { Source = uriToMyTheme };
            // Merge this dictionary into the existing Application.Resources dictionary.
            this.Resources.MergedDictionaries.Add(dictionaryMyTheme);
            #endregion

            #region Update Program Setting

            // GetEntryAssembly can return null when no managed entry point started the process, so
            // the executing assembly is the fallback.
            Assembly assembly = Assembly.GetEntryAssembly();  // Get the version number from the EntryAssembly
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }
            string version = assembly.GetName().Version.ToString();
            Properties.Settings settings = Melvitia.Turtle.Main.Properties.Settings.Default;   // Retrieve stored version number
            // Check to see if an upgrade is needed
            Exception excProgramSettingsUpdate = null;
            // Upgrade migrates user settings from the previous installed version. It runs only
            // when the stored AppVersion differs from the assembly version, and AppVersion is then
            // saved so the next start skips it. A failed upgrade is kept in
            // excProgramSettingsUpdate instead of being thrown, and the new version is still
            // stored.
            if (settings.AppVersion != version)
            {
                try
                {
                    settings.Upgrade();
                }
                catch (Exception exc)
                {
                    excProgramSettingsUpdate = exc;
                    IsLoadProgramSettinsFailed = true;
                }
                settings.AppVersion = version;
                settings.Save();
            }

            // Create default Program Setting
            if (Melvitia.Turtle.Main.Properties.Settings.Default.ProgramOptions == null)
            {
                // With no stored ProgramOptions, a default model is built and assigned back to the
                // settings, so the container and the settings hold the same object.
                ProgramSettingsContainer.ProgramSettings = new ProgramSettingsModel();
                ProgramSettingsContainer.ProgramSettings.SetDefaultCollectionData();
                Melvitia.Turtle.Main.Properties.Settings.Default.ProgramOptions = ProgramSettingsContainer.ProgramSettings;
            }
            else
            {
                ProgramSettingsContainer.ProgramSettings = Melvitia.Turtle.Main.Properties.Settings.Default.ProgramOptions;
            }

            // Report data replaces the model's report only when some was saved; otherwise
            // VisionData keeps the ReportModel it was constructed with.
            if (Melvitia.Turtle.Main.Properties.Settings.Default.ReportData != null)
            {
                VisionData.ReportModel = Melvitia.Turtle.Main.Properties.Settings.Default.ReportData;
            }

            if (string.IsNullOrEmpty(Melvitia.Turtle.Main.Properties.Settings.Default.ClientId))  // Only on first run, create client id for cloud
            {
                // The id is "CV_", the current UTC day as ddMMyyyy, an underscore and 8 random
                // characters. It is set only while ClientId is empty, and the Settings.Save in
                // OnExit persists it.
                Melvitia.Turtle.Main.Properties.Settings.Default.ClientId = $"CV_{DateTime.UtcNow:ddMMyyyy}_{Melvitia.StringUtils.StringHelper.GetRandomString(8)}";
            }
        
            #endregion

            #region Load arguments

            // True by default: without a moreclients argument, a second copy defers to the running
            // one.
            bool checkAndCreateMutex = true;
            // Each flag helper scans every argument, so flags may appear at any position. Only the
            // file path has to be the first argument.
            if (e.Args.Length > 0)
            {
                if (IsServiceMode(e.Args))
                {
                    VisionData.IsServiceMode = true;
                }
                if (IsSupportedAllSWApi(e.Args))
                {
                    VisionData.IsSupportedAllSWApi = true;
                }
                // The Contains check adds Sigfox only if the list does not already hold it, so no
                // duplicate appears.
                if (IsSupportedDevice(e.Args) && !(TurtleConsts.Instance.SupportedDeviceTypes.Contains(DevType.Sigfox)))
                {
                    TurtleConsts.Instance.SupportedDeviceTypes.Add(DevType.Sigfox);
                }
                if(IsHelpWithULoggerPassword(e.Args))
                {
                    VisionData.IsHelpWithULoggerPassword = true;
                }
                // With moreclients, the hand-over below is skipped and this copy keeps running
                // even when another copy owns the mutex.
                checkAndCreateMutex = !IsIgnoreMutex(e.Args);

                // Only the first argument is taken as a file, and only with a lower-case .msx,
                // .mss or .msb ending, since EndsWith is case-sensitive. For example, "data.msx
                // -service" opens data.msx in service mode, while "-service data.msx" opens no
                // file.
                if (e.Args[0].EndsWith(".msx") || e.Args[0].EndsWith(".mss") || e.Args[0].EndsWith(".msb"))
                {
                    filePathStartupEventArgs = e.Args[0];
                    // Stored in TurtleConsts, the same place the pipe handler uses when the device
                    // container does not exist yet.
                    TurtleConsts.Instance.FilePathStartupEventArgs = filePathStartupEventArgs;
                    TurtleConsts.Instance.StartWithParam = true;
                }
            }

            #endregion

            #region Check start of multiple instances of the program and act the corresponding action

            bool createdNew;

            // The rule gives the Everyone group full control. Copies started by other users or
            // sessions can then open the same Global mutex instead of failing with access denied.
            MutexSecurity mutexsecurity = new MutexSecurity();

            // this is an identity object which represents the Everyone group
            SecurityIdentifier allusersSID = new SecurityIdentifier(WellKnownSidType.WorldSid, null);

            MutexAccessRule everyonerule = new MutexAccessRule(allusersSID, MutexRights.FullControl, AccessControlType.Allow);
            mutexsecurity.AddAccessRule(everyonerule);
            // initiallyOwned is true, but only the call that creates the mutex gets ownership, and
            // createdNew tells which case this is. The Global\ prefix makes the name visible
            // across all sessions on the machine.
            mutex = new Mutex(true, "Global\\Turtle_B401E035-A715-482E-938A-75B46463B938", out createdNew, mutexsecurity);
            // Only the owner listens on the pipe; later copies send their file path to it.
            if (createdNew)  // First Instance
            {
                // Listen on named pipe
                Mutex_NamedPipe_Sync_Server.Instance.Start();
                Mutex_NamedPipe_Sync_Server.Instance.NewMutexMessageEvent += Instance_NewMutexMessageEvent;
            }
            else if (checkAndCreateMutex)
            {
                // Not the owner: this copy passes its file path, if it has one, to the running
                // copy and ends. A copy started without a file quits without contacting the
                // running one. Nulling mutex keeps OnExit from calling ReleaseMutex, which throws
                // for a mutex this thread does not own.
                mutex = null;

                if (filePathStartupEventArgs != null)
                {
                    Mutex_NamedPipe_Sync_Client.SendString(filePathStartupEventArgs);
                }
                // Shutdown still leads to OnExit, and the return skips the rest of startup. No
                // windows, managers or device container get created, so OnExit's IsInstance check
                // finds nothing to save.
                System.Windows.Application.Current.Shutdown();
                return;
            }
            else
            {
                // A copy started with "moreclients" runs beside the owner and owns no mutex that
                // OnExit could release.
                mutex = null;
            }

            #endregion                 

            #region Set thread culture info

            // The program culture takes its language from LocalizationName but keeps the OS
            // culture's date and number formats. For example, "de-DE" on an en-US system gives
            // German resource lookup with en-US dates and numbers. CreateSpecificCulture throws if
            // LocalizationName is null or not a known culture name.
            CultureInfo defaultCulture = CultureInfo.CurrentCulture;
            string localizationName = ProgramSettingsContainer.ProgramSettings.LocalizationName;
            VisionData.ProgramCulture = CultureInfo.CreateSpecificCulture(localizationName);
            VisionData.ProgramCulture.DateTimeFormat = defaultCulture.DateTimeFormat;
            VisionData.ProgramCulture.NumberFormat = defaultCulture.NumberFormat;
            // Both thread cultures are set before any window exists. WPF bindings ignore the
            // thread culture and use the Language property, which the next statement overrides for
            // every FrameworkElement to the OS culture's IETF tag; that override can run only once
            // per process.
            Thread.CurrentThread.CurrentCulture = VisionData.ProgramCulture;
            Thread.CurrentThread.CurrentUICulture = VisionData.ProgramCulture;
            // App_Startup_FrameworkElement_LanguageProperty_OverrideMetadata
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                                new FrameworkPropertyMetadata(
                                                    XmlLanguage.GetLanguage(defaultCulture.IetfLanguageTag)));

            if (TurtleConsts.Instance.IsMelvitia && VisionData.ProgramCulture.TwoLetterISOLanguageName == "cs")
            {
                TurtleConsts.Instance.WebAddress = "www.vendor-cz.example";
                VisionData.ParamsCopyright = new ParamsCopyright(VisionData.ParamsCopyright.Who, TurtleConsts.Instance.WebAddress);
            }

            #endregion

            #region Create and update program setting vm

            ProgramSettingsContainer.ProgramSettingsVM = new ProgramSettingsMainVM();
            ProgramSettingsContainer.ProgramSettingsVM.UpdateDataSource();
            // Missing option groups get default objects so readers never meet null here.
            // SavePOToFile, for instance, reads ConnectionOptions.Connections.
            if (Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions == null)
                Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions = new ConnectionOptions();

            if (Melvitia.Turtle.Main.Properties.Settings.Default.DisplayOptions == null)
                Melvitia.Turtle.Main.Properties.Settings.Default.DisplayOptions = new DisplayOptions();

            if (Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions == null)
                Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions = new Models.ProgramSettings.FileOptions();

            #endregion

            // The devices' autodownload state reads the autodownloader's configuration.
            Autodownloader.AutodownloaderConfigurator.Instance.LoadWithRecover();

            // App_Startup_NotifyCentrumContainer_NotifyCentrum_AddAction
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, StrLocal.FixMainNotifyStartProgram));

            // Start manager for communication with service
            CommWithSerManager.Instance.Start();

            // A thread's Name can be set only once; a second assignment throws.
            Thread.CurrentThread.Name = "MainThread";

            // Reading Instance creates the device view-model container here, before the start
            // window. From then on IsInstance is true, so files sent by later copies open directly
            // and OnExit saves the device, display and file options.
            var mVMDContainer = ManageDeviceViewModelContainer.Instance;
        
            StartWindow startWindow = new StartWindow();
            startWindow.Show();
            
            // FileLog's constructor reads ProgramSettings.LogType, which is set by this point. Any
            // failure to write the log is swallowed so startup still finishes.
            if (excProgramSettingsUpdate != null)
            {
                try
                {
                    FileLog.Instance.Append(LogTypeEnum.error, "Nepodarilo se nacist puvodni nastaveni programu. Error: " + new ExcExplorer(excProgramSettingsUpdate).FullDebug);
                }
                catch {}
            }
        }

        private void SetCompanyToVisionData()
        {
            if (TurtleConsts.Instance.IsMelvitia)
            {
                VisionData.Company = CompanyEnum.Melvitia;
            }
            else
            {
                VisionData.ParamsCopyright = new ParamsCopyright(TurtleConsts.Instance.CompanyLong, TurtleConsts.Instance.WebAddress);

                switch (TurtleConsts.Instance.Company.ToLower())
                {
                    case "dalrozo":
                        VisionData.Company = CompanyEnum.Dalrozo;
                        break;

                    case "dravora":
                        VisionData.Company = CompanyEnum.Dravora;
                        break;
                }
            }
            VisionData.DeviceTypesNames = TurtleConsts.Instance.DeviceTypesNames;
        }

        /// <summary>
        /// Raised for each string a second copy sends, on the pipe's thread. Window access and the
        /// file's opening (which makes the file's items of the tree) go through Dispatcher.Invoke,
        /// onto the UI thread, which runs with the program culture.
        /// </summary>
        private void Instance_NewMutexMessageEvent(object sender, MutexMessageEventHandlerEventArgs e)
        {
            // Invoke runs the work on the UI thread and returns to the pipe thread only after it
            // finishes. A file sent before the device container exists is kept in TurtleConsts
            // like a command-line file; later files open at once.
            System.Windows.Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    MainWindow mw = System.Windows.Application.Current.Windows.OfType<MainWindow>().FirstOrDefault();
                    if (mw != null)
                    {
                        mw.ShowMe();
                    }

                    if (ManageDeviceViewModelContainer.IsInstance)
                    {
                        ManageDeviceViewModelContainer.Instance.Files.OpenFile(e.Message);
                    }
                    else
                    {
                        TurtleConsts.Instance.FilePathStartupEventArgs = e.Message;
                        TurtleConsts.Instance.StartWithParam = true;
                    }
                })
            );
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (MelvitiaCloudManager.IsLogin)
            {
                MelvitiaCloudManager.Logout();
            }

            // Only the owning copy releases the mutex and stops its pipe server, and the handler
            // is detached before the server stops.
            if (mutex != null)
            {
                mutex.ReleaseMutex();

                Mutex_NamedPipe_Sync_Server.Instance.NewMutexMessageEvent -= Instance_NewMutexMessageEvent;
                Mutex_NamedPipe_Sync_Server.Instance.Stop();
            }

            // A copy that handed its file over and shut down never made the tree: nothing to save,
            // and asking Instance would make it.
            if (ManageDeviceViewModelContainer.IsInstance)
            {
                ManageDeviceViewModelContainer.Instance.Devices.SaveOptions();
                ManageDeviceViewModelContainer.Instance.Displays.SaveOptions();
                ManageDeviceViewModelContainer.Instance.Files.SaveOptions();
            }

            // The container's settings, the first-start flag and the report data are written back,
            // and Save persists them along with any option changes made during the session.
            Melvitia.Turtle.Main.Properties.Settings.Default.ProgramOptions = ProgramSettingsContainer.ProgramSettings;
            Melvitia.Turtle.Main.Properties.Settings.Default.ProgStartedAtFirst = false;
            Melvitia.Turtle.Main.Properties.Settings.Default.ReportData = VisionData.ReportModel;

            Melvitia.Turtle.Main.Properties.Settings.Default.Save();

            // The managers stop after the settings are saved, so an exception while stopping
            // cannot lose them, though it would skip base.OnExit.
            ManagerDevice.Stop();
            CommWithSerManager.Instance.Stop();
            ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum.Stop();

            // isEnd adds a divider line after the memory figures, which separates sessions in the
            // log file.
            FileLog.Instance.AppendWithMemSize(LogTypeEnum.internals, StrLocal.FixMainLoggingCloseProgram, true);

            base.OnExit(e);
        }

        #region Program Settings Saving & Loading

        /// <summary>
        /// Writes the program settings and the stored connections, stamped with
        /// ProgramSettingsConst.VERSION and the current ticks, to programSettings.xml in the data
        /// folder. Serialization goes to memory first, so a serializer error is raised before the
        /// file is touched. Any exception is logged, not thrown.
        /// </summary>
        private void SavePOToFile() 
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                ProgramSettingsToFile programSett = new ProgramSettingsToFile()
                {
                    Version = ProgramSettingsConst.VERSION,
                    Ticks = DateTime.Now.Ticks,
                    ProgramSettings = ProgramSettingsContainer.ProgramSettings,
                    Connections = Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions.Connections
                };
                programSett.DecodeDBPassword();

                XmlSerializer serializer = new XmlSerializer(typeof(ProgramSettingsToFile));
                using (MemoryStream stream = new MemoryStream())
                {
                    serializer.Serialize(stream, programSett);
                    stream.Position = 0;
                    doc.Load(stream);
                    doc.Save(Path.Combine(TurtleConsts.Instance.DefaultDataFolder, PROGRAM_SETTINGS_FILE_NAME_XML));
                }
            }
            catch (Exception exc)
            {
                FileLog.Instance.AppendWithMemSize(LogTypeEnum.error, "Operation (save program options to file) failed by error: " + new ExcExplorer(exc).FullDebug);
            }
        }

        /// <summary>
        /// Reads programSettings.xml and, on success, replaces
        /// ProgramSettingsContainer.ProgramSettings with the file's ProgramSettings and returns
        /// true; the file's connections are not applied. A missing or malformed file is logged and
        /// gives false, leaving the settings unchanged.
        /// </summary>
        private bool LoadFromFile()
        {
            bool result = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(TurtleConsts.Instance.DefaultDataFolder, PROGRAM_SETTINGS_FILE_NAME_XML));

                using (StringReader read = new StringReader(doc.OuterXml))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProgramSettingsToFile));
                    // With XmlResolver set to null, the reader resolves no external entities or
                    // DTDs during deserialization.
                    using (XmlReader reader = new XmlTextReader(read) { XmlResolver = null })
                    {
                        ProgramSettingsToFile programSett = (ProgramSettingsToFile)serializer.Deserialize(reader);
                        programSett.EncodeDBPasswowrd();

                        ProgramSettingsContainer.ProgramSettings = programSett.ProgramSettings;

                        result = true;
                    }
                }
            }
            catch (Exception exc)
            {
                FileLog.Instance.AppendWithMemSize(LogTypeEnum.error, "Operation (load program options from file) failed by error: " + new ExcExplorer(exc).FullDebug);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// True when any argument is service or servis, bare or with a leading / or -, in any
        /// letter case. The loop stops at the first match, and empty args give false.
        /// </summary>
        private bool IsServiceMode(string[] args)
        {
            bool result = false;
            for (int i = 0; i < args.Length && !result; i++)
            {
                string param = args[i];
                result =
                    param.ToLower() == "/service" || param.ToLower() == "-service" || param.ToLower() == "service"
                    || param.ToLower() == "/servis" || param.ToLower() == "-servis" || param.ToLower() == "servis";
            }

            return result;
        }

        /// <summary>
        /// Same matching as IsServiceMode, for ignoreswapi and allfirm.
        /// </summary>
        private bool IsSupportedAllSWApi(string[] args)
        {
            bool result = false;
            for (int i = 0; i < args.Length && !result; i++)
            {
                string param = args[i];
                result =
                    param.ToLower() == "/ignoreswapi" || param.ToLower() == "-ignoreswapi"
                    || param.ToLower() == "ignoreswapi" || param.ToLower() == "/allfirm"
                    || param.ToLower() == "-allfirm" || param.ToLower() == "allfirm";
            }

            return result;
        }

        /// <summary>
        /// Same matching, for sigfox.
        /// </summary>
        private bool IsSupportedDevice(string[] args)
        {
            bool result = false;
            for (int i = 0; i < args.Length && !result; i++)
            {
                string param = args[i];
                result = param.ToLower() == "/sigfox" || param.ToLower() == "-sigfox" || param.ToLower() == "sigfox";
            }

            return result;
        }

        /// <summary>
        /// Same matching, for moreclients; it returns at the first hit, and no match gives false.
        /// </summary>
        private bool IsIgnoreMutex(string[] args)
        {
            bool result = false;

            foreach (string arg in args)
            {
                if (arg.ToLower() == "/" + "moreclients" ||
                    arg.ToLower() == "-" + "moreclients" ||
                    arg.ToLower() == "moreclients")
                {
                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Same matching, for service2. "service2" does not turn on IsServiceMode, whose names must
        /// equal service or servis exactly.
        /// </summary>
        private bool IsHelpWithULoggerPassword(string[] args)
        {
            bool result = false;

            foreach (string arg in args)
            {
                if (arg.ToLower() == "/" + "service2" ||
                    arg.ToLower() == "-" + "service2" ||
                    arg.ToLower() == "service2")
                {
                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Try searches resource in application and if success, returns string resource content
        /// </summary>
        /// <param name="aResName">Name of resource searched</param>
        /// <returns>Finded resource content or empty string</returns>
        public static string FindPathFromResource(string aResName)
        {
            // TryFindResource searches the application's resources, merged dictionaries included,
            // and gives null when nothing is found. A found value that is not a string, such as a
            // Brush, also yields "".
            object resourcePath = System.Windows.Application.Current.TryFindResource(aResName);
            if (resourcePath != null && resourcePath is string)
            {
                return (string)resourcePath;
            }

            return "";
        }

    }
}
