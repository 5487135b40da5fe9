/*
 * Serves a ULogger in the device tree on top of DeviceWithDisplayAndRecordsViewModel. Each
 * completed ping copies four state flags. Until the device has a configuration and is connected,
 * the ping also starts a configuration read with device information; the read's completion stores
 * the raw device information, originalConfData and fw, and decodes the configuration before the
 * device counts as connected. The download, the file load and the ping read all share the private
 * Decode. Encoding clones originalConfData, so a file save or a write changes only what the
 * builder encodes. A write started inside the write process's edit session carries that session's
 * ticket as AncestorTicket. Switching, muting and clearing the alarm memory go through
 * RunAndNotify, which notifies the user and reads the state again.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Display.Models;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.MSXUtils.ULogger;
using Melvitia.Turtle.ControlLibrary.UserControls.ActionControl;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.ULogger;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.ULoggerService;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.ULogger;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Types;
using Melvitia.VisionCommon;
using UriahCommon.Enums;
using DeviceDisplayDefaults = Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels.DeviceDisplaySettingsModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    /// <summary>
    /// A ULogger in the devices' tree: its states from the ping, its configuration (read, decoded
    /// by ConfigurationBuilderULogger, edited under the write process's edit session, written, kept
    /// in a file), its records, its display, switching it on and off and its factory defaults.
    /// </summary>
    public class ULoggerViewModel : DeviceWithDisplayAndRecordsViewModel
    {
        #region Constants
        /// <summary>The kind of the U8415, a ULogger that keeps no records.</summary>
        private const int U8415Kind = 128;

        /// <summary>The device's sections of a factory backup read: the e-mail area at 0, the configuration from here on.</summary>
        private const int SectionsConf = 4608;
        /// <summary>
        /// The length of the e-mail area, copied from the start of a factory backup in
        /// GetMSXEntries.
        /// </summary>
        private const int EmailLength = 512;
        #endregion

        #region Variables
        /// <summary>
        /// Kept so WasRefreshedDeviceInfoData can swap its panel and the support file dialog can be
        /// shown over it.
        /// </summary>
        private readonly SimpleTabItemViewModel homeTab;
        /// <summary>
        /// Guards the lazy creation in the getter against a concurrent read or set.
        /// </summary>
        private readonly object commonDisplaySettingsModelLocker = new object();
        private CommonDisplaySettingsModel commonDisplaySettingsModel;
        /// <summary>
        /// The raw device information from the ping-time read; GetMSXEntries uses it when a
        /// response carries none.
        /// </summary>
        private byte[] deviceInfoBytes;
        /// <summary>
        /// These four flags are overwritten by each completed ping.
        /// </summary>
        private bool isSwitchedOn;
        private bool isServiceMode;
        private bool isAlarm;
        private bool isAlarmMemory;
        #endregion

        #region Properties
        public override DevType Type { get { return DevType.ULogger; } }

        public override string Model
        {
            // Falls back to the enum name, "ULogger", until a configuration is read.
            get { return DeviceInfoData == null ? Type.ToString() : App.VisionData.DeviceTypesNames.GetName((ushort)DeviceInfoData.Kind); }
        }

        public override string PicturePath { get { return ""; } }

        public override string RecordIntervalInfo
        {
            // RecordInterval is in seconds; for example 90 gives "00:01:30".
            get { return DeviceInfoULogger == null ? "" : TimeSpan.FromSeconds(DeviceInfoULogger.RecordInterval).ToString(); }
        }

        /// <summary>Activated data logger module (TurtleSubjectEnum has no module of the ULogger's own).</summary>
        public override bool IsFullLicence { get { return TurtleCwl.Instance.IsActivated(TurtleSubjectEnum.VisionSwRSLogger); } }

        public override DeviceSerieEnum? SerieId { get { return null; } }

        public override string KeyIdent { get { return null; } }

        protected override bool WantToOrigConfToFile { get { return false; } }

        public override bool HasCounter { get { return true; } }

        /// <summary>The configuration last read from the device.</summary>
        public ConfigurationULogger DeviceInfoULogger { get { return DeviceInfoData as ConfigurationULogger; } }

        /// <summary>The device is active (not held in reset).</summary>
        public bool IsSwitchedOn
        {
            get { return isSwitchedOn; }
            set { isSwitchedOn = value; OnPropertyChanged("IsSwitchedOn"); }
        }

        /// <summary>The device is in a service mode.</summary>
        public bool IsServiceMode
        {
            get { return isServiceMode; }
            set { isServiceMode = value; OnPropertyChanged("IsServiceMode"); }
        }

        /// <summary>A channel is in alarm now.</summary>
        public bool IsAlarm
        {
            get { return isAlarm; }
            set { isAlarm = value; OnPropertyChanged("IsAlarm"); }
        }

        /// <summary>An alarm came since the alarm memory was last deactivated.</summary>
        public bool IsAlarmMemory
        {
            get { return isAlarmMemory; }
            set { isAlarmMemory = value; OnPropertyChanged("IsAlarmMemory"); }
        }

        /// <summary>The device's clock saw a low supply voltage when its configuration was read.</summary>
        public bool HasBatteryToExchange
        {
            // False while no configuration is read.
            get { return DeviceInfoULogger != null && DeviceInfoULogger.LowVoltageDetect; }
        }

        public override CommonDisplaySettingsModel CommonDisplaySettingsModel
        {
            get
            {
                lock (commonDisplaySettingsModelLocker)
                {
                    // Built once on first read; later reads return the same model until the setter
                    // replaces it.
                    if (commonDisplaySettingsModel == null)
                    {
                        // The program settings keep no display defaults for the ULogger: a device's defaults serve.
                        var defaults = new DeviceDisplayDefaults();
                        // The refresh interval and graph range come from a new
                        // DeviceDisplayDefaults; DeviceInfoData is taken as it is at this first
                        // read.
                        commonDisplaySettingsModel = new CommonDisplaySettingsModel(new SharedDeviceDisplaySettingsModel(defaults.DefaultRefreshInterval),
                            Type, defaults.DefaultGraphRange, DeviceInfoData);
                    }
                    return commonDisplaySettingsModel;
                }
            }
            // Setting null makes the next get build a fresh model from the defaults.
            set { lock (commonDisplaySettingsModelLocker) { commonDisplaySettingsModel = value; } }
        }

        /// <summary>The factory defaults: backup, records, defaults written, configuration read again.</summary>
        public ActionControlVM FactoryDefault { get; private set; }

        /// <summary>Loads the configuration file named by the parameter.</summary>
        public ICommand LoadConfigurationCommand { get; private set; }

        /// <summary>Switches the device off (reset) or on through its special register.</summary>
        public ICommand SwitchOnOffCommand { get; private set; }

        /// <summary>Makes the support file (GetSupportFileDialogVM) in a dialog over the home tab.</summary>
        public ICommand GetSupportFileCommand { get; private set; }
        #endregion

        #region Constructors
        public ULoggerViewModel(DeviceIdent deviceIdent) : base(deviceIdent)
        {
            // The home tab starts with HomePnl; WasRefreshedDeviceInfoData swaps it to
            // U8415HomePnl for a U8415.
            homeTab = new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderDeviceHome,
                CanClose = false,
                IsSelected = true
            };
            AddTabItem(homeTab);
            // A parameter that is not a string passes a null path.
            LoadConfigurationCommand = new RelayCommand(o => LoadConfigurationFromFile(o as string));
            SwitchOnOffCommand = new RelayCommand(o => SwitchOnOff());
            // The dialog lives on the home tab; the battery button calls WantBattExchangeAction
            // through a delegate.
            GetSupportFileCommand = new RelayCommand(o => homeTab.Dialog = new GetSupportFileDialogVM(StrLocal.GetDiagnosticFileTitle, this) { WantBattExchangeAction = WantBattExchangeAction });
            FactoryDefault = new ULoggerFactoryDefaultVM(this);
        }
        #endregion

        #region Device state
        protected override Process GetSpecificPingProcess()
        {
            return new PingProcess(this);
        }

        /// <summary>
        /// Takes the device's states; a device not read yet (or connected again) has its
        /// configuration and device information read before it counts as connected.
        /// </summary>
        protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // The ping must complete with PingProcessCompletedEventArg, or the cast throws
            // InvalidCastException.
            ULoggerReadCurrentDevStatesResponseData states = ((PingProcess.PingProcessCompletedEventArg)e).ULoggerReadCurrentDevStatesResponseData;
            IsSwitchedOn = states.IsSwitchedOn;
            IsServiceMode = states.IsServiceMode;
            IsAlarm = states.IsAlarm;
            IsAlarmMemory = states.IsAlarmMemory;
            // With a configuration read and a connection, the ping ends here with only the states
            // updated.
            if (DeviceInfoData != null && IsConnect)
            {
                IsGettingDeviceState = false;
                return;
            }

            // Otherwise the configuration is read together with the device information.
            var process = new ReadConfigurationProcess(this, new ULoggerReadConfRequestData { ReadDeviceInfoData = true });
            process.CompletedEvent += (s, e1) =>
            {
                var response = (ULoggerReadConfResponseData)e1.ResponseData;
                deviceInfoBytes = response.DeviceInfoData;
                originalConfData = response.ConfData;
                // The device information must hold at least 238 bytes for these indexes; fw must
                // be set before Decode below, which uses it.
                fw = new FirmwareMelvitiaType(deviceInfoBytes[0], deviceInfoBytes[1], deviceInfoBytes[237], deviceInfoBytes[9]);
                IsOldCommApi = fw.SWApi > TurtleConsts.Instance.SWApiULogger;
                if (IsOldCommApi)
                    OldCommApiCode = OldCommApiCodeEnum.NewerSwApi.ToString();
                // A failed decode leaves DeviceInfoData as it was, yet the device is still marked
                // connected below.
                if (Decode(response, out ConfigurationULogger conf, out _))
                {
                    DeviceInfoData = conf;
                    // A description that is already set is kept.
                    if (string.IsNullOrEmpty(Desc))
                        Desc = conf.DeviceDescription;
                }
                IsConnect = true;
                IsGettingDeviceState = false;
            };
            // A stopped read leaves IsConnect false, so the next completed ping starts the read
            // again.
            process.StoppedEvent += (s, e1) =>
            {
                IsConnect = false;
                IsGettingDeviceState = false;
            };
            process.Start();
        }

        internal override void WasRefreshedDeviceInfoData()
        {
            // The base runs first; the notifications below then refresh the values derived from
            // the new configuration.
            base.WasRefreshedDeviceInfoData();
            OnPropertyChanged("RecordIntervalInfo");
            OnPropertyChanged("HasBatteryToExchange");
            // A U8415 keeps no records: its home has no records' part.
            bool isU8415 = DeviceInfoData != null && DeviceInfoData.Kind == U8415Kind;
            // The panel is swapped only when the kind and the current panel differ: Kind 128 with
            // HomePnl gets U8415HomePnl, Kind 128 with U8415HomePnl keeps it. Nothing is swapped
            // while homeTab is not yet set.
            if (homeTab != null && isU8415 != homeTab.Content is U8415HomePnl)
                Application.Current.Dispatcher.Invoke(() => homeTab.SetContent(isU8415 ? new U8415HomePnl() : (object)new HomePnl()));
        }

        private void SwitchOnOff()
        {
            // The action is the opposite of the last ping's state: a switched-on device is put
            // into reset, a switched-off one into active mode.
            bool off = IsSwitchedOn;
            var request = new ULoggerControlDeviceRequestData
            {
                Action = off ? ULoggerControlDeviceEnum.FastSetDeviceInRESETMode : ULoggerControlDeviceEnum.FastSetDeviceInActiveMode
            };
            RunAndNotify(new SetSpecialRegistryProcess(this, request), off ? StrLocal.FixDevWasSwitchedOff : StrLocal.FixDevWasSwitchedOn,
                off ? StrLocal.FixCannotSwitchOffDevice : StrLocal.FixCannotSwitchOnDevice);
        }

        /// <summary>Opens the ULogger's service dialog (ULoggerMainServiceVM).</summary>
        public override void GoToServiceMode()
        {
            // Only the dialog is opened; no request is sent to the device here.
            ServiceDialogViewModelContainer.Instance.Show(new MainServiceView { DataContext = new ULoggerMainServiceVM(this) });
        }

        /// <summary>Shows that the battery should be exchanged (the support file dialog's battery button).</summary>
        public void WantBattExchangeAction()
        {
            BlockingDialogViewModelContainer.Instance.Show(DialogViewModels.DialogModeEnum.Ok, StrLocal.FixMainDlgRSLoggerBatteryExchangeTitle,
                StrLocal.FixMainDlgRSLoggerBatteryExchangeMessage);
        }
        #endregion

        #region Configuration
        protected override Process Configuration_Download2_InitProcess()
        {
            return new ReadConfigurationProcess(this);
        }

        protected override bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            // The response's clock data, where present, is decoded with the configuration.
            bool isDecoded = Decode((ULoggerReadConfResponseData)confResponseData, out ConfigurationULogger conf, out errorSummary);
            configuration = conf;
            return isDecoded;
        }

        protected override void Configuration_Download7_InitGUI(Configuration configuration)
        {
            ConfigurationGUIController = new ULoggerConfigurationGUIController(ConfigurationViewEnum.Turtle, (ConfigurationULogger)configuration,
                Application.Current.Dispatcher, 0, App.VisionData, true, LogErrorEventHandler,
                ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.UloggerProperties.HasSimpleConfModel.IsAdvancedMode);
        }

        protected override bool Configuration_LoadFromFile2_Decode(MSXEntries msx, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            // The file's configuration block alone is decoded, with no clock data set, using the
            // fw of the last device read.
            bool isDecoded = Decode(new ULoggerReadConfResponseData { ConfData = msx.DevConfBlock.Data }, out ConfigurationULogger conf, out errorSummary);
            configuration = conf;
            return isDecoded;
        }

        protected override void Configuration_LoadFromFile3_InitGUI(Configuration configuration)
        {
            // A loaded file uses the same configuration GUI as a download.
            Configuration_Download7_InitGUI(configuration);
        }

        protected override bool Configuration_SaveToFile(Configuration configuration, string filePath)
        {
            // Into the memory read from the device, as a write does: its e-mail area is kept.
            if (!Configurtaion_Encode(originalConfData, configuration, out byte[] data, out _))
                return false;
            MSXStorage.SaveToFile(GetMSXEntries(filePath, new ULoggerReadConfResponseData { ConfData = data }));
            return true;
        }

        protected override bool Configurtaion_Encode(byte[] originalData, Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
        {
            dataToWrite = originalData == null ? null : (byte[])originalData.Clone();
            // Marked as encoded by the configurator, where Decode reads with the device mark.
            return new ConfigurationBuilderULogger(LogErrorEventHandler, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.Configurator)
                .Encode(configuration, ref dataToWrite, 0, out errorSummary);
        }

        /// <summary>
        /// The write process holds the edit session; a write started without one continues the
        /// session the process opens.
        /// </summary>
        protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
        {
            // Configuration number 0 is used while no configuration is read.
            var process = new WriteConfigurationProcess(this, DeviceInfoULogger == null ? (byte)0 : DeviceInfoULogger.ConfNumber);
            process.StartEditedEvent += (s, e) =>
            {
                // Once the edit session starts, the write data, if any, is tied to the running
                // operation's ticket.
                if (process.WriteConfData != null)
                    process.WriteConfData.AncestorTicket = process.ActualOperation.Ticket;
            };
            return process;
        }

        protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration, bool readMeasuredDataRequested,
            bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
        {
            // writeConfigurationProcess is the base's current write; only a running process in
            // edit mode passes its ticket, otherwise AncestorTicket is null.
            var editing = writeConfigurationProcess as WriteConfigurationProcess;
            return new ULoggerWriteConfRequestData
            {
                AncestorTicket = editing != null && editing.IsRunning && editing.IsEditMode ? editing.ActualOperation.Ticket : (Guid?)null,
                ConfData = dataToWrite,
                SectionsMask = ULoggerProtocol.MemSectionsEnum.Cfg,
                ReadMeasuredDataRequested = readMeasuredDataRequested,
                DeleteMeasuredDataRequested = deleteMeasuredDataRequested
            };
        }

        /// <summary>Decodes a configuration memory (with its clock and number where read from the device).</summary>
        private bool Decode(ULoggerReadConfResponseData response, out ConfigurationULogger conf, out ConfigurationBuilderError errorSummary)
        {
            conf = new ConfigurationULogger();
            var builder = new ConfigurationBuilderULogger(LogErrorEventHandler, ConfigurationBuilderULogger.ConfId_WhoEncodedEnum.Device);
            ULoggerRtcBasicData rtc = response.RtcBasic;
            // A response with no clock data (a file load) decodes without it; otherwise the device
            // time, the service time and the low-voltage flag are passed, the last of these
            // feeding HasBatteryToExchange.
            bool isDecoded = rtc == null
                ? builder.Decode(response.ConfData, 0, conf, fw, out errorSummary)
                : builder.Decode(response.ConfData, 0, conf, rtc.DtDevice, rtc.DtCommService, rtc.LowVoltageDetect, fw, out errorSummary);
            // The number is set even when decoding fails.
            conf.ConfNumber = response.NConf;
            return isDecoded;
        }

        /// <summary>
        /// A file's entries of a configuration read (a factory backup's sections taken into the
        /// builder's layout) with the device's information.
        /// </summary>
        public MSXEntries GetMSXEntries(string fileName, ULoggerReadConfResponseData response)
        {
            byte[] conf = response.ConfData;
            // A factory backup longer than ConfLength is rebuilt into the builder's layout: bytes
            // 0 to 511 stay in place, and the bytes from 4608 fill the rest, ConfLength - 512 of
            // them. The backup must be at least 4608 + ConfLength - 512 bytes long; a shorter or
            // null array is used as it is.
            if (conf != null && conf.Length > ConfigurationBuilderULogger.ConfLength)
            {
                conf = new byte[ConfigurationBuilderULogger.ConfLength];
                Array.Copy(response.ConfData, 0, conf, 0, EmailLength);
                Array.Copy(response.ConfData, SectionsConf, conf, EmailLength, ConfigurationBuilderULogger.ConfLength - EmailLength);
            }
            return new MSXEntriesULogger(fileName, TurtleConsts.Instance.GetPCInfo())
            {
                DevConfBlock = new MSXBlock(1, conf),
                DevInfoBlock = new MSXBlock(1, response.DeviceInfoData ?? deviceInfoBytes),
                RecInfoBlock = new MSXBlock(1, MSXEntriesFactory.GetRawDataForRecInfoBlock(fw, DateTime.Now, TurtleConsts.Instance.ProgramID, ""))
            };
        }
        #endregion

        #region Display
        public override IDisplayProcess GetSpecificDisplayProcess()
        {
            return new DisplayProcess(this);
        }

        public override DisplayViewModel GetDisplayViewModel()
        {
            // The display shares the lazily built CommonDisplaySettingsModel.
            return new ULoggerDisplayViewModel(this, CommonDisplaySettingsModel);
        }

        public override void ResetMinMaxValues(BitArray channels)
        {
            var process = new ClearAllMinMaxValuesProcces(this, channels);
            // The completion and stop handlers are the base's, shared with the other devices.
            process.CompletedEvent += resetAllMinMaxValuesProcess_CompletedEvent;
            process.StoppedEvent += resetAllMinMaxValuesProcess_Stopped;
            process.Start();
        }

        /// <summary>Mutes the alarms until no channel is in alarm.</summary>
        public void Mute()
        {
            RunAndNotify(new MuteAlarmProcess(this), StrLocal.FixMainNotifyMuteCompleted, StrLocal.FixMainNotifyCannotMute);
        }

        /// <summary>Deactivates the alarm memory.</summary>
        public void DeactivateMemoryAlarm()
        {
            RunAndNotify(new DeactivateAlarmMemoryProcess(this), StrLocal.FixMainNotifyDeactiveAlarmCompleted, StrLocal.FixMainNotifyCannotDeactiveAlarm);
        }

        /// <summary>Runs the process, tells its end and reads the device's states again.</summary>
        private void RunAndNotify(Process process, string done, string failed)
        {
            // On success, an information notice is shown and the state is read again, which
            // refreshes the flags the process changed.
            process.CompletedEvent += (s, e) =>
            {
                Notify(ActionLevelEnum.information, done, null);
                GetDeviceState();
            };
            process.StoppedEvent += (s, e) =>
            {
                // A stop without an error shows no notice; a null error gives a warning with no
                // description.
                if (e.StoppedByError)
                    Notify(ActionLevelEnum.warning, failed, e.Error == null ? null : new ExcExplorer(e.Error).UserMessage);
            };
            process.Start();
        }

        #endregion

        #region Records
        public override IRecordProcess GetDownloadRecordsProcess()
        {
            return new DownloadRecordsProcces(this);
        }

        public override Process GetDependentEraseRecordsProcess()
        {
            return new EraseDataMemoryProcces(this);
        }

        public override Process GetDependentClearCounterProcess()
        {
            return new ClearCounterProcces(this);
        }

        /// <summary>The write asked for the records first: they came as its answer.</summary>
        public override void DownloadRecordAfterWriteConfiguration(ProcessCompletedEventArgs processData)
        {
            // The response data of the write process is taken as the downloaded records.
            DownloadRecordsCompleted(processData.ResponseData);
        }

        public override FileViewModel GetFileViewModel(string fileName)
        {
            return FilesRootViewModel.CreateFileViewModel(fileName);
        }
        #endregion
    }
}
