using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Exceptions;
using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.MSXUtils;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Autodownloader;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels;
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels.Dialog;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Types;
using Melvitia.Turtle.Main.CommToService;
using Melvitia.Turtle.Main.Managers;
using Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager;
using UriahCommon.Enums;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    /// <summary>
    /// A device in the desktop tree: its identity and connection state, the ping that keeps the
    /// state fresh, logging, and the configuration flow (download, decode and show a configuration,
    /// load it from a file, encode and write it, save it to a file) whose device-specific steps the
    /// subclasses give by number.
    /// </summary>
    public abstract class DeviceViewModel : ItemViewModel, IDisposable
    {
        #region Variables
        private int? serialNumber;
        private string desc;
        private bool isConnect;
        private bool isGettingDeviceState;
        private bool isForcedDisconnected;
        private bool isOtherCustID;
        private bool writingConf;
        private DateTime connectedSince;
        private bool isAutodownload;
        private bool isOldCommApi;
        private int? deviceId;
        private DeviceRightsEnum deviceRights;
        private Configuration deviceInfoData;
        private ConfigurationGUIController configurationGUIController;
        protected Process writeConfigurationProcess;
        protected byte[] originalConfData;
        /// <summary>The configuration tab, while one is open.</summary>
        internal SimpleTabItemViewModel configurationTab;
        /// <summary>The device's firmware, from its ping or its device information (the service dialogs read it).</summary>
        protected internal FirmwareMelvitiaType fw;
        #endregion

        #region Properties
        /// <summary>How the device is reached; the service runs operations for this ident.</summary>
        public DeviceIdent CommunicationIdent { get; private set; }

        public int? SerialNumber
        {
            get { return serialNumber; }
            set
            {
                if (serialNumber != value)
                {
                    serialNumber = value;
                    OnPropertyChanged("SerialNumber");
                }
            }
        }

        /// <summary>The name the user gave the device.</summary>
        public string Desc
        {
            get { return desc; }
            set
            {
                if (desc != value)
                {
                    desc = value;
                    OnPropertyChanged("Desc");
                    NewDeviceNameEvent?.Invoke(this, new NewDeviceNameEventArgs(value));
                }
            }
        }

        /// <summary>The device's id in the cloud, once the cloud knows it.</summary>
        public int? DeviceId
        {
            get { return deviceId; }
            set { deviceId = value; OnPropertyChanged("DeviceId"); }
        }

        /// <summary>The signed-in account's rights on the device in the cloud.</summary>
        public DeviceRightsEnum DeviceRights
        {
            get { return deviceRights; }
            set { deviceRights = value; OnPropertyChanged("DeviceRights"); }
        }

        /// <summary>The configuration last read from the device.</summary>
        public Configuration DeviceInfoData
        {
            get { return deviceInfoData; }
            set
            {
                deviceInfoData = value;
                OnPropertyChanged("DeviceInfoData");
                WasRefreshedDeviceInfoData();
            }
        }

        public bool IsConnect
        {
            get { return isConnect; }
            set
            {
                if (isConnect == value)
                    return;
                isConnect = value;
                OnPropertyChanged("IsConnect");
                if (value)
                {
                    connectedSince = DateTime.Now;
                    ReconnectEvent?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>The ping process runs now.</summary>
        public bool IsGettingDeviceState
        {
            get { return isGettingDeviceState; }
            protected set { isGettingDeviceState = value; OnPropertyChanged("IsGettingDeviceState"); }
        }

        /// <summary>The user disconnected the device; the ping leaves it alone.</summary>
        public bool IsForcedDisconnected
        {
            get { return isForcedDisconnected; }
            set { isForcedDisconnected = value; OnPropertyChanged("IsForcedDisconnected"); }
        }

        /// <summary>
        /// The program holds the connection only for the time the device type's connection settings
        /// give; then the device is disconnected until the user connects it again.
        /// </summary>
        public bool IsControlledConnection
        {
            get
            {
                DeviceConnectionSettingsModel settings = ConnectionSettings;
                return settings != null && settings.IsControlledConnection;
            }
        }

        /// <summary>How long the device has been connected.</summary>
        public TimeSpan ConnectionTime
        {
            get { return IsConnect ? DateTime.Now - connectedSince : TimeSpan.Zero; }
        }

        /// <summary>The autodownloader's configuration holds the device.</summary>
        public bool IsAutodownload
        {
            get { return isAutodownload; }
            private set
            {
                if (isAutodownload != value)
                {
                    isAutodownload = value;
                    OnPropertyChanged("IsAutodownload");
                }
            }
        }

        /// <summary>The device speaks another communication API than the program knows.</summary>
        public bool IsOldCommApi
        {
            get { return isOldCommApi; }
            set { isOldCommApi = value; OnPropertyChanged("IsOldCommApi"); }
        }

        /// <summary>Why the API is not known (an OldCommApiCodeEnum name).</summary>
        public string OldCommApiCode { get; set; }

        /// <summary>The device belongs to another customer's ident.</summary>
        public bool IsOtherCustID
        {
            get { return isOtherCustID; }
            set { isOtherCustID = value; OnPropertyChanged("IsOtherCustID"); }
        }

        /// <summary>The role of the user of the program.</summary>
        public UserRoleEnum UserRole { get; set; }

        /// <summary>A configuration is being written.</summary>
        public bool WritingConf
        {
            get { return writingConf; }
            set { writingConf = value; OnPropertyChanged("WritingConf"); }
        }

        /// <summary>The configuration shown in the configuration tab.</summary>
        public ConfigurationGUIController ConfigurationGUIController
        {
            get { return configurationGUIController; }
            set
            {
                if (configurationGUIController != null)
                    configurationGUIController.MainViewModel.ConfigrationChangedMsgEvent -= configuration_StateChanged;
                configurationGUIController = value;
                if (configurationGUIController != null)
                    configurationGUIController.MainViewModel.ConfigrationChangedMsgEvent += configuration_StateChanged;
                OnPropertyChanged("ConfigurationGUIController");
            }
        }

        public ICommand DownloadConfigurationCommand { get; private set; }
        public ICommand WriteConfigurationCommand { get; private set; }
        public ICommand SaveConfigurationCommand { get; private set; }
        public ICommand CloseConfigurationCommand { get; private set; }

        /// <summary>Ends a forced disconnection (ForcedDisconnectionPnl): the device is pinged again.</summary>
        public ICommand ConnectCommand { get; private set; }

        /// <summary>
        /// Add and edit of the device's autodownload: both open AutodownloaderForDeviceDialogVM,
        /// which adds the device or edits it as the autodownloader's configuration holds it.
        /// </summary>
        public ICommand AddToAutodownloadCommand { get; private set; }
        public ICommand EditAutodownloadCommand { get; private set; }

        /// <summary>GoToServiceMode, where the program was started with the service switch.</summary>
        public ICommand ServiceModeCommand { get; private set; }

        /// <summary>Opens the wizard that edits the device's connection (the EditDevice tab).</summary>
        public ICommand EditDeviceCommand { get; private set; }

        public abstract DevType Type { get; }
        public abstract string Model { get; }
        public abstract string PicturePath { get; }
        public abstract string RecordIntervalInfo { get; }
        public abstract bool IsFullLicence { get; }
        public abstract DeviceSerieEnum? SerieId { get; }
        public abstract string KeyIdent { get; }
        public virtual bool IsMelvitiaCloud { get { return false; } }

        /// <summary>The connection settings of the device's type, from the program settings.</summary>
        private DeviceConnectionSettingsModel ConnectionSettings
        {
            get
            {
                PropertiesByDeviceModel properties = ProgramSettingsContainer.ProgramSettings == null ? null : ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel;
                if (properties == null)
                    return null;
                DevicePropertiesModel device;
                switch (Type)
                {
                    case DevType.ULogger: device = properties.UloggerProperties; break;
                    case DevType.Multilogger: device = properties.MultiloggerProperties; break;
                    case DevType.RSLogger: device = properties.RSloggerProperties; break;
                    case DevType.Commeter: device = properties.CommeterProperties; break;
                    case DevType.LoraSensor: device = properties.LoraSensorProperties; break;
                    case DevType.Sigfox: device = properties.SgxSensorProperties; break;
                    default: device = null; break;
                }
                return device == null ? null : device.ConnectionSettingsModel;
            }
        }

        /// <summary>The configuration read from the device is kept in a file before it is edited.</summary>
        protected abstract bool WantToOrigConfToFile { get; }
        #endregion

        #region Constructors
        protected DeviceViewModel(DeviceIdent deviceIdent)
        {
            CommunicationIdent = deviceIdent;
            DownloadConfigurationCommand = new RelayCommand(o => DownloadConfiguration());
            WriteConfigurationCommand = new RelayCommand(o => WriteConfiguration(ConfigruationSourceTypeEnum.device));
            SaveConfigurationCommand = new RelayCommand(o => SaveConfigurationToFile(o as string));
            CloseConfigurationCommand = new RelayCommand(o => CloseConfiguration());
            ConnectCommand = new RelayCommand(o =>
            {
                IsForcedDisconnected = false;
                ManagerDevice.NewDevice();
            });
            AddToAutodownloadCommand = EditAutodownloadCommand = new RelayCommand(o => AutodownloaderForDeviceDialogVM.Show(this));
            ServiceModeCommand = new RelayCommand(o => GoToServiceMode(), o => App.VisionData.IsServiceMode);
            EditDeviceCommand = new RelayCommand(o => EditDevice());
        }
        #endregion

        #region Device state
        /// <summary>
        /// Pings the device and reads its state unless a ping runs already or the user disconnected
        /// it.
        /// </summary>
        public void GetDeviceState()
        {
            if (IsGettingDeviceState || IsForcedDisconnected || IsDisposing)
                return;

            Process pingProcess;
            try
            {
                pingProcess = GetSpecificPingProcess();
            }
            catch (InvalidOperationException)
            {
                // A device of a type the program doesn't know (UnknownDeviceViewModel) has no ping;
                // ManagerDevice asks every device in the background, so it stays unconnected.
                IsConnect = false;
                return;
            }
            IsGettingDeviceState = true;
            pingProcess.CompletedEvent += pingProcess_CompletedEvent;
            pingProcess.StoppedEvent += pingProcess_StoppedEvent;
            pingProcess.Start();
        }

        /// <summary>The device's own ping process (an IPingProcess).</summary>
        protected abstract Process GetSpecificPingProcess();

        /// <summary>
        /// The device answered the ping: the subclass takes the state data, then sets IsConnect and
        /// clears IsGettingDeviceState.
        /// </summary>
        protected abstract void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e);

        private void pingProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            if (e.StoppedByError)
            {
                IsConnect = false;
                if (e.Error != null)
                    Logging(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorInPingProcessStoppedEvent + new ExcExplorer(e.Error).FullDebug);
            }
            IsGettingDeviceState = false;
        }

        /// <summary>
        /// Ends a ping: where no configuration is held or the connection had dropped, the device's
        /// configuration is read and kept as DeviceInfoData (its description as Desc) and the
        /// device is connected; a read that fails leaves it unconnected.
        /// </summary>
        protected void ReadDeviceInfo()
        {
            if (DeviceInfoData != null && IsConnect)
            {
                IsGettingDeviceState = false;
                return;
            }
            Process process = Configuration_Download2_InitProcess();
            process.CompletedEvent += (s, e) =>
            {
                Configuration configuration;
                ConfigurationBuilderError errorSummary;
                if (e.ResponseData is IReadConfResponseData data && Configuration_Download3_Decode(data, out configuration, out errorSummary))
                {
                    DeviceInfoData = configuration;
                    Desc = configuration.DeviceDescription;
                    IsConnect = true;
                }
                IsGettingDeviceState = false;
            };
            process.StoppedEvent += (s, e) =>
            {
                IsConnect = false;
                IsGettingDeviceState = false;
            };
            process.Start();
        }

        /// <summary>
        /// Shows the connection time; a controlled connection held for its time is disconnected.
        /// </summary>
        public void RefreshConnectionTime()
        {
            if (!IsConnect)
                return;
            OnPropertyChanged("ConnectionTime");

            DeviceConnectionSettingsModel settings = ConnectionSettings;
            if (settings != null && settings.IsControlledConnection && settings.HowLongHoldConnectionTime > TimeSpan.Zero
                && ConnectionTime >= settings.HowLongHoldConnectionTime)
            {
                IsForcedDisconnected = true;
                IsConnect = false;
            }
        }

        /// <summary>
        /// Reads whether the autodownloader's configuration as loaded or saved holds the device (an
        /// edit not yet applied doesn't count; that copy is never changed in place).
        /// </summary>
        public void RefreshAutodownloadState()
        {
            IsAutodownload = AutodownloaderConfigurator.Instance.GetOrigConf().DeviceConfs
                .Any(w => w.DevIdent.ConnIdent.EqualsConn(CommunicationIdent.ConnIdent));
        }

        /// <summary>Called when DeviceInfoData changed.</summary>
        internal virtual void WasRefreshedDeviceInfoData()
        {
            OnPropertyChanged("Model");
        }

        /// <summary>Switches the device to its service mode; a device without one does nothing.</summary>
        public virtual void GoToServiceMode()
        {
        }

        /// <summary>Opens the device's EditDevice tab (DeviceDetailViewModel in the state Edit), or selects it.</summary>
        private void EditDevice()
        {
            IsSelected = true;
            TabItemViewModel tab = GetDesktopByType(DesktopItemTypeEnum.EditDevice);
            if (tab != null)
            {
                SelectedTab = tab;
                return;
            }
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.EditDevice, new WizardView { DataContext = new DeviceDetailViewModel(this) }, false)
            {
                HeaderTitle = StrLocal.FixMainCmdEditDevice,
                IsSelected = true,
                CanClose = true
            });
        }

        /// <summary>
        /// The device is reached at connIdent from now on: it counts as disconnected until it
        /// answers the ping there.
        /// </summary>
        internal void ChangeConnection(ConnectionIdent connIdent)
        {
            CommunicationIdent.ConnIdent = connIdent;
            IsConnect = false;
            ManagerDevice.NewDevice();
        }
        #endregion

        #region Cloud
        /// <summary>
        /// Asks the cloud for a cloud device's id and the signed-in account's rights on it (by its
        /// series and key). Not signed in, or not answered, the device has neither.
        /// </summary>
        public async void MelvitiaCloudCommonChecking()
        {
            if (!IsMelvitiaCloud || !SerieId.HasValue)
                return;

            DeviceRightsResultModel result = await MelvitiaCloudManager.CheckDeviceRightsAsync(SerieId.Value, KeyIdent, LogErrorEventHandler);
            DeviceId = result.DeviceId;
            DeviceRights = result.DeviceRights;
        }
        #endregion

        #region Logging
        /// <summary>Logs a message about the device.</summary>
        public void Logging(LogTypeEnum type, string message)
        {
            FileLog.Instance.Append(type, FileLog.DeviceViewModelToLogString(this) + ": " + message);
        }

        /// <summary>Logs what the configuration builders and GUI report.</summary>
        public void LogErrorEventHandler(object sender, LogMessageEventArgs e)
        {
            Logging(e.LogType, e.Message);
        }
        #endregion

        #region Configuration: download
        /// <summary>Reads the configuration from the device and shows it.</summary>
        public void DownloadConfiguration()
        {
            Process process = Configuration_Download2_InitProcess();
            if (process == null)
                return;

            SetWaitingPnl(DesktopItemTypeEnum.Configuration, StrLocal.FixMainConfigGettingData);
            process.CompletedEvent += downloadConfigurationProcess_Completed;
            process.StoppedEvent += downloadConfigurationProcess_Stopped;
            process.Start();
        }

        /// <summary>The process that reads the configuration (an IReadConfProcess), or null.</summary>
        protected abstract Process Configuration_Download2_InitProcess();

        /// <summary>Decodes the configuration that the device sent.</summary>
        protected abstract bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Configuration configuration, out ConfigurationBuilderError errorSummary);

        /// <summary>Makes ConfigurationGUIController for the configuration read from the device.</summary>
        protected abstract void Configuration_Download7_InitGUI(Configuration configuration);

        /// <summary>
        /// The configuration came: it is decoded, kept as DeviceInfoData (and in a file where the
        /// device wants it) and shown in the configuration tab.
        /// </summary>
        internal void downloadConfigurationProcess_Completed(object sender, ProcessCompletedEventArgs e)
        {
            IReadConfResponseData responseData = e.ResponseData as IReadConfResponseData;
            Configuration configuration;
            ConfigurationBuilderError errorSummary;
            if (responseData == null || !Configuration_Download3_Decode(responseData, out configuration, out errorSummary))
            {
                RemoveWaitingPnl();
                Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyDownloadConfigUnsuccessful, StrLocal.FixMainDecodeErrors);
                return;
            }

            originalConfData = responseData.ConfData;
            DeviceInfoData = configuration;
            if (WantToOrigConfToFile)
                Configuration_SaveToFile(configuration, OriginalConfFileName());

            // The tab edits a configuration of its own: DeviceInfoData stays the device's, which a
            // write compares the edited one with (IsNeedEraseRecord).
            Configuration_Download3_Decode(responseData, out Configuration shown, out errorSummary);
            InvokeOnWindow(() =>
            {
                Configuration_Download7_InitGUI(shown);
                ShowConfiguration(DesktopItemTypeEnum.Configuration, StrLocal.FixMainConfTabHeaderTitle);
            });
            RemoveWaitingPnl();
            Notify(ActionLevelEnum.information, StrLocal.FixMainNotifyDownloadConfigCompleted, StrLocal.FixMainNotifyDownloadConfigCompletedDescription);
        }

        private void downloadConfigurationProcess_Stopped(object sender, ProcessStoppedEventArgs e)
        {
            RemoveWaitingPnl();
            if (e.StoppedByError)
            {
                IsConnect = false;
                Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyDownloadConfigUnsuccessful,
                    e.Error == null ? StrLocal.FixMainNotifyDownloadConfigUnuccessfulDescription : new ExcExplorer(e.Error).UserMessage);
            }
        }
        #endregion

        #region Configuration: file
        /// <summary>Loads a configuration file of the device and shows it.</summary>
        public bool LoadConfigurationFromFile(string filePath)
        {
            MSXEntries msx;
            Configuration configuration;
            ConfigurationBuilderError errorSummary;
            try
            {
                MSXStorage.LoadFromFile(filePath, out msx);
            }
            catch (Exception ex)
            {
                Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyCannotOpenFile, new ExcExplorer(ex).UserMessage);
                return false;
            }

            if (!Configuration_LoadFromFile2_Decode(msx, out configuration, out errorSummary))
            {
                Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyCannotDecodeFile, StrLocal.FixMainNotifyCannotDecodeFileDescription1);
                return false;
            }

            InvokeOnWindow(() =>
            {
                Configuration_LoadFromFile3_InitGUI(configuration);
                ShowConfiguration(DesktopItemTypeEnum.Configuration, StrLocal.FixMainConfTabFromFileHeaderTitle);
            });
            return true;
        }

        /// <summary>Decodes a configuration file of the device; a device without files decodes none.</summary>
        protected virtual bool Configuration_LoadFromFile2_Decode(MSXEntries msx, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            configuration = null;
            errorSummary = null;
            return false;
        }

        /// <summary>Makes ConfigurationGUIController for the configuration loaded from a file.</summary>
        protected virtual void Configuration_LoadFromFile3_InitGUI(Configuration configuration)
        {
        }

        /// <summary>Saves the configuration to the file; a device without files saves none.</summary>
        protected virtual bool Configuration_SaveToFile(Configuration configuration, string filePath)
        {
            return false;
        }

        /// <summary>Saves the shown configuration to the file.</summary>
        public void SaveConfigurationToFile(string filePath)
        {
            if (ConfigurationGUIController == null || string.IsNullOrEmpty(filePath))
                return;
            if (Configuration_SaveToFile(ConfigurationGUIController.Configuration, filePath))
                Notify(ActionLevelEnum.information, StrLocal.FixMainNotifyConfigWrittenToFile, filePath);
        }
        #endregion

        #region Configuration: edit mode and write
        /// <summary>
        /// The shown configuration went to edit or view: a device with an edit mode is held in it
        /// by its write process while the user edits.
        /// </summary>
        private void configuration_StateChanged(object sender, ConfigrationChangedMsgEventArgs e)
        {
            if (e.State == ConfigrationChangedMsgEventArgs.ConfigrationStateEnum.Edit)
                StartEditMode();
            else if (IsEditModeProcessRunning && !WritingConf)
                writeConfigurationProcess.Stop();
        }

        private bool IsEditModeProcessRunning
        {
            get { return writeConfigurationProcess is IConfigurationWithEditModeProcess && writeConfigurationProcess.IsRunning; }
        }

        private void StartEditMode()
        {
            if (IsEditModeProcessRunning)
                return;

            Process process = Configuration_Write_InitProcess(ConfigruationSourceTypeEnum.device);
            if (!(process is IConfigurationWithEditModeProcess))
                return;

            SetWaitingPnl(DesktopItemTypeEnum.Configuration, StrLocal.FixMainConfigStartingEditMode);
            ((IConfigurationWithEditModeProcess)process).StartEditedEvent += (s, e) =>
            {
                RemoveWaitingPnl();
                // The device holds another configuration than the edited one: it is shown instead.
                if (e.NewConf && e.ResponseData is IReadConfResponseData)
                {
                    Logging(LogTypeEnum.Message, StrLocal.FixMainNotifyAutoLeftConfig);
                    ConfigurationGUIController.MainViewModel.State = ConfigrationChangedMsgEventArgs.ConfigrationStateEnum.View;
                    downloadConfigurationProcess_Completed(s, e);
                }
            };
            StartWriteProcess(process);
        }

        /// <summary>
        /// Encodes the shown configuration and writes it to the device: through the running edit
        /// mode, or by a new write process. Where the new configuration needs the records erased,
        /// the user is asked first and the records are downloaded before the write.
        /// </summary>
        public void WriteConfiguration(ConfigruationSourceTypeEnum confSource)
        {
            if (ConfigurationGUIController == null || WritingConf)
                return;

            Configuration configuration = ConfigurationGUIController.Configuration;
            byte[] dataToWrite;
            ConfigurationBuilderError errorSummary;
            if (!Configurtaion_Encode(originalConfData, configuration, out dataToWrite, out errorSummary))
            {
                Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyCannotApplyConfigNow, StrLocal.FixMainDecodeErrors);
                return;
            }

            bool eraseRecords = this is IRecordsDevice && DeviceInfoData != null && configuration.IsNeedEraseRecord(DeviceInfoData);
            if (eraseRecords && BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                    StrLocal.FixMainDlgEraseDataAfterConfWriteReqTitle, StrLocal.FixMainDlgEraseDataAfterConfWriteReqMessage) != DialogResultEnum.Yes)
                return;

            OpRequestData requestData = Configuration_Write_SetRequestData(dataToWrite, configuration, eraseRecords, eraseRecords, confSource);
            WritingConf = true;
            SetWaitingPnl(DesktopItemTypeEnum.Configuration, StrLocal.FixMainConfigWritingData);
            if (confSource == ConfigruationSourceTypeEnum.device && IsEditModeProcessRunning)
            {
                ((IWriteConfigurationProcess)writeConfigurationProcess).SetWriteConfData(requestData);
                return;
            }

            Process process = Configuration_Write_InitProcess(confSource);
            if (process is IWriteConfigurationProcess)
                ((IWriteConfigurationProcess)process).SetWriteConfData(requestData);
            StartWriteProcess(process);
        }

        private void StartWriteProcess(Process process)
        {
            writeConfigurationProcess = process;
            process.CompletedEvent += (s, e) => WriteConfigurationCompleted(e);
            process.StoppedEvent += writeConfigurationProcess_Stopped;
            process.Start();
        }

        /// <summary>Encodes the configuration into the device's memory image; by default it is not encoded.</summary>
        protected virtual bool Configurtaion_Encode(byte[] originalData, Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
        {
            dataToWrite = null;
            errorSummary = null;
            return false;
        }

        /// <summary>The process that writes the configuration.</summary>
        protected abstract Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource);

        /// <summary>The request data of the write.</summary>
        protected abstract OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration, bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource);

        /// <summary>
        /// The configuration was written (a write process completes only by writing; a write
        /// process may itself have cleared WritingConf by now): it is read again.
        /// </summary>
        protected virtual void WriteConfigurationCompleted(ProcessCompletedEventArgs processData)
        {
            WritingConf = false;
            RemoveWaitingPnl();
            Notify(ActionLevelEnum.information, StrLocal.FixMainNotifyConfigWrittenSuccessful, null);
            if (ConfigurationGUIController != null)
                ConfigurationGUIController.MainViewModel.State = ConfigrationChangedMsgEventArgs.ConfigrationStateEnum.View;
            DownloadConfiguration();
        }

        private void writeConfigurationProcess_Stopped(object sender, ProcessStoppedEventArgs e)
        {
            WritingConf = false;
            RemoveWaitingPnl();
            if (e.StoppedByError)
                Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyCannotApplyConfigNow,
                    e.Error == null ? StrLocal.FixMainDlgDeviceDisconnectRepeatOperation : new ExcExplorer(e.Error).UserMessage);
        }

        /// <summary>Closes the configuration tab.</summary>
        public void CloseConfiguration()
        {
            CloseConfiguration(configurationTab, ConfigurationGUIController, true);
        }

        /// <summary>
        /// Leaves the configuration: an edit mode on the device ends, the controller goes; the tab
        /// is removed, or kept for the configuration that comes next.
        /// </summary>
        internal void CloseConfiguration(TabItemViewModel confTab, ConfigurationGUIController controller, bool removeTab)
        {
            if (controller != null && controller.MainViewModel.IsEditMode)
                CommWithSerManager.Instance.StopProcess(this, typeof(IConfigurationWithEditModeProcess));
            if (controller == ConfigurationGUIController)
                ConfigurationGUIController = null;
            if (removeTab && confTab != null)
            {
                RemoveTabItem(confTab);
                if (confTab == configurationTab)
                    configurationTab = null;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The backup file of the configuration read from the device: in the device's folder of the
        /// data folder (or the data folder itself), named by serial number and time, with the
        /// backup postfix before the extension.
        /// </summary>
        private string OriginalConfFileName()
        {
            string dataFolder = ProgramSettingsContainer.ProgramSettings.DataFolder;
            string folder = MSXEntries.MakePath(dataFolder, SerialNumber.GetValueOrDefault());
            if (!Directory.Exists(folder))
                folder = dataFolder;
            string fileName = MSXEntries.MakeFileName(SerialNumber.GetValueOrDefault(), DateTime.Now);
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + "_" + StrLocal.FixServiceBackupConfigurationFilePostfix + Path.GetExtension(fileName));
        }

        private void ShowConfiguration(DesktopItemTypeEnum type, string headerTitle)
        {
            if (configurationTab != null && tabs.Contains(configurationTab))
            {
                configurationTab.SetContent(ConfigurationGUIController.MainView);
                configurationTab.HeaderTitle = headerTitle;
                SelectedTab = configurationTab;
                return;
            }
            configurationTab = new SimpleTabItemViewModel(type, ConfigurationGUIController.MainView) { HeaderTitle = headerTitle, IsSelected = true, CanClose = true };
            AddTabItem(configurationTab);
        }

        /// <summary>Adds a notice of the device to the notify centre.</summary>
        protected internal void Notify(ActionLevelEnum level, string title, string description)
        {
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(level, title, description) { DeviceDesc = Desc });
        }

        private static void InvokeOnWindow(Action action)
        {
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(action);
            else
                action();
        }

        public override string ToString()
        {
            return FileLog.DeviceViewModelToLogString(this);
        }

        /// <summary>Stops every running process of the device.</summary>
        public override void Dispose()
        {
            CommWithSerManager.Instance.StopProcess(this, typeof(Process));
            ConfigurationGUIController = null;
            base.Dispose();
        }
        #endregion

        #region Events
        /// <summary>The device connected again after it was lost.</summary>
        public event EventHandler ReconnectEvent;

        /// <summary>The user renamed the device.</summary>
        public event NewDeviceNameEventHandler NewDeviceNameEvent;
        #endregion
    }

    /// <summary>Handles NewDeviceNameEvent.</summary>
    public delegate void NewDeviceNameEventHandler(object sender, NewDeviceNameEventArgs e);

    /// <summary>The device's new name.</summary>
    public class NewDeviceNameEventArgs : EventArgs
    {
        public string Desc { get; private set; }

        public NewDeviceNameEventArgs(string desc)
        {
            Desc = desc;
        }
    }
}
