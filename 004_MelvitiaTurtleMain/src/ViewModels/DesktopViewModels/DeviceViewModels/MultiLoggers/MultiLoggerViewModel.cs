/*
 * Drives one multilogger from the devices' tree. The base device classes call the overridden hooks
 * here to get the ping, configuration read and write, display, record and counter processes, and
 * this class supplies the multilogger's own parts. Configuration images are decoded and encoded
 * with ConfigurationBuilderMultilogger. Downloads and files use sections 1 to 6, while
 * WithConfiguration reads only pages 1 to 4 when no configuration is held. The decoded
 * configuration is kept in DeviceInfoData, which the PIN-protected alarm and min/max actions, the
 * write's configuration number and the channel list all read. SetChannelsSettings rebuilds the
 * channel list from that configuration, or from a display reading's configuration and values when
 * one is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display;
using Melvitia.Display.Models;
using Melvitia.Display.MultiLoggers;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Models.MultiLoggers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.MultiLoggers;
using Melvitia.Types;
using Melvitia.Utils;
using UriahCommon.Enums;
using FloatStateEnum = Melvitia.Utils.ConvertUtils.FloatStateEnum;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    /// <summary>
    /// A multilogger in the devices' tree: its configuration (EEPROM sections 1 and 2, decoded by
    /// ConfigurationBuilderMultilogger; edited while the device holds the edit session, written,
    /// saved to and loaded from a file), its records and counter, its display and custom-display
    /// channels, its min/max values and alarms (behind the PIN dialog where the configuration
    /// protects them) and its service mode.
    /// </summary>
    public class MultiLoggerViewModel : DeviceWithDisplayAndRecordsViewModel
    {
        #region Variables
        /// <summary>
        /// Built lazily by the CommonDisplaySettingsModel getter; a value set from outside replaces
        /// it, and then no default is built.
        /// </summary>
        private CommonDisplaySettingsModel commonDisplaySettingsModel;
        /// <summary>
        /// Backing field of IsServiceMode; while it is true, GoToServiceMode starts nothing.
        /// </summary>
        private bool isServiceMode;
        #endregion

        #region Properties
        public override DevType Type => DevType.Multilogger;

        /// <summary>
        /// Empty until device info is held; otherwise the device kind is cast to ushort to look up
        /// its type name.
        /// </summary>
        public override string Model => DeviceInfoData == null ? "" : App.VisionData.DeviceTypesNames.GetName((ushort)DeviceInfoData.Kind);

        public override string PicturePath => "";

        /// <summary>
        /// Only a decoded multilogger configuration gives an interval; for example, a
        /// RecordInterval of 60 shows as "60 s". Any other device info gives an empty string.
        /// </summary>
        public override string RecordIntervalInfo => DeviceInfoData is ConfigurationMultiLogger ? ((ConfigurationMultiLogger)DeviceInfoData).RecordInterval + " s" : "";

        /// <summary>
        /// The licence depends on the activation of the multilogger software subject, not on the
        /// connected device.
        /// </summary>
        public override bool IsFullLicence => TurtleCwl.Instance.IsActivated(TurtleSubjectEnum.VisionSwMultilogger);

        public override DeviceSerieEnum? SerieId => null;

        public override string KeyIdent => null;

        protected override bool WantToOrigConfToFile => false;

        public override bool HasCounter => true;

        /// <summary>The device is held in its service mode (EnterServiceModeProcess).</summary>
        public bool IsServiceMode
        {
            get { return isServiceMode; }
            // The change notification is raised on every set, even when the value does not change.
            set { isServiceMode = value; OnPropertyChanged("IsServiceMode"); }
        }

        /// <summary>The device's own display: the multiloggers' default refresh and graph range.</summary>
        public override CommonDisplaySettingsModel CommonDisplaySettingsModel
        {
            get
            {
                // Built on first read from the program-wide multilogger defaults: a shared
                // settings model with the default refresh interval, the default graph range, and
                // DeviceInfoData as it stands at that moment, possibly null.
                if (commonDisplaySettingsModel == null)
                {
                    var defaults = ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.MultiloggerProperties.DisplaySettingsModel;
                    commonDisplaySettingsModel = new CommonDisplaySettingsModel(new SharedDeviceDisplaySettingsModel(defaults.DefaultRefreshInterval), Type,
                        defaults.DefaultGraphRange, DeviceInfoData);
                }
                return commonDisplaySettingsModel;
            }
            set { commonDisplaySettingsModel = value; }
        }

        /// <summary>Loads the configuration file (the parameter, its path) and shows it.</summary>
        public ICommand LoadConfigurationCommand { get; private set; }
        #endregion

        #region Constructors
        public MultiLoggerViewModel(DeviceIdent deviceIdent) : base(deviceIdent)
        {
            // The home tab is added first and starts selected.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderDeviceHome, IsSelected = true });
            // A command parameter that is not a string reaches LoadConfigurationFromFile as null.
            LoadConfigurationCommand = new RelayCommand(o => LoadConfigurationFromFile(o as string));
        }
        #endregion

        #region Device state
        protected override Process GetSpecificPingProcess()
        {
            return new PingProcess(this);
        }

        /// <summary>The device answered (its configuration is held now): it is connected.</summary>
        protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // The completion arguments are cast to the ping process's own type. The firmware kept
            // here is later written into saved files by SaveSpecifyConfToFile.
            fw = ((PingProcess.PingProcessCompletedEventArg)e).Firmware;
            IsConnect = true;
            IsGettingDeviceState = false;
        }

        /// <summary>
        /// Holds the multilogger in its service mode while the service dialog is open (closing it
        /// stops the process).
        /// </summary>
        public override void GoToServiceMode()
        {
            // A second call while in service mode neither starts another process nor opens another
            // dialog.
            if (IsServiceMode)
                return;
            EnterServiceModeProcess process = new EnterServiceModeProcess(this);
            // The process is started before the dialog opens, and the dialog's view model receives
            // it so that closing the dialog can stop it.
            process.Start();
            ServiceDialogViewModelContainer.Instance.Show(new MainServiceView { DataContext = new MainServiceViewModel(this, process) });
        }

        internal override void WasRefreshedDeviceInfoData()
        {
            // The base handling runs first. Then the interval text is refreshed, and the channel
            // list is rebuilt from the held configuration without a reading, so every channel
            // shows as not measured.
            base.WasRefreshedDeviceInfoData();
            OnPropertyChanged("RecordIntervalInfo");
            SetChannelsSettings(null);
        }
        #endregion

        #region Configuration
        /// <summary>The configuration in the memory of a read (sections as read); null when it doesn't decode.</summary>
        internal ConfigurationMultiLogger Decode(IReadConfResponseData confResponseData, EepromSectionsEnum sections)
        {
            // Null response data gives null without calling the builder; this overload discards
            // the error summary of a failed decode.
            ConfigurationBuilderError errorSummary;
            return confResponseData == null ? null : Decode(confResponseData.ConfData, sections, out errorSummary);
        }

        private ConfigurationMultiLogger Decode(byte[] data, EepromSectionsEnum sections, out ConfigurationBuilderError errorSummary)
        {
            // Each decode uses a fresh configuration and builder. The builder's log messages go to
            // LogErrorEventHandler, and decoding starts at offset 0 of data for only the sections
            // asked for.
            var configuration = new ConfigurationMultiLogger();
            var builder = new ConfigurationBuilderMultilogger();
            builder.LogMessageEvent += LogErrorEventHandler;
            ConfigurationBuilderMultiloggerError error;
            bool decoded = builder.Decode(data, 0, configuration, sections, out error);
            errorSummary = error;
            // A failed decode yields null; the reason reaches the caller only through
            // errorSummary.
            return decoded ? configuration : null;
        }

        /// <summary>
        /// Runs action with the multilogger's configuration: the one held, else pages 1 to 4 read
        /// from the device first.
        /// </summary>
        public void WithConfiguration(Action<ConfigurationMultiLogger> action)
        {
            // A held configuration runs the action at once, before this method returns.
            ConfigurationMultiLogger configuration = DeviceInfoData as ConfigurationMultiLogger;
            if (configuration != null)
            {
                action(configuration);
                return;
            }
            // Otherwise only pages 1 to 4 are read, and the configuration kept afterwards is
            // decoded from those pages alone.
            Process process = new ReadConfigurationProcess(this, EepromSectionsEnum.page1_4);
            process.CompletedEvent += (s, e) =>
            {
                configuration = Decode(e.ResponseData as IReadConfResponseData, EepromSectionsEnum.page1_4);
                // A read that does not decode leaves DeviceInfoData unchanged and never runs the
                // action.
                if (configuration == null)
                    return;
                // Keeping the decoded configuration makes later calls run the action
                // synchronously.
                DeviceInfoData = configuration;
                action(configuration);
            };
            process.Start();
        }

        protected override Process Configuration_Download2_InitProcess()
        {
            // Full downloads read sections 1 to 6, more than the on-demand read in
            // WithConfiguration.
            return new ReadConfigurationProcess(this, EepromSectionsEnum.section1_6);
        }

        protected override bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            // Decodes sections 1 to 6 and reports success by whether a configuration came back.
            configuration = Decode(confResponseData.ConfData, EepromSectionsEnum.section1_6, out errorSummary);
            return configuration != null;
        }

        protected override void Configuration_Download7_InitGUI(Configuration configuration)
        {
            // The editor controller gets the decoded configuration cast to the multilogger type.
            // Configurations loaded from a file get the same controller through
            // Configuration_LoadFromFile3_InitGUI.
            ConfigurationGUIController = new MultiLoggerConfigurationGUIController(ConfigurationViewEnum.Turtle, (ConfigurationMultiLogger)configuration,
                Application.Current.Dispatcher, 0, App.VisionData, true);
        }

        protected override bool Configuration_LoadFromFile2_Decode(MSXEntries msx, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            errorSummary = null;
            // A file for another device type gives no configuration and a null error summary.
            // Otherwise the configuration block's bytes are decoded as sections 1 to 6.
            configuration = msx.DevType == DevType.Multilogger ? Decode(msx.DevConfBlock.Data, EepromSectionsEnum.section1_6, out errorSummary) : null;
            return configuration != null;
        }

        protected override void Configuration_LoadFromFile3_InitGUI(Configuration configuration)
        {
            Configuration_Download7_InitGUI(configuration);
        }

        protected override bool Configuration_SaveToFile(Configuration configuration, string filePath)
        {
            byte[] data;
            ConfigurationBuilderError errorSummary;
            // Passing null as the original image builds a fresh image instead of patching one read
            // from the device; a failed encode writes no file.
            if (!Configurtaion_Encode(null, configuration, out data, out errorSummary))
                return false;
            SaveSpecifyConfToFile(data, filePath);
            return true;
        }

        /// <summary>Saves an EEPROM image of the multilogger (as read or encoded) to a file of it.</summary>
        public void SaveSpecifyConfToFile(byte[] data, string fileName)
        {
            // When no firmware is held, a newly constructed FirmwareMelvitiaType supplies the
            // bytes of the device info block.
            MSXStorage.SaveToFile(new MSXEntries(fileName, TurtleConsts.Instance.GetPCInfo())
            {
                DevType = DevType.Multilogger,
                DevConfBlock = new MSXBlock(1, data),
                DevInfoBlock = new MSXBlock(1, (fw ?? new FirmwareMelvitiaType()).Data)
            });
        }

        /// <summary>Encodes the configuration into a copy of the image read (a new one without it).</summary>
        protected override bool Configurtaion_Encode(byte[] originalData, Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
        {
            // The original image is cloned, so the builder's changes never reach the caller's
            // array. With no original, dataToWrite starts as null and ends as whatever array the
            // builder leaves in the ref argument.
            dataToWrite = originalData == null ? null : (byte[])originalData.Clone();
            var builder = new ConfigurationBuilderMultilogger();
            builder.LogMessageEvent += LogErrorEventHandler;
            ConfigurationBuilderMultiloggerError error;
            bool encoded = builder.Encode((ConfigurationMultiLogger)configuration, ref dataToWrite, 0, out error);
            errorSummary = error;
            return encoded;
        }

        protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
        {
            // The write process gets the held configuration's number, or 0 when none is held.
            ConfigurationMultiLogger held = DeviceInfoData as ConfigurationMultiLogger;
            return new WriteConfigurationProcess(this, held == null ? (byte)0 : held.ConfNumber);
        }

        protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration, bool readMeasuredDataRequested,
            bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
        {
            // Every write sends the page flags of sections 1 to 6, together with whether measured
            // data is to be read or deleted along with it.
            return new MultiloggerWriteConfRequestData
            {
                ConfData = dataToWrite,
                PagesMask = EepromSectionsEnum.section1_6.GetPageFlags(),
                ReadMeasuredDataRequested = readMeasuredDataRequested,
                DeleteMeasuredDataRequested = deleteMeasuredDataRequested
            };
        }
        #endregion

        #region Display, min/max and alarms
        public override IDisplayProcess GetSpecificDisplayProcess()
        {
            return new DisplayProcess(this);
        }

        public override DisplayViewModel GetDisplayViewModel()
        {
            // Each call builds a new display view model, and all of them share the one
            // CommonDisplaySettingsModel.
            return new MultiLoggerDisplayViewModel(this, CommonDisplaySettingsModel);
        }

        /// <summary>
        /// The channels of the configuration as the device's home and the custom display's choice
        /// show them: an analog or a binary model by the channel's input, with the values of the
        /// reading (not measured yet without one); the channels chosen stay chosen.
        /// </summary>
        internal void SetChannelsSettings(MultiloggerDisplayProcessEventArgs reading)
        {
            // A reading brings its own configuration, which is used instead of the held one. With
            // neither, the channel list is left as it was.
            ConfigurationMultiLogger configuration = reading != null ? reading.Configuration : DeviceInfoData as ConfigurationMultiLogger;
            if (configuration == null)
                return;
            // Without a reading there are no values, so each channel falls back to the
            // not-measured value; temperatures are decoded in Celsius.
            List<DisplayChannelModel> values = reading == null ? new List<DisplayChannelModel>()
                : MeasuredDataDecoder.Decode(configuration, reading.CurrentMeasuredData, TemperatureUnitEnum.Celsius);
            // One shared not-measured value (0 in state NEW) serves as actual, min and max for
            // every channel without a reading value.
            var notMeasured = new FloatAndStateCommon(0, FloatStateEnum.NEW);
            var channels = new ObservableCollection<ChannelDisplayModel>();
            for (int i = 0; i < configuration.Channels.Count; i++)
            {
                ChannelMultilogger channel = configuration.Channels[i];
                // The input is matched by its number; a channel whose input is not found becomes
                // analog with an empty description.
                DeviceInput input = configuration.Inputs.FirstOrDefault(n => n.Number == channel.InputNumber);
                // Values are matched by the channel's position i in the list, not by its channel
                // number.
                DisplayChannelModel value = values.FirstOrDefault(v => v.Index == i);
                ChannelValue channelValue = value != null ? value.Value : new ChannelValue { Actual = notMeasured, Min = notMeasured, Max = notMeasured };
                // Binary inputs get a binary model with the texts "0" and "1"; every other input
                // type gets an analog model.
                MultiLoggerChannelDisplayModel model = input != null && input.InputType == DeviceInputTypeEnum.Binary
                    ? (MultiLoggerChannelDisplayModel)new BinaryChannelDisplayModel(channelValue, channel, "0", "1", input.Description)
                    : new AnalogChannelDisplayModel(channelValue, channel, input == null ? "" : input.Description);
                // The custom-display choice is carried over from the current list by channel
                // number, which works only because ChannelsSettings is replaced after the loop.
                model.IsCustomDisplay = ChannelsSettings.Any(c => c.ChannelNo == channel.Number && c.IsCustomDisplay);
                channels.Add(model);
            }
            // The whole collection is replaced, not updated in place.
            ChannelsSettings = channels;
        }

        public override void ResetMinMaxValues(BitArray channels)
        {
            // The channels bit array goes straight to the clear process, and the completion and
            // stop are handled by the inherited handlers.
            Process process = new ClearAllMinMaxValuesProcces(this, channels);
            process.CompletedEvent += resetAllMinMaxValuesProcess_CompletedEvent;
            process.StoppedEvent += resetAllMinMaxValuesProcess_Stopped;
            process.Start();
        }

        /// <summary>Clears the min/max values of the channels, behind the PIN dialog where the configuration protects them.</summary>
        internal void ResetMinMaxValues(BitArray channels, TabItemViewModel tab)
        {
            // The PIN message is formatted with the device description. Once allowed, the clear
            // runs through the public overload without a tab.
            BehindPIN(tab, StrLocal.FixMainDlgPIN2Title, string.Format(StrLocal.FmtMainDlgPIN2Message, Desc), () => ResetMinMaxValues(channels));
        }

        /// <summary>Mutes the alarm, behind the PIN dialog where the configuration protects it.</summary>
        internal void Mute(TabItemViewModel tab)
        {
            BehindPIN(tab, StrLocal.FixMainDlgPIN1Title, StrLocal.FixMainDlgPIN1Message,
                () => Run(new MuteAlarmProcess(this), StrLocal.FixMainNotifyMuteCompleted, StrLocal.FixMainNotifyCannotMute));
        }

        /// <summary>Deactivates the alarm memory, behind the PIN dialog where the configuration protects it.</summary>
        internal void DeactivateMemoryAlarm(TabItemViewModel tab)
        {
            BehindPIN(tab, StrLocal.FixMainDlgPIN1Title, StrLocal.FixMainDlgPIN1Message,
                () => Run(new DeactivateAlarmMemoryProcess(this), StrLocal.FixMainNotifyDeactiveAlarmCompleted, StrLocal.FixMainNotifyCannotDeactiveAlarm));
        }

        /// <summary>Reads when the channels reached their minimum and maximum; NewMinMaxTimeMarksEvent brings them.</summary>
        public void RefreshMinMaxTimeMark()
        {
            Process process = new ReadMinMaxTimeMarksProcces(this);
            process.CompletedEvent += (s, e) =>
            {
                // A response of another type raises no event.
                MultiloggerReadMinMaxTimeMarksResponseData marks = e.ResponseData as MultiloggerReadMinMaxTimeMarksResponseData;
                if (marks != null)
                    NewMinMaxTimeMarksEvent?.Invoke(this, new NewMinMaxTimeMarksEventArg { DeviceSerialNumber = SerialNumber.GetValueOrDefault(), Data = marks.Data });
            };
            // A stop is only logged. When it is stopped by error, it is logged as an error with
            // the error's message appended (nothing appended when that error is null); otherwise
            // it is logged as a message.
            process.StoppedEvent += (s, e) => Logging(e.StoppedByError ? LogTypeEnum.Error : LogTypeEnum.Message, e.StoppedByError
                ? StrLocal.FixMainLoggingReadMinMaxTimeMarksStoppedByError + e.Error?.Message : StrLocal.FixMainLoggingReadMinMaxTimeMarksStopped);
            process.Start();
        }

        /// <summary>
        /// Runs action behind the PIN dialog (on tab and the device's display tab) where the
        /// configuration protects it; the configuration is read first where none is held.
        /// </summary>
        private void BehindPIN(TabItemViewModel tab, string title, string message, Action action)
        {
            WithConfiguration(configuration =>
            {
                // Without PIN protection the action runs at once, and no dialog appears.
                if (!configuration.DeactPINProtection)
                {
                    action();
                    return;
                }
                // The dialog checks against the configuration's PIN; its first callback does
                // nothing, and the second runs the action.
                tab.Dialog = new PINDialogViewModel(title, message, configuration.DeactPIN, o => { }, o => action());
                // The same dialog object is also set on the display desktop when one exists, so it
                // shows in both places.
                if (DisplayDesktop != null)
                    DisplayDesktop.Dialog = tab.Dialog;
            });
        }

        /// <summary>Starts the process; the notify centre tells how it ended.</summary>
        private void Run(Process process, string completed, string failed)
        {
            // Completion and stop each give one notification; a stop with an error adds that
            // error's user message.
            process.CompletedEvent += (s, e) => Notify(ActionLevelEnum.information, completed, null);
            process.StoppedEvent += (s, e) => Notify(ActionLevelEnum.warning, failed, e.Error == null ? null : new ExcExplorer(e.Error).UserMessage);
            process.Start();
        }

        #endregion

        #region Records
        public override IRecordProcess GetDownloadRecordsProcess()
        {
            return new DownloadRecordsProcces(this);
        }

        public override Process GetDependentClearCounterProcess()
        {
            return new ClearCounterProcces(this);
        }

        /// <summary>The program erases no multilogger's records.</summary>
        public override Process GetDependentEraseRecordsProcess()
        {
            return null;
        }

        public override FileViewModel GetFileViewModel(string fileName)
        {
            return FilesRootViewModel.CreateFileViewModel(fileName);
        }

        /// <summary>The records that the write downloaded before it erased them are saved and opened.</summary>
        public override void DownloadRecordAfterWriteConfiguration(ProcessCompletedEventArgs processData)
        {
            // The write's response data is handled as the result of a records download.
            DownloadRecordsCompleted(processData.ResponseData);
        }
        #endregion

        #region Events
        /// <summary>The time marks of the channels' minimum and maximum came.</summary>
        public event EventHandler<NewMinMaxTimeMarksEventArg> NewMinMaxTimeMarksEvent;
        #endregion
    }
}
