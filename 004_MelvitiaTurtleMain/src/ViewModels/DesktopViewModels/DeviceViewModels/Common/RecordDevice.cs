using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melvitia.CommService.Common;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>
    /// The records part of a device: downloading the records into a file shown in the device,
    /// erasing the device's memory and clearing its counter. The state goes through the device's
    /// properties, so that it notifies.
    /// </summary>
    public class RecordDevice : IDisposable
    {
        #region Variables
        private readonly DeviceViewModel deviceVM;
        private readonly IRecordsDevice records;
        private Process downloadProcess;
        private Process eraseProcess;
        private Process clearCounterProcess;
        #endregion

        #region Properties
        public bool DownloadingRecords { get; set; }
        public double DownloadingRecordsProgress { get; set; }
        public bool EraseDataAfterDownLoad { get; set; }
        public bool ErasingMemory { get; set; }
        public double ErasingRecordsProgress { get; set; }
        public bool IsLogging { get; set; }
        public bool ReadingRecord { get; set; }
        public int RamOccupation { get; set; }
        public bool ClearingCounter { get; set; }
        public double ClearingCounterProgress { get; set; }

        /// <summary>The user may erase the device's records.</summary>
        public Func<bool> HasRightToEraseRecord { get; set; }

        /// <summary>The records may be erased after they were downloaded.</summary>
        public Func<bool> CanErasaRecordAfterDownloadFunc { get; set; }

        public ICommand DownloadRecordsCommand { get; private set; }
        public ICommand EraseRecordsCommand { get; private set; }
        public ICommand ClearCounterCommand { get; private set; }
        #endregion

        #region Constructors
        /// <param name="deviceVM">the device, an IRecordsDevice</param>
        public RecordDevice(DeviceViewModel deviceVM)
        {
            if (!(deviceVM is IRecordsDevice))
                throw new ArgumentException("The device must implement IRecordsDevice.", "deviceVM");
            this.deviceVM = deviceVM;
            records = (IRecordsDevice)deviceVM;

            DownloadRecordsCommand = new RelayCommand(o => StartDownloadRecords(true));
            EraseRecordsCommand = new RelayCommand(o =>
            {
                if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixMainDlgEraseDataTitle, StrLocal.FixMainDlgEraseDataMessage) == DialogResultEnum.Yes)
                    EraseRecords();
            });
            ClearCounterCommand = new RelayCommand(o => ClearCounter());
        }
        #endregion

        #region Methods
        /// <summary>Downloads the records and, when asked, erases them afterwards.</summary>
        public void DownloadDataAndErase()
        {
            records.EraseDataAfterDownLoad = true;
            StartDownloadRecords(true);
        }

        /// <summary>
        /// Downloads the device's records; they are saved to a file that opens in the device.
        /// </summary>
        /// <param name="usedDefaultFileName">the file is named by date and time (no note)</param>
        public void StartDownloadRecords(bool usedDefaultFileName)
        {
            if (records.DownloadingRecords)
                return;

            downloadProcess = records.GetDownloadRecordsProcess() as Process;
            if (downloadProcess == null)
                return;

            Run(downloadProcess, busy => records.DownloadingRecords = busy, progress => records.DownloadingRecordsProgress = progress,
                e => DownloadRecordsCompleted(e.ResponseData),
                (s, e) => NotifyStopped(e, StrLocal.FixMainNotifyDownloadUnsuccessful, StrLocal.FixMainNotifyDownloadUnsuccessfulDescription));
        }

        /// <summary>
        /// The records came: they are saved to the device's folder under the data folder, and the
        /// file opens in the device and in the device's files group (kept in the settings); then
        /// they are erased where that was asked. Records the device can't save fail with its notice.
        /// </summary>
        public void DownloadRecordsCompleted(OpResponseData responseData)
        {
            records.DownloadingRecords = false;
            records.DownloadingRecordsProgress = 100;

            IRecordsResponseData recordsData = responseData as IRecordsResponseData;
            if (recordsData == null)
            {
                deviceVM.Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyDownloadUnsuccessful, StrLocal.FixMainNotifyDownloadUnsuccessfulDescription);
                return;
            }

            try
            {
                string fileName = records.SaveToFileRecords(recordsData, DeviceFolder(), string.Empty);
                Application.Current.Dispatcher.Invoke(() => OpenFile(fileName));
            }
            catch (Exception ex)
            {
                deviceVM.Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyDownloadUnsuccessful, new ExcExplorer(ex).UserMessage);
                return;
            }
            deviceVM.Notify(ActionLevelEnum.information, StrLocal.FixMainNotifyDownloadCompleted, StrLocal.FixMainNotifyDownloadCompletedDescription);

            if (records.EraseDataAfterDownLoad && (CanErasaRecordAfterDownloadFunc == null || CanErasaRecordAfterDownloadFunc()))
            {
                records.EraseDataAfterDownLoad = false;
                EraseRecords();
            }
        }

        /// <summary>
        /// The device's folder under the data folder, named by its serial number or description as
        /// the subfolder setting says; made where missing.
        /// </summary>
        private string DeviceFolder()
        {
            ProgramSettingsModel settings = ProgramSettingsContainer.ProgramSettings;
            string index = settings.SubFolderNamedBy == SubFolderNamedByEnum.name && !string.IsNullOrEmpty(deviceVM.Desc)
                ? deviceVM.Desc : deviceVM.SerialNumber.GetValueOrDefault().ToString();
            string folder = MSXEntries.MakePath(settings.DataFolder, index);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Opens the downloaded file (on the UI thread) in the device's files group, made where
        /// missing, and as a tab of the device; exports it to the database where the settings ask.
        /// </summary>
        private void OpenFile(string fileName)
        {
            FileViewModel fileViewModel = records.GetFileViewModel(fileName);
            if (fileViewModel == null)
                return;

            FilesRootViewModel files = ManageDeviceViewModelContainer.Instance.Files;
            int serialNumber = deviceVM.SerialNumber.GetValueOrDefault();
            FilesGroupViewModel group = files.GetGroups().FirstOrDefault(g => g.AssociateDeviceSerialNumber == serialNumber);
            if (group == null)
            {
                group = new FilesGroupViewModel(serialNumber, deviceVM.Desc);
                files.AddItemVM(group);
            }
            group.AddItemVM(fileViewModel);

            fileViewModel.OwnerDeviceViewModel = deviceVM;
            deviceVM.AddTabItem(new ForeignTabItemViewModel(fileViewModel, fileViewModel.GetDesktopByType(DesktopItemTypeEnum.Records)) { IsSelected = true });
            if (ProgramSettingsContainer.ProgramSettings.SendDataToDBAuto)
                fileViewModel.ExportToDatabase();
        }

        /// <summary>Erases the records in the device, where the user has the right.</summary>
        public void EraseRecords()
        {
            if (HasRightToEraseRecord != null && !HasRightToEraseRecord())
            {
                deviceVM.Notify(ActionLevelEnum.warning, StrLocal.FixMainNotifyCannotEraseData, StrLocal.InsufficientRights);
                return;
            }
            if (records.ErasingMemory)
                return;

            eraseProcess = records.GetDependentEraseRecordsProcess();
            if (eraseProcess == null)
                return;

            Run(eraseProcess, busy => records.ErasingMemory = busy, progress => records.ErasingRecordsProgress = progress,
                e => deviceVM.Notify(ActionLevelEnum.information, StrLocal.FixMainNotifyEraseDataCompleted, null),
                (s, e) =>
                {
                    OnEraseDataMemoryError?.Invoke(s, e);
                    NotifyStopped(e, StrLocal.FixMainNotifyCannotEraseData, null);
                });
        }

        /// <summary>Clears the device's counter.</summary>
        public void ClearCounter()
        {
            if (!records.HasCounter || records.ClearingCounter)
                return;

            clearCounterProcess = records.GetDependentClearCounterProcess();
            if (clearCounterProcess == null)
                return;

            Run(clearCounterProcess, busy => records.ClearingCounter = busy, progress => records.ClearingCounterProgress = progress,
                e => deviceVM.Notify(ActionLevelEnum.information, StrLocal.FixMainNotifyClearCounterCompleted, null),
                (s, e) => NotifyStopped(e, StrLocal.FixMainNotifyCannotClearCounter, null));
        }

        /// <summary>Closes the file's tab in the device.</summary>
        public void CloseFile(FileViewModel fileViewModel)
        {
            TabItemViewModel tab = deviceVM.BindTabs.FirstOrDefault(w => w is ForeignTabItemViewModel && ((ForeignTabItemViewModel)w).BaseOnDeviceViewModel == fileViewModel);
            if (tab != null)
                deviceVM.RemoveTabItem(tab);
        }

        /// <summary>
        /// Starts the process with the busy flag set and its progress followed; the flag is cleared
        /// when it ends.
        /// </summary>
        private static void Run(Process process, Action<bool> setBusy, Action<double> setProgress,
            Action<ProcessCompletedEventArgs> completed, Process.ProccesStoppedEventHandler stopped)
        {
            setBusy(true);
            setProgress(0);
            if (process is IProgressPercentProcess)
                ((IProgressPercentProcess)process).ProgressPercentEvent += (s, e) => setProgress(e.ProgressPercent);
            process.CompletedEvent += (s, e) => { setBusy(false); completed(e); };
            process.StoppedEvent += (s, e) => { setBusy(false); stopped(s, e); };
            process.Start();
        }

        /// <summary>Tells of a process stopped by an error.</summary>
        private void NotifyStopped(ProcessStoppedEventArgs e, string title, string description)
        {
            if (e.StoppedByError)
                deviceVM.Notify(ActionLevelEnum.warning, title, e.Error == null ? description : new ExcExplorer(e.Error).UserMessage);
        }

        public void Dispose()
        {
            foreach (Process process in new[] { downloadProcess, eraseProcess, clearCounterProcess })
            {
                if (process != null && process.IsRunning)
                    process.Stop();
            }
        }
        #endregion

        #region Events
        /// <summary>Erasing the device's memory stopped.</summary>
        public event Process.ProccesStoppedEventHandler OnEraseDataMemoryError;
        #endregion
    }
}
