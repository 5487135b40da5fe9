/*
 * A generic base for record-keeping devices. The subclass supplies a block builder and its record
 * processes; this class builds a RecordDevice over itself and forwards the record state, commands
 * and operations to it. Each forwarding setter writes to that part and then raises PropertyChanged
 * with the property's name. Configuration decoding and encoding go through the builder at offset
 * 0, into a new TConf or into a copy of the original bytes. Records are saved as an MSX file built
 * from the response, the device type, the firmware and the PC information.
 */
using System.Windows.Input;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Types;
using Melvitia.MSXUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Types;
using UriahCommon.Enums;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>
    /// Base view model for a device that keeps records but shows no live values and whose
    /// configuration memory is one block (RS logger, Commeter; TConf their configuration, decoded
    /// and encoded by the block builder): the record work is delegated to a RecordDevice part, and
    /// the members here forward to it.
    /// </summary>
    public abstract class DeviceWithRecordsViewModel<TConf, TError> : DeviceViewModel, IRecordsDevice
        where TConf : ConfigurationWithConfNumber, new()
        where TError : ConfigurationBuilderError<ConfigurationBlockErrorEnum>, new()
    {
        #region Variables
        /// <summary>
        /// This object owns the part: it is created in the constructor and disposed in Dispose.
        /// </summary>
        private readonly RecordDevice recordPart;
        /// <summary>
        /// Passed in by the subclass, used for both Configuration_Download3_Decode and
        /// Configurtaion_Encode.
        /// </summary>
        private readonly ConfigurationBlockBuilder<TConf, TError> builder;
        #endregion

        #region Constructors
        protected DeviceWithRecordsViewModel(DeviceIdent deviceIdent, ConfigurationBlockBuilder<TConf, TError> builder) : base(deviceIdent)
        {
            this.builder = builder;
            recordPart = new RecordDevice(this);
            // The handler is virtual and empty here, so a subclass override is what receives erase
            // errors.
            recordPart.OnEraseDataMemoryError += OnEraseDataMemoryError;
            // As DeviceWithDisplayAndRecordsViewModel: roles up to Super may erase records.
            recordPart.HasRightToEraseRecord = () => UserRole <= UserRoleEnum.Super;
            // The lambda reads the virtual property at call time, so a subclass override applies
            // even though it is set in the base constructor.
            recordPart.CanErasaRecordAfterDownloadFunc = () => CanErasaRecordAfterDownload;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Empty until DeviceInfoData has been read; after that the name is looked up by Kind cast
        /// to ushort.
        /// </summary>
        public override string Model => DeviceInfoData == null ? "" : App.VisionData.DeviceTypesNames.GetName((ushort)DeviceInfoData.Kind);
        public override string PicturePath => "";
        public override string RecordIntervalInfo => "";
        /// <summary>The RS logger's licence module (TurtleSubjectEnum has none of the Commeter's).</summary>
        public override bool IsFullLicence => TurtleCwl.Instance.IsActivated(TurtleSubjectEnum.VisionSwRSLogger);
        /// <summary>
        /// With no series and no key identity, these devices report null for both.
        /// </summary>
        public override DeviceSerieEnum? SerieId => null;
        public override string KeyIdent => null;
        protected override bool WantToOrigConfToFile => false;

        /// <summary>
        /// Subclasses declare whether they have a counter, and GetDependentClearCounterProcess must
        /// agree with it.
        /// </summary>
        public abstract bool HasCounter { get; }

        public virtual bool CanErasaRecordAfterDownload { get { return true; } }

        /// <summary>
        /// This and the following setters store the value in recordPart first and only then notify,
        /// so a binding that rereads the property sees the new value.
        /// </summary>
        public bool DownloadingRecords { get { return recordPart.DownloadingRecords; } set { recordPart.DownloadingRecords = value; OnPropertyChanged("DownloadingRecords"); } }

        public double DownloadingRecordsProgress { get { return recordPart.DownloadingRecordsProgress; } set { recordPart.DownloadingRecordsProgress = value; OnPropertyChanged("DownloadingRecordsProgress"); } }

        public bool EraseDataAfterDownLoad { get { return recordPart.EraseDataAfterDownLoad; } set { recordPart.EraseDataAfterDownLoad = value; OnPropertyChanged("EraseDataAfterDownLoad"); } }

        public bool ErasingMemory { get { return recordPart.ErasingMemory; } set { recordPart.ErasingMemory = value; OnPropertyChanged("ErasingMemory"); } }

        public double ErasingRecordsProgress { get { return recordPart.ErasingRecordsProgress; } set { recordPart.ErasingRecordsProgress = value; OnPropertyChanged("ErasingRecordsProgress"); } }

        public bool IsLogging { get { return recordPart.IsLogging; } set { recordPart.IsLogging = value; OnPropertyChanged("IsLogging"); } }

        public bool ReadingRecord { get { return recordPart.ReadingRecord; } set { recordPart.ReadingRecord = value; OnPropertyChanged("ReadingRecord"); } }

        public int RamOccupation { get { return recordPart.RamOccupation; } set { recordPart.RamOccupation = value; OnPropertyChanged("RamOccupation"); } }

        public bool ClearingCounter { get { return recordPart.ClearingCounter; } set { recordPart.ClearingCounter = value; OnPropertyChanged("ClearingCounter"); } }

        public double ClearingCounterProgress { get { return recordPart.ClearingCounterProgress; } set { recordPart.ClearingCounterProgress = value; OnPropertyChanged("ClearingCounterProgress"); } }

        public ICommand DownloadRecordsCommand { get { return recordPart.DownloadRecordsCommand; } }

        public ICommand EraseRecordsCommand { get { return recordPart.EraseRecordsCommand; } }

        public ICommand ClearCounterCommand { get { return recordPart.ClearCounterCommand; } }
        #endregion

        #region Methods
        /// <summary>
        /// As DeviceWithDisplayAndRecordsViewModel: closing a downloaded file's tab releases the file
        /// from this device, whose content the file keeps.
        /// </summary>
        internal override bool RemoveTabItem(TabItemViewModel tab)
        {
            // Only a foreign tab whose base view model is a file is handled specially. Its file is
            // detached from this device before the two-argument removal is called with false.
            if (tab is ForeignTabItemViewModel && ((ForeignTabItemViewModel)tab).BaseOnDeviceViewModel is FileViewModel)
            {
                ((FileViewModel)((ForeignTabItemViewModel)tab).BaseOnDeviceViewModel).OwnerDeviceViewModel = null;
                return base.RemoveTabItem(tab, false);
            }
            // Every other tab goes through the ordinary removal.
            return base.RemoveTabItem(tab);
        }

        protected override bool Configuration_Download3_Decode(IReadConfResponseData confResponseData, out Melvitia.Configuration.Types.Configuration configuration, out ConfigurationBuilderError errorSummary)
        {
            // A fresh TConf is built for each decode, so no earlier configuration's values carry
            // over.
            var conf = new TConf();
            bool result = builder.Decode(confResponseData.ConfData, 0, conf, out TError error);
            // The configuration and error are assigned whether or not the decode succeeded;
            // callers must check the returned bool.
            configuration = conf;
            errorSummary = error;
            return result;
        }

        protected override bool Configurtaion_Encode(byte[] originalData, Melvitia.Configuration.Types.Configuration configuration, out byte[] dataToWrite, out ConfigurationBuilderError errorSummary)
        {
            // The encoder writes into a copy, so originalData stays unchanged. A null originalData
            // gives a null copy, which is passed by ref to the builder as it is.
            dataToWrite = (byte[])originalData?.Clone();
            // The configuration must be a TConf, or the cast throws.
            bool result = builder.Encode((TConf)configuration, ref dataToWrite, 0, out TError error);
            errorSummary = error;
            return result;
        }

        /// <summary>
        /// The subclass returns null here when it has no counter.
        /// </summary>
        public abstract Process GetDependentClearCounterProcess();

        public abstract Process GetDependentEraseRecordsProcess();

        public abstract IRecordProcess GetDownloadRecordsProcess();

        public void ClearCounter()
        {
            recordPart.ClearCounter();
        }

        public void CloseFile(FileViewModel fileViewModel)
        {
            recordPart.CloseFile(fileViewModel);
        }

        public void StartDownloadRecords(bool usedDefaultFileName)
        {
            recordPart.StartDownloadRecords(usedDefaultFileName);
        }

        public void DownloadRecordsCompleted(OpResponseData responseData)
        {
            recordPart.DownloadRecordsCompleted(responseData);
        }

        public void EraseRecords()
        {
            recordPart.EraseRecords();
        }

        /// <summary>
        /// Empty by default; subclasses override it to react when erasing data memory fails.
        /// </summary>
        public virtual void OnEraseDataMemoryError(object sender, ProcessStoppedEventArgs e)
        {
        }

        /// <summary>
        /// The combined download-then-erase sequence is left to recordPart.
        /// </summary>
        public void DownloadDataAndErase()
        {
            recordPart.DownloadDataAndErase();
        }

        /// <summary>The records that a write downloaded before it are saved as a download's.</summary>
        public void DownloadRecordAfterWriteConfiguration(ProcessCompletedEventArgs processData)
        {
            // The completed write's ResponseData is passed to the same completion path as a normal
            // download.
            recordPart.DownloadRecordsCompleted(processData.ResponseData);
        }

        /// <summary>
        /// Saves the records, with the configuration and device information they came with, to a
        /// new file in path; returns its full path.
        /// </summary>
        public string SaveToFileRecords(IRecordsResponseData responseData, string path, string recordNote)
        {
            // The as-cast gives null for any other response type, so fw is then not set from the
            // response.
            byte[] info = (responseData as ReadDataMemoryResponseData)?.DeviceInfoData;
            // Four bytes are read from the device information. When it has fewer, fw keeps its
            // current value, and a null fw becomes a default FirmwareMelvitiaType below.
            if (info != null && info.Length >= 4)
                fw = new FirmwareMelvitiaType(info[0], info[1], info[2], info[3]);
            MSXEntries msxEntry = MsxHelper.DataMemoryToMsxEntries(Type, fw ?? new FirmwareMelvitiaType(), responseData, path,
                TurtleConsts.Instance.GetPCInfo(), TurtleConsts.Instance.ProgramID, recordNote);
            MSXStorage.SaveToFile(msxEntry);
            // The entry's FileName is returned after the file is written, so callers get the path
            // of the saved file.
            return msxEntry.FileName;
        }

        /// <summary>The file's view model, by the family of the device in the file.</summary>
        public FileViewModel GetFileViewModel(string fileName)
        {
            // The file is opened by name alone; this device does not take part in choosing the
            // view model.
            return FilesRootViewModel.CreateFileViewModel(fileName);
        }

        public override void Dispose()
        {
            // The record part is disposed before the base is disposed.
            recordPart.Dispose();
            base.Dispose();
        }
        #endregion
    }
}
