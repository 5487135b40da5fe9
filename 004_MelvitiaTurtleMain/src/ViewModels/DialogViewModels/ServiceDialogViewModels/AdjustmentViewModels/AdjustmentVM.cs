/*
 * Drives reading and writing the calibration block of a digital probe's EEPROM for one channel of
 * a device. ReadData runs a subclass-supplied read process, decodes the returned image into
 * SondData, hands it to a shared TRHAdjustmentVM and shows subclass-supplied calibration content.
 * WriteData lets the subclass copy the edited points into SondData, encodes them into the cached
 * image and sends only the calibration slice through a subclass-supplied write process. A
 * successful write shows a timed success flag and rereads the device. A read must have completed
 * before WriteData, because WriteData uses the cached image, SondData and TRHAdjustmentVM that the
 * read sets.
 */
using Melvitia.CommService.Common;
using Melvitia.Configuration.Types.Sonds;
using Melvitia.ConfigurationBuilder.Sonds;
using Melvitia.Exceptions;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews;
using Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.InputAdjustmentPnls;
using System;
using System.Threading;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels.AdjustmentViewModels
{
    public abstract class AdjustmentVM : WaintingViewModel
    {
        #region Events
        public event EventHandler ReadEEPROMCompletedEvent;
        internal event EventHandler<BoolChangeEventArgs> ChangeCanButtonsEvent;
        #endregion Events

        #region Fields
        /// <summary>
        /// Offset and byte count of the calibration block inside the EEPROM image. WriteData
        /// encodes into the full cached image at this offset and copies out just this many bytes,
        /// so offset plus length must fit inside the image a read returns, or Array.Copy throws.
        /// </summary>
        private const byte _EepromDigiStartAdressCalib = 80;
        private const int _EepromDigiLengthCalib = 32;

        /// <summary>
        /// Guards against overlapping reads. Both read handlers clear it, the stop handler even
        /// when the stop carried no error.
        /// </summary>
        private bool isReading = false;
        protected TRHAdjustmentVM TRHAdjustmentVM;
        private ContentControl previousContent;
        /// <summary>
        /// Full EEPROM image from the last completed read. WriteData passes it by ref to
        /// EncodeCalib, so the encoded calibration bytes are patched into this cache before the
        /// slice is copied out.
        /// </summary>
        protected byte[] lastReadedIEEPROMDigiSondData;
        #endregion Fields

        #region Properties
        public DeviceViewModel DeviceVM { get; private set; }
        public DigiSondConfiguration SondData { get; protected set; }
        internal DeviceChannelAdjustmentVM DeviceChannelAdjustmentVM { get; set; }

        private bool canRead = false;
        public bool CanRead
        {
            get { return canRead; }
            set
            {
                canRead = value;
                OnPropertyChanged("CanRead");
            }
        }

        private bool canWrite = false;
        public bool CanWrite
        {
            get { return canWrite; }
            set
            {
                canWrite = value;
                OnPropertyChanged("CanWrite");
            }
        }
        public abstract bool IsDeviceChannelToAdjustment { get; }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// CanWrite stays false after construction and only becomes true once a read completes, so
        /// writing is not offered before data exists.
        /// </summary>
        public AdjustmentVM(DeviceViewModel aDeviceVM)
        {
            DeviceVM = aDeviceVM;
            InitCommands();
        }

        private void InitCommands()
        {
            CanRead = true;
            ReadCommand = new RelayCommand(o => { ReadData(); });
            WriteCommand = new RelayCommand(o => { WriteData(); });

        }
        #endregion

        #region Commands
        public RelayCommand ReadCommand { get; private set; }
        public RelayCommand WriteCommand { get; private set; }
        #endregion

        #region EventHandlers
        protected void OnChangeCanButtonsEvent(object sender, BoolChangeEventArgs e)
        {
            ChangeCanButtonsEvent?.Invoke(sender, e);
        }
        #endregion Eventhandlers

        #region Methods
        /// <summary>
        /// Raises the success flag and clears it ten seconds later on a separate thread. The thread
        /// is marked background, so a pending wait does not keep the application alive at exit.
        /// </summary>
        private void SetWriteSucces()
        {
            TRHAdjustmentVM.IsWriteSucces = true;
            Thread thrMyThread = new Thread(() => 
            {
                Thread.Sleep(10000);
                TRHAdjustmentVM.IsWriteSucces = false;
            });
            thrMyThread.IsBackground = true;
            thrMyThread.Name = "waitThreadIsWriteSuccesToFalse";
            thrMyThread.Start();
        }
        /// <summary>
        /// Disables writing and shows the waiting panel while the read runs. Both handlers are
        /// attached before Start, so a result raised during Start is still handled.
        /// </summary>
        internal virtual void ReadData()
        {
            if (isReading)
            {
                return;//FOR EXAMPLE ur clicking very fast return this method
            }
            isReading = true;

            CanWrite = false;
            Content = new WaitingPnl(StrLocal.FixMainServiceReading);

            Process process = GetReadEEPROMDigiSondProcess();
            process.StoppedEvent += new Process.ProccesStoppedEventHandler(readEEPROMProcess_StoppedEvent);
            process.CompletedEvent += new Process.ProccesCompletedEventHandler(readEEPROMProcess_CompletedEvent);
            process.Start();
        }

        /// <summary>
        /// CommProcess was stopped by an unkown exception
        /// </summary>
        private void readEEPROMProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            isReading = false;
            // Only a stop with an error replaces the waiting panel with a message panel built from
            // the exception.
            if (e.StoppedByError)
            {
                ExcExplorer excExplorer = new ExcExplorer(e.Error);
                Content = new NotCommPnl(excExplorer.UserMessage);
                CanWrite = false;
            }
        }

        /// <summary>
        /// CommProcess completed 
        /// </summary>
        private void readEEPROMProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            isReading = false;
            IEEPROMDigiSondResponseData response = e.ResponseData as IEEPROMDigiSondResponseData;
            // The raw image is kept alongside the decoded configuration because later writes patch
            // and send bytes from it.
            lastReadedIEEPROMDigiSondData = response.EEPROMDigiSondData;
            DigiSondConfigurationBuilder digiSondBuilder = new DigiSondConfigurationBuilder();
            SondData = new DigiSondConfiguration();

            digiSondBuilder.Decode(response.EEPROMDigiSondData, SondData);

            // The TRH view model is created on the first read and reused afterwards, with only its
            // SondData replaced, so later reads keep the same instance.
            if (TRHAdjustmentVM == null)
            {
                TRHAdjustmentVM = new TRHAdjustmentVM(SondData);
            }
            else
            {
                TRHAdjustmentVM.SondData = SondData;
            }

            // Shows the calibration view, recomputes the calibration points from the new data,
            // then enables writing and notifies listeners that the read finished.
            Content = GetCalibrationContentForDigiSond();
            TRHAdjustmentVM.ComputeCalibrationPoints();
            CanWrite = true;
            ReadEEPROMCompletedEvent?.Invoke(this, new EventArgs());
        }
        internal abstract Process GetReadEEPROMDigiSondProcess();
        /// <summary>
        /// Example: with a 128-byte cached image, EncodeCalib writes into it at offset 80, and
        /// bytes 80 to 111 are copied into a 32-byte array that is the only data sent.
        /// </summary>
        internal virtual void WriteData()
        {
            CanWrite = false;
            TRHAdjustmentVM.IsWriteSucces = false;
            // Remembered so the write completion can put the calibration view back in place of the
            // waiting panel.
            previousContent = Content;
            Content = new WaitingPnl(StrLocal.FixMainServiceWritting);
            // The subclass pushes the edited points into SondData here, before encoding, so the
            // written bytes reflect the edits.
            SetCalibrationPointToWrite();
            DigiSondConfigurationBuilder sondBuilder = new DigiSondConfigurationBuilder();
            sondBuilder.EncodeCalib(SondData, ref lastReadedIEEPROMDigiSondData, _EepromDigiStartAdressCalib);
            byte[] tableToWrite = new byte[_EepromDigiLengthCalib];
            Array.Copy(lastReadedIEEPROMDigiSondData, _EepromDigiStartAdressCalib, tableToWrite, 0, _EepromDigiLengthCalib);

            Process process = GetWriteEEPROMDigiSondProcess(tableToWrite);
            process.StoppedEvent += new Process.ProccesStoppedEventHandler(writeEEPROMProcess_StoppedEvent);
            process.CompletedEvent += new Process.ProccesCompletedEventHandler(writeEEPROMProcess_CompletedEvent);
            process.Start();
        }

        /// <summary>
        /// Method for write calibration data on edit grid
        /// </summary>
        internal abstract void SetCalibrationPointToWrite();

        /// <summary>
        /// CommProcess stopped by an unkown exception
        /// </summary>
        private void writeEEPROMProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            // On error, shows the message panel, keeps writing disabled and posts an error
            // notification with the exception text and the device description. previousContent is
            // not restored on this path.
            if (e.StoppedByError)
            {
                ExcExplorer excExplorer = new ExcExplorer(e.Error);
                Content = new NotCommPnl(excExplorer.UserMessage);
                CanWrite = false;
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.error, StrLocal.FixMainNotifyFailedWriteEEPROMDigiSondTitle, null) { Description = $"{StrLocal.FixMainNotifyFailedWriteEEPROMDigiSondDesc} \n{(e.Error == null ? "" : new ExcExplorer(e.Error).UserMessage)}", DeviceDesc = DeviceVM.Desc });
            }
        }
        /// <summary>
        /// CommProcess completed
        /// </summary>
        private void writeEEPROMProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // Restores the calibration view, raises the timed success flag and rereads the device,
            // so the displayed data comes back from the EEPROM. It then posts an information
            // notification.
            CanWrite = true; Content = previousContent;
            SetWriteSucces();
            ReadData();
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, StrLocal.FixMainNotifyWriteEEPROMDigiSondTitle, null) { Description = StrLocal.FixMainNotifyWriteEEPROMDigiSondDesc, DeviceDesc = DeviceVM.Desc });
        }

        internal abstract Process GetWriteEEPROMDigiSondProcess(byte[] writeData);
        internal abstract ContentControl GetCalibrationContentForDigiSond();
        #endregion Methods
    }
}
