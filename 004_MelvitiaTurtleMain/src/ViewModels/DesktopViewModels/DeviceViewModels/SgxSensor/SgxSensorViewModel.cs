/*
 * Supplies the SGX sensor's own pieces to the DeviceViewModel base: the ping process, the
 * configuration read, decode, GUI, encode and write steps, the service mode and the restart. A
 * completed ping stores the serial number, the service mode and the customer flag, then calls
 * ReadDeviceInfo. Decoding first builds the firmware in the inherited fw field from the device
 * information, then lets ConfigurationBuilderSgxSensor decode with it. Encoding works on a clone
 * of the original bytes. Service mode and restart run their operations on background threads and
 * end with GetDeviceState.
 */
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.SgxSensor;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Turtle.Main.CommToService.Operations.SgxSensor;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.SgxSensor;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.SgxSensorService;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SgxSensor;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Types;
using UriahCommon.Enums;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor
{
    using Configuration = Melvitia.Configuration.Types.Configuration;

    /// <summary>
    /// An SGX sensor (DevType.Sigfox): its configuration with its device information, its service
    /// mode and its restart. It keeps no records and shows no live values.
    /// </summary>
    public class SgxSensorViewModel : DeviceViewModel
    {
        #region Variables
        private bool isServiceMode;
        #endregion

        #region Constructors
        public SgxSensorViewModel(DeviceIdent deviceIdent) : base(deviceIdent)
        {
            // The home tab cannot be closed and is selected, so the device opens on it.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl(), true)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderDeviceHome,
                CanClose = false,
                IsSelected = true,
            });
            // ResetDevice runs on the thread that invokes the command, and that thread waits up to
            // 5 s for the restart thread.
            ResetCommand = new RelayCommand(o => ResetDevice());
        }
        #endregion

        #region Properties
        public override DevType Type => DevType.Sigfox;
        /// <summary>
        /// Empty until device information is read; the name is looked up by the configuration's
        /// Kind cast to ushort.
        /// </summary>
        public override string Model => DeviceInfoData == null ? "" : App.VisionData.DeviceTypesNames.GetName((ushort)DeviceInfoData.Kind);
        public override string PicturePath => "/PictureLibrary;component/Pictures/Devices/Sensors.png";
        public override string RecordIntervalInfo => "";
        /// <summary>TurtleSubjectEnum has no licence module of the SGX sensor.</summary>
        public override bool IsFullLicence => false;
        public override DeviceSerieEnum? SerieId => null;
        public override string KeyIdent => null;
        protected override bool WantToOrigConfToFile => false;

        /// <summary>
        /// Null while no configuration is read or when DeviceInfoData is of another type, because
        /// of the as cast.
        /// </summary>
        public ConfigurationSgxSensor DeviceInfoSgxSensor => DeviceInfoData as ConfigurationSgxSensor;

        /// <summary>The device is in its service mode (from its ping).</summary>
        public bool IsServiceMode
        {
            get { return isServiceMode; }
            set { isServiceMode = value; OnPropertyChanged("IsServiceMode"); }
        }

        public ICommand ResetCommand { get; private set; }
        #endregion

        #region Methods
        protected override Process GetSpecificPingProcess()
        {
            return new PingProcess(this);
        }

        protected override void pingProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // The ping process must answer with SgxSensorPingResponseData; another type throws
            // InvalidCastException here.
            var response = (SgxSensorPingResponseData)e.ResponseData;
            SerialNumber = response.SerialNumber;
            IsServiceMode = response.IsServiceMode;
            // 0xFF is no customer's; another ident than this build's is a foreign customer's.
            IsOtherCustID = response.CustId != 0xFF && response.CustId != TurtleConsts.Instance.CustId;
            // Runs after the serial number and flags are set, on each completed ping.
            ReadDeviceInfo();
        }

        protected override Process Configuration_Download2_InitProcess()
        {
            return new ReadConfigurationProcess(this);
        }

        /// <summary>
        /// Decodes the configuration with the firmware of the device information; a firmware of a
        /// newer communication API than the program's marks the device so.
        /// </summary>
        protected override bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            byte[] info = ((SgxSensorReadConfResponseData)confResponseData).DeviceInfoData;
            // Null or fewer than 4 bytes gives a default firmware; for example {1, 2, 3, 4} passes
            // its four bytes in order.
            fw = info != null && info.Length >= 4 ? new FirmwareMelvitiaType(info[0], info[1], info[2], info[3]) : new FirmwareMelvitiaType();
            // For example, a firmware SWApi of 5 against a program constant of 4 marks the device;
            // 4 against 4 does not.
            IsOldCommApi = fw.SWApi > TurtleConsts.Instance.SWApiSigfox;
            if (IsOldCommApi)
                OldCommApiCode = Melvitia.VisionCommon.OldCommApiCodeEnum.NewerSwApi.ToString();
            // A configuration object is returned even when decoding fails; the builder's result
            // and errorSummary tell the failure.
            configuration = new ConfigurationSgxSensor();
            return new ConfigurationBuilderSgxSensor(LogErrorEventHandler).Decode(confResponseData.ConfData, 0, configuration, fw, out errorSummary);
        }

        protected override void Configuration_Download7_InitGUI(Configuration configuration)
        {
            ConfigurationGUIController = new SgxSensorConfigurationGUIController(ConfigurationViewEnum.Turtle, (ConfigurationSgxSensor)configuration,
                Application.Current.Dispatcher, 0, App.VisionData, true, null,
                ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.SgxSensorProperties.HasSimpleConfModel.IsAdvancedMode);
        }

        protected override bool Configurtaion_Encode(byte[] originalData, Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
        {
            // Encode takes the array by ref, so the clone keeps originalData unchanged; a null
            // original passes null to the builder.
            dataToWrite = (byte[])originalData?.Clone();
            return new ConfigurationBuilderSgxSensor(LogErrorEventHandler).Encode(configuration, ref dataToWrite, 0, out errorSummary);
        }

        protected override Process Configuration_Write_InitProcess(ConfigruationSourceTypeEnum confSource)
        {
            return new WriteConfigurationProcess(this);
        }

        protected override OpRequestData Configuration_Write_SetRequestData(byte[] dataToWrite, Configuration configuration,
            bool readMeasuredDataRequested, bool deleteMeasuredDataRequested, ConfigruationSourceTypeEnum confSource)
        {
            // The SGX request carries only the encoded configuration bytes.
            return new SgxSensorWriteConfRequestData { ConfData = dataToWrite };
        }

        /// <summary>
        /// Puts the device into its service mode (in the background; its next ping shows it) and
        /// opens its service dialog (SgxSensorMainServiceVM).
        /// </summary>
        public override void GoToServiceMode()
        {
            // The dialog opens at once, before the operation thread starts.
            ServiceDialogViewModelContainer.Instance.Show(new MainServiceView { DataContext = new SgxSensorMainServiceVM(this) });
            var operation = new EnterToServiceOperation(this, new SgxSensorEnterServiceModeRequestData { Mode = SgxSensorEnterServiceModeEnum.Service });
            // A background thread does not keep the program alive; GetDeviceState runs only after
            // operation.Start returns on it.
            new Thread(() =>
            {
                operation.Start();
                GetDeviceState();
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Restarts the device (which leaves its service mode), waiting for it 5 s at most; a
        /// restart that fails or is not done by then is told; then the device's state is read.
        /// </summary>
        internal void ResetDevice()
        {
            // The device counts as disconnected from here until the state read at the end.
            IsConnect = false;
            var operation = new ResetOperation(this);
            var thread = new Thread(operation.Start) { IsBackground = true };
            thread.Start();
            // Join returns false when the thread still runs after 5000 ms; Stop then ends the
            // operation.
            if (!thread.Join(5000))
                operation.Stop();
            if (operation.IsCancel || operation.IsError)
            {
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning, StrLocal.FixMainNotifyFailedReset, null)
                {
                    Description = operation.Error == null ? " " : new Exceptions.ExcExplorer(operation.Error).UserMessage,
                    DeviceDesc = Desc
                });
            }
            // The state is read after both a successful and a failed restart.
            GetDeviceState();
        }
        #endregion
    }
}
