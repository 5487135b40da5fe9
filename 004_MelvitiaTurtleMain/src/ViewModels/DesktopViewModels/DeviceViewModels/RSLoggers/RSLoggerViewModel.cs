/*
 * Adapts the records device base to an RS logger: the constructor hands the base a
 * ConfigurationBuilderRSLogger, and the overrides supply its ping, configuration read and write,
 * counter clearing and record download processes. A ping's response holds the current states,
 * which are kept in States, give the serial number, and lead to reading the device info. Clearing
 * the counter ends with a new device-state query, so States then shows the cleared values.
 */
using System.Windows;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder.RSLogger;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.RSLoggers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.RSLoggers;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    /// <summary>
    /// An RS logger: its states (minimum, maximum, counter and alarm indications since the last
    /// clearing) from its ping, its configuration, and its records (download, clearing the
    /// counter with the minimum, maximum and alarm indications).
    /// </summary>
    public class RSLoggerViewModel : DeviceWithRecordsViewModel<ConfigurationRSLogger, ConfigurationBuilderRSLoggerError>
    {
        #region Variables
        /// <summary>
        /// Null until the first ping completes.
        /// </summary>
        private RSLoggerReadCurrentDevStatesResponseData states;
        #endregion

        #region Constructors
        public RSLoggerViewModel(DeviceIdent deviceIdent) : base(deviceIdent, new ConfigurationBuilderRSLogger())
        {
            // Unlike most tabs, the home tab cannot be closed; it starts selected.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderDeviceHome,
                CanClose = false,
                IsSelected = true,
            });
        }
        #endregion

        #region Properties
        public override DevType Type => DevType.RSLogger;
        public override bool HasCounter => true;

        /// <summary>The RS logger keeps its records: erasing has no operation.</summary>
        public override bool CanErasaRecordAfterDownload => false;

        /// <summary>The states of the last ping.</summary>
        public RSLoggerReadCurrentDevStatesResponseData States
        {
            get { return states; }
            // Only a ping sets the states, and listeners are notified on every set.
            private set { states = value; OnPropertyChanged("States"); }
        }
        #endregion

        #region Methods
        protected override Process GetSpecificPingProcess()
        {
            return new PingProcess(this);
        }

        protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // The ping's response is cast to the states response, and the serial number is taken
            // from it before the device info is read.
            States = (RSLoggerReadCurrentDevStatesResponseData)e.ResponseData;
            SerialNumber = States.SerialNumber;
            ReadDeviceInfo();
        }

        protected override Process Configuration_Download2_InitProcess()
        {
            return new ReadConfigurationProcess(this);
        }

        protected override void Configuration_Download7_InitGUI(Configuration configuration)
        {
            // The editor controller gets the decoded configuration cast to the RS logger type.
            ConfigurationGUIController = new RSLoggerConfigurationGUIController(ConfigurationViewEnum.Turtle, (ConfigurationRSLogger)configuration,
                Application.Current.Dispatcher, 0, App.VisionData, true);
        }

        protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
        {
            return new WriteConfigurationProcess(this);
        }

        protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration,
            bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
        {
            // The request carries only the encoded image; the read and delete flags and the source
            // are not part of it.
            return new RSLoggerWriteConfRequestData { ConfData = dataToWrite };
        }

        /// <summary>Clears the counter, minimum, maximum and alarm indications; then the states are read again.</summary>
        public override Process GetDependentClearCounterProcess()
        {
            var process = new ClearCounterProcess(this);
            // The state query runs only when the clear completes; a stopped clear leaves States as
            // it was.
            process.CompletedEvent += (s, e) => GetDeviceState();
            return process;
        }

        public override Process GetDependentEraseRecordsProcess()
        {
            // No erase process is given, matching CanErasaRecordAfterDownload being false.
            return null;
        }

        public override IRecordProcess GetDownloadRecordsProcess()
        {
            return new DownloadRecordsProcess(this);
        }
        #endregion
    }
}
