/*
 * Drives calibration of the digital probe on one multilogger input. Construction checks the input:
 * a missing input or one without a MiniDin probe only gets an informational panel, while a MiniDin
 * input has its probe EEPROM read at once and gets read and write commands. A completed read
 * decodes the EEPROM into SondData and turns its temperature and humidity K and Q coefficients
 * into two reference points each. A write fits new K and Q through the edited points, encodes them
 * and sends them back. Each read or write runs as a process whose events swap Content between
 * waiting, error and calibration panels.
 */
namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice
{
    using System.Threading;

    using Melvitia.CommService.Common.OperationThreads.Multilogger;
    using Melvitia.ConfigurationBuilder.Sonds;
    using Melvitia.Configuration.Types.Multilogger;
    using Melvitia.Configuration.Types.Sonds;
    using Melvitia.Exceptions;
    using Melvitia.Turtle.Main.CommToService.Processes;
    using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
    using Melvitia.Turtle.Main.Containers;
    using Melvitia.Turtle.Main.Resources;
    using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
    using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
    using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
    using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls;
    using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.MultiLoggersSevice;


    /// <summary>
    /// View model pro ladeni vstupu multiloggeru
    /// </summary>
    public class InputAdjustmentViewModel : WaintingViewModel
    {
        #region [Properties]

        /// <summary>
        /// Gets view model dane ridici jednotky, ktera se servisuje
        /// </summary>
        public MultiLoggerViewModel MultiLoggerViewModel { get; private set; }

        /// <summary>
        /// Gets informace o nastavenem vstupu multiloggeru
        /// </summary>
        public DeviceInput InputData { get; private set; }


        /// <summary>
        /// Gets konfiguraci digitalni sondy na vstupu
        /// </summary>
        public DigiSondConfiguration SondData { get; private set; }


        /// <summary>
        /// CanRead starts false and is set true only in InitCommands, so an input that is missing
        /// or has no MiniDin probe keeps it false.
        /// </summary>
        private bool canRead;
        /// <summary>
        /// Gets or sets a value indicating whether gets or sets informaci, zda mohu provest akci
        /// </summary>
        public bool CanRead
        {
            get
            {
                return this.canRead;
            }

            set
            {
                this.canRead = value;
                this.OnPropertyChanged("CanRead");
            }
        }

        /// <summary>
        /// Every start of a read or write clears CanWrite, and only a completed read or a completed
        /// write sets it again, so it is true only while SondData holds decoded data and nothing is
        /// running.
        /// </summary>
        private bool canWrite;
        /// <summary>
        /// Gets or sets a value indicating whether gets or sets informaci, zda mohu provest akci
        /// </summary>
        public bool CanWrite
        {
            get
            {
                return this.canWrite;
            }

            set
            {
                this.canWrite = value;
                this.OnPropertyChanged("CanWrite");
            }
        }

        /// <summary>
        /// Set true for five seconds after each successful write by SetWriteSucces.
        /// </summary>
        private bool isWriteSucces;
        /// <summary>
        /// Gets or sets a value indicating whether the last write succeeded
        /// </summary>
        public bool IsWriteSucces
        {
            get
            {
                return this.isWriteSucces;
            }

            set
            {
                this.isWriteSucces = value;
                this.OnPropertyChanged("IsWriteSucces");
            }
        }


        /// <summary>
        /// The four temperature values form two points: InputTA and InputTB are reference readings,
        /// and OutputTA and OutputTB are the values the probe's K and Q map them to.
        /// </summary>
        private float inputTA;
        /// <summary>
        /// Gets or sets value input TA
        /// </summary>
        public float InputTA
        {
            get { return inputTA; }
            set 
            {
                inputTA = value;
                OnPropertyChanged("InputTA");
            }
        }

        private float inputTB;
        /// <summary>
        /// Gets or sets value input TB
        /// </summary>
        public float InputTB
        {
            get { return inputTB; }
            set
            {
                inputTB = value;
                OnPropertyChanged("InputTB");
            }
        }

        private float outputTA;
        /// <summary>
        /// Gets or sets value output TA
        /// </summary>
        public float OutputTA
        {
            get { return outputTA; }
            set
            {
                outputTA = value;
                OnPropertyChanged("OutputTA");
            }
        }

        private float outputTB;
        /// <summary>
        /// Gets or sets value output TB
        /// </summary>
        public float OutputTB
        {
            get { return outputTB; }
            set
            {
                outputTB = value;
                OnPropertyChanged("OutputTB");
            }
        }

        /// <summary>
        /// Relative humidity uses the same two-point scheme as temperature, with CalibRHK and
        /// CalibRHQ.
        /// </summary>
        private float inputRHA;
        /// <summary>
        /// Gets or sets value input RHA
        /// </summary>
        public float InputRHA
        {
            get { return inputRHA; }
            set
            {
                inputRHA = value;
                OnPropertyChanged("InputRHA");
            }
        }

        private float inputRHB;
        /// <summary>
        /// Gets or sets value input RHB
        /// </summary>
        public float InputRHB
        {
            get { return inputRHB; }
            set
            {
                inputRHB = value;
                OnPropertyChanged("InputRHB");
            }
        }

        private float outputRHA;
        /// <summary>
        /// Gets or sets value output RHA
        /// </summary>
        public float OutputRHA
        {
            get { return outputRHA; }
            set
            {
                outputRHA = value;
                OnPropertyChanged("OutputRHA");
            }
        }

        private float outputRHB;
        /// <summary>
        /// Gets or sets value output RHB
        /// </summary>
        public float OutputRHB
        {
            get { return outputRHB; }
            set
            {
                outputRHB = value;
                OnPropertyChanged("OutputRHB");
            }
        }

        #endregion [Properties]


        /// <summary>
        /// Both arguments are stored before the checks, so the view model exists even for a null
        /// input; only a MiniDin input starts a read and gets commands, so on the other paths
        /// ReadCommand and WriteCommand stay null and CanRead stays false.
        /// </summary>
        public InputAdjustmentViewModel(DeviceInput aInputData, MultiLoggerViewModel aMultiLoggerViewModel)
        {
            canRead = false;
            canWrite = false;
            isWriteSucces = false;

            this.InputData = aInputData;
            this.MultiLoggerViewModel = aMultiLoggerViewModel;

            if (aInputData != null)
            {
                if (aInputData.IsInputTypeMiniDin)
                {
                    // The read is started before InitCommands, so the first EEPROM read is already
                    // under way when the commands are created.
                    ReadData();
                    InitCommands();
                }
                else
                {
                    Content = new NoMiniDinProbePnl();
                }
            }
            else
            {
                Content = new InputIsNotSetPnl();
            }
        }


        /// <summary>
        /// Only the delegates are passed to the commands here; CanRead and CanWrite are the state
        /// kept for when each action is allowed.
        /// </summary>
        private void InitCommands()
        {
            CanRead = true;
                        
            this.ReadCommand = new RelayCommand(
                delegate(object o)
                {
                    this.ReadData();
                }
                );

            this.WriteCommand = new RelayCommand(
                delegate(object o)
                {                    
                    this.WriteData();
                }
                );
        }

        /// <summary>
        /// Gets ReadCommand
        /// </summary>
        public RelayCommand ReadCommand { get; private set; }

        /// <summary>
        /// Gets WriteCommand
        /// </summary>
        public RelayCommand WriteCommand { get; private set; }


        /// <summary>
        /// The flag is set at once, and a background thread sleeps 5000 ms and then clears it, so
        /// the property change for the reset is raised from that thread rather than the caller's.
        /// Being a background thread, it does not keep the application running if it exits during
        /// the wait.
        /// </summary>
        private void SetWriteSucces()
        {
            IsWriteSucces = true;
            Thread thSetIsUpdatingConfigurationToFalse = new Thread(
                () =>
                {
                    Thread.Sleep(5000);
                    this.IsWriteSucces = false;
                }
            );
            thSetIsUpdatingConfigurationToFalse.IsBackground = true;
            thSetIsUpdatingConfigurationToFalse.Name = "waitThreadIsWriteSuccesToFalse";
            thSetIsUpdatingConfigurationToFalse.Start();
        }


        #region [Read data]

        /// <summary>
        /// Each call creates a new ReadEEPROMDigiSondProcess for this input's number and subscribes
        /// fresh handlers, so results arrive only through the two handlers below. CanWrite is
        /// cleared first and stays false until the read completes.
        /// </summary>
        internal void ReadData()
        {
            CanWrite = false;
            Content = new WaitingPnl(StrLocal.FixMainServiceReading);

            ReadEEPROMDigiSondProcess readEEPROMProcess = new ReadEEPROMDigiSondProcess(MultiLoggerViewModel, InputData.Number);
            readEEPROMProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(readEEPROMProcess_StoppedEvent);
            readEEPROMProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(readEEPROMProcess_CompletedEvent);
            readEEPROMProcess.Start();
        }

        /// <summary>
        /// Only an error stop changes the UI, replacing the waiting panel with the exception's user
        /// message; a stop without error leaves Content as it is.
        /// </summary>
        private void readEEPROMProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            if (e.StoppedByError)
            {
                ExcExplorer exExplorer = new ExcExplorer(e.Error);
                Content = new NotCommPnl(exExplorer.UserMessage);
                CanWrite = false;
            }
        }

        /// <summary>
        /// The response is cast with as, so it must be a MultiloggerReadEEPROMDigiSondResponseData
        /// for the decode to work. A new DigiSondConfiguration is filled each time, replacing any
        /// earlier SondData, and the calibration points are derived from it before writing is
        /// enabled.
        /// </summary>
        private void readEEPROMProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            MultiloggerReadEEPROMDigiSondResponseData responseData = e.ResponseData as MultiloggerReadEEPROMDigiSondResponseData;
            DigiSondConfigurationBuilder builder = new DigiSondConfigurationBuilder();
            this.SondData = new DigiSondConfiguration();
            builder.Decode(responseData.EEPROMDigiSondData, this.SondData);

            Content = new MultiLoggerCalibrationView();
            ComputeCalibrationPoints();
            CanWrite = true;
        }

        #endregion [Read data]


        #region [Write data]

        /// <summary>
        /// SetCalibrationPoints must run before encoding, because it overwrites the K and Q in
        /// SondData that EncodeCalib turns into bytes; SondData therefore has to come from a
        /// completed read.
        /// </summary>
        internal void WriteData()
        {
            CanWrite = false;
            Content = new WaitingPnl(StrLocal.FixMainServiceWritting);

            SetCalibrationPoints();

            // data starts null and is passed by ref with offset 0, so the bytes sent are whatever
            // EncodeCalib leaves in it.
            byte[] data = null;
            DigiSondConfigurationBuilder builder = new DigiSondConfigurationBuilder();
            builder.EncodeCalib(this.SondData, ref data, 0);            

            WriteEEPROMDigiSondProcess writeEEPROMProcess = new WriteEEPROMDigiSondProcess(MultiLoggerViewModel, InputData.Number, data);
            writeEEPROMProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(writeEEPROMProcess_StoppedEvent);
            writeEEPROMProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(writeEEPROMProcess_CompletedEvent);
            writeEEPROMProcess.Start();
        }

        /// <summary>
        /// An error stop is reported twice: as a panel with the user message, and as an error entry
        /// in the notify centrum whose description is the localized text plus the user message, or
        /// an empty second line when Error is null. CanWrite then stays false until a later read or
        /// write completes.
        /// </summary>
        private void writeEEPROMProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            if (e.StoppedByError)
            {
                ExcExplorer exExplorer = new ExcExplorer(e.Error);
                Content = new NotCommPnl(exExplorer.UserMessage);
                CanWrite = false;

                NotifyCentrumContainer.NotifyCentrum.AddAction(
                    new Models.NotifyCentrumItemModel(
                        Models.ActionLevelEnum.error,
                        StrLocal.FixMainNotifyFailedWriteEEPROMDigiSondTitle)
                        {
                            Description = string.Format(
                                "{0} \n{1}",
                                StrLocal.FixMainNotifyFailedWriteEEPROMDigiSondDesc,
                                e.Error == null ? "" : new ExcExplorer(e.Error).UserMessage),
                            DeviceDesc = this.MultiLoggerViewModel.Desc
                        });
            }
        }

        /// <summary>
        /// Success restores the calibration view, starts the five-second success flag and posts an
        /// information entry for this device. The point values are not recomputed here, so they
        /// keep what the user entered while SondData now holds the new K and Q.
        /// </summary>
        private void writeEEPROMProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            CanWrite = true;
            Content = new MultiLoggerCalibrationView();
            SetWriteSucces();
            NotifyCentrumContainer.NotifyCentrum.AddAction(new Models.NotifyCentrumItemModel(Models.ActionLevelEnum.information, StrLocal.FixMainNotifyWriteEEPROMDigiSondTitle)
            {
                Description = StrLocal.FixMainNotifyWriteEEPROMDigiSondDesc,
                DeviceDesc = this.MultiLoggerViewModel.Desc
            }
            );
        }

        #endregion [Write data]


        #region [Calibration]

        /// <summary>
        /// The reference inputs are fixed at -30 and 80 for temperature and at 11 and 75 for
        /// humidity, and each output is K*input+Q. For example, with CalibTK 1 and CalibTQ 0 the
        /// temperature points come out as -30 to -30 and 80 to 80; with K 1.1 and Q -2 they come
        /// out as -35 and 86.
        /// </summary>
        private void ComputeCalibrationPoints()
        {
            InputTA = -30;
            InputTB = 80;
            OutputTA = SondData.CalibTK * InputTA + SondData.CalibTQ;
            OutputTB = SondData.CalibTK * InputTB + SondData.CalibTQ;

            InputRHA = 11;
            InputRHB = 75;
            OutputRHA = SondData.CalibRHK * InputRHA + SondData.CalibRHQ;
            OutputRHB = SondData.CalibRHK * InputRHB + SondData.CalibRHQ;
        }

        /// <summary>
        /// Fits the line output = K*input + Q through the two edited points of each quantity, with
        /// K as the slope and Q as (OB*IA - OA*IB)/(IA - IB). For example, points (-30, -30) and
        /// (80, 82) give K = 112/110 ≈ 1.018 and Q = -60/-110 ≈ 0.545, and K*-30+Q gives back -30.
        /// Equal inputs divide by zero, which in float arithmetic yields infinity or NaN rather
        /// than an exception.
        /// </summary>
        private void SetCalibrationPoints()
        {
            float tK;
            float tQ;
            if(SondData.CalibTK == 1 && SondData.CalibTQ == 0)
            {
                tK = (OutputTB - OutputTA) / (InputTB - InputTA);
                tQ = (OutputTB * InputTA - OutputTA * InputTB) / (InputTA - InputTB);
            }
            else
            {
                // Otherwise the reference inputs are still raw probe values, so the new K and Q
                // are fitted through them directly and do not stack on the old
                // calibration.
                float iTA = InputTA;
                float iTB = InputTB;
                // The resulting K and Q are written as they are.
                tK = (OutputTB - OutputTA) / (iTB - iTA);
                tQ = (OutputTB * iTA - OutputTA * iTB) / (iTA - iTB);
            }

            float rhK;
            float rhQ;
            // For example, with K 1 and Q 0 and the points (11, 11) and (75, 77), K = 66/64 ≈
            // 1.031 and Q = (847 - 825)/(11 - 75) ≈ -0.344, and K*11+Q gives back 11.
            if (SondData.CalibRHK == 1 && SondData.CalibRHQ == 0)
            {
                rhK = (OutputRHB - OutputRHA) / (InputRHB - InputRHA);
                rhQ = (OutputRHB * InputRHA - OutputRHA * InputRHB) / (InputRHA - InputRHB);
            }
            else
            {
                float iRHA = InputRHA;
                float iRHB = InputRHB;
                rhK = (OutputRHB - OutputRHA) / (iRHB - iRHA);
                rhQ = (OutputRHB * iRHA - OutputRHA * iRHB) / (iRHA - iRHB);
            }
            
            // The four coefficients are written back into SondData only here, after both fits are
            // computed; WriteData encodes them next.
            SondData.CalibTK = tK;
            SondData.CalibTQ = tQ;
            SondData.CalibRHK = rhK;
            SondData.CalibRHQ = rhQ;
        }

        #endregion [Calibration]
    }
}
