/*
 * A view model for the Commeter device. It plugs Commeter-specific processes and data into
 * DeviceWithRecordsViewModel, which handles the records and the configuration's block encoding. It
 * supplies the ping, configuration read and write, record erase and record download processes.
 * When the ping completes, the serial number is taken and then the device information is read. A
 * downloaded configuration gets a Commeter configuration editor.
 */
using System.Windows;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Commeter;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder.Commeter;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.Commeter;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.Commeter;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    /// <summary>
    /// A Commeter: its configuration and its records (download, erase).
    /// </summary>
    public class CommeterVM : DeviceWithRecordsViewModel<ConfigurationCommeter, ConfigurationBuilderCommeterError>
    {
        #region Constructors
        /// <summary>
        /// ConfigurationBuilderCommeter becomes the base's block builder for decoding and encoding
        /// the configuration. The home tab is the only tab added here, and it starts selected and
        /// cannot be closed.
        /// </summary>
        public CommeterVM(DeviceIdent deviceIdent) : base(deviceIdent, new ConfigurationBuilderCommeter())
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderDeviceHome,
                CanClose = false,
                IsSelected = true,
            });
        }
        #endregion

        #region Properties
        public override DevType Type => DevType.Commeter;
        /// <summary>
        /// False goes with the null clear-counter process below: the counter commands have nothing
        /// to run for this device.
        /// </summary>
        public override bool HasCounter => false;
        #endregion

        #region Methods
        protected override Process GetSpecificPingProcess()
        {
            return new PingProcess(this);
        }

        protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // The ping's ResponseData must be a CommeterReadCurrentDevStatesResponseData or the
            // cast throws. SerialNumber is set before ReadDeviceInfo runs.
            SerialNumber = ((CommeterReadCurrentDevStatesResponseData)e.ResponseData).SerialNumber;
            ReadDeviceInfo();
        }

        protected override Process Configuration_Download2_InitProcess()
        {
            return new ReadConfigurationProcess(this);
        }

        protected override void Configuration_Download7_InitGUI(Configuration configuration)
        {
            // The configuration is cast to ConfigurationCommeter, the TConf that the base decodes
            // into. The editor is bound to the application's dispatcher.
            ConfigurationGUIController = new CommeterConfigurationGUIController(ConfigurationViewEnum.Turtle, (ConfigurationCommeter)configuration,
                Application.Current.Dispatcher, 0, App.VisionData, true);
        }

        protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
        {
            return new WriteConfigurationProcess(this);
        }

        protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration,
            bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
        {
            // Only the encoded bytes go into the request; the configuration, the read and delete
            // flags and confSource are not used.
            return new CommeterWriteConfRequestData { ConfData = dataToWrite };
        }

        /// <summary>The Commeter has no counter.</summary>
        public override Process GetDependentClearCounterProcess()
        {
            return null;
        }

        public override Process GetDependentEraseRecordsProcess()
        {
            // Each call builds a new process over this device, as do the download and the other
            // process factories here.
            return new EraseRecordsProcess(this);
        }

        public override IRecordProcess GetDownloadRecordsProcess()
        {
            return new DownloadRecordsProcces(this);
        }
        #endregion
    }
}
