using System;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;
using Melvitia.CommService.Common;
using Melvitia.Configuration.Builder;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.ControlLibrary.UserControls.ActionControl;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels
{
    /// <summary>
    /// A device's configuration restored in the service dialog, step by step: from a file (its
    /// serial number checked against the device's) or from the factory backup the device keeps;
    /// the memory read is kept in a backup file, the records are downloaded first where the user
    /// chooses, then the configuration is written. The family's subclass gives the processes and
    /// the memory's layout.
    /// </summary>
    public abstract class RestoreConfigurationViewModel : ViewModelBase
    {
        #region Variables
        private bool isBeforeRun = true;
        private bool isDone;
        private bool isFail;
        private bool wantToDownloadData;
        private int newSN;
        private RestoreConfigurationTypeEnum restoreType;
        private ActionItemVM actualAction;

        /// <summary>The configuration comes from a file of another serial number (the user agreed).</summary>
        protected bool diffSN;

        /// <summary>The configuration to write, in the layout of the family's builder.</summary>
        protected byte[] configurationData;
        #endregion

        #region Properties
        /// <summary>The device restored.</summary>
        public DeviceViewModel DeviceViewModel { get; private set; }

        /// <summary>The steps started so far.</summary>
        public ObservableCollection<ActionItemVM> Actions { get; } = new ObservableCollection<ActionItemVM>();

        /// <summary>True until the restore starts.</summary>
        public bool IsBeforeRun
        {
            get { return isBeforeRun; }
            set { isBeforeRun = value; OnPropertyChanged("IsBeforeRun"); }
        }

        /// <summary>The restore ended written.</summary>
        public bool IsDone
        {
            get { return isDone; }
            set { isDone = value; OnPropertyChanged("IsDone"); }
        }

        /// <summary>The restore ended without writing.</summary>
        public bool IsFail
        {
            get { return isFail; }
            set { isFail = value; OnPropertyChanged("IsFail"); }
        }

        /// <summary>Starts the restore.</summary>
        public RelayCommand StartRestoreCommand { get; private set; }
        #endregion

        #region Constructors
        protected RestoreConfigurationViewModel(DeviceViewModel aDeviceViewModel)
        {
            DeviceViewModel = aDeviceViewModel;
            StartRestoreCommand = new RelayCommand(o => RestoreConfiguration());
        }
        #endregion

        #region Events
        /// <summary>The dialog's buttons may be used (false while the restore runs).</summary>
        internal event EventHandler<BoolChangeEventArgs> ChangeCanButtonsEvent;
        #endregion

        #region Hooks
        /// <summary>From a file or from the factory backup.</summary>
        protected abstract RestoreConfigurationTypeEnum GetRestroreType();

        /// <summary>Decodes a configuration memory; its serial number when it decodes.</summary>
        protected abstract bool DecodeConfigurationForCheckValidAndSN(byte[] confData, FirmwareMelvitiaType fw, out ConfigurationBuilderError errorSummary, out int newSerialNumber);

        /// <summary>Reads the device's memory (kept in the backup file; the factory backup comes from it).</summary>
        protected abstract Process GetReadConfigurationProcess();

        /// <summary>The factory backup in the memory read, in the builder's layout.</summary>
        protected abstract byte[] GetConfDataFromFactoryBackup(OpResponseData responseData);

        protected abstract Process GetDownloadRecordsProcces();

        /// <summary>The write, whose data comes when its edit session is open (GetWriteConfData).</summary>
        protected abstract Process GetWriteConfigurationProcess();

        protected abstract OpRequestData GetWriteConfData(Process writeConfProcess);
        #endregion

        #region Methods
        private void RestoreConfiguration()
        {
            DialogResultEnum dr = BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNoCancel, StrLocal.FixServiceDlgDownload, StrLocal.FixServiceDlgDownloadDesc);
            if (dr == DialogResultEnum.Cancel)
                return;
            wantToDownloadData = dr == DialogResultEnum.Yes;
            restoreType = GetRestroreType();
            if (restoreType == RestoreConfigurationTypeEnum.file && !LoadFromFile())
                return;
            IsBeforeRun = false;
            ChangeCanButtonsEvent?.Invoke(this, new BoolChangeEventArgs(false));
            ReadActualConfiguration();
        }

        /// <summary>
        /// The configuration from a file the user picks; false (nothing changed on the device) when
        /// none is picked, it doesn't load or decode, or the user won't take another serial number.
        /// </summary>
        private bool LoadFromFile()
        {
            diffSN = false;
            var dialog = new OpenFileDialog { InitialDirectory = TurtleConsts.Instance.DefaultDataFolder };
            if (dialog.ShowDialog() != true)
                return false;
            NewAction(StrLocal.FixServiceAction6);
            MSXEntries msx;
            try
            {
                MSXStorage.LoadFromFile(dialog.FileName, out msx);
            }
            catch (Exception ex)
            {
                return Fail(StrLocal.FixServiceDlgNotLoadFile, new ExcExplorer(ex).UserMessage);
            }
            configurationData = msx.DevConfBlock.Data;
            if (!DecodeConfigurationForCheckValidAndSN(configurationData, DeviceViewModel.fw, out ConfigurationBuilderError error, out newSN))
                return Fail(StrLocal.FixServiceDlgCannotDecode, error == null ? "" : error.ToString());
            actualAction.State = ActionStateEnum.Done;
            if (DeviceViewModel.SerialNumber.HasValue && DeviceViewModel.SerialNumber.Value != newSN)
            {
                if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixServiceDlgDifferentSN, StrLocal.FixServiceDlgDifferentSNDesc) == DialogResultEnum.No)
                {
                    actualAction.State = ActionStateEnum.HasWarn;
                    IsFail = true;
                    return false;
                }
                diffSN = true;
            }
            return true;
        }

        private bool Fail(string title, string message)
        {
            actualAction.State = ActionStateEnum.Failed;
            IsFail = true;
            BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, title, StrLocal.FixServiceDlgProcessFailedByError + " " + message);
            return false;
        }

        private void ReadActualConfiguration()
        {
            NewAction(restoreType == RestoreConfigurationTypeEnum.eeprom ? StrLocal.FixServiceAction1 : StrLocal.FixServiceAction2);
            Process process = GetReadConfigurationProcess();
            process.CompletedEvent += (s, e) =>
            {
                actualAction.State = ActionStateEnum.Done;
                if (restoreType == RestoreConfigurationTypeEnum.eeprom)
                    configurationData = GetConfDataFromFactoryBackup(e.ResponseData);
                BackupActualConfiguration(((IReadConfResponseData)e.ResponseData).ConfData);
            };
            process.StoppedEvent += (s, e) =>
            {
                actualAction.State = ActionStateEnum.Failed;
                // Without the factory backup there is nothing to write; a file's configuration
                // may be written without a backup where the user agrees.
                if (restoreType == RestoreConfigurationTypeEnum.eeprom || !GoOnAfterFailure(StrLocal.FixServiceDlgNotBackUp, e))
                    EndRestoreConfiguration(false);
                else
                    DownloadRecordData();
            };
            process.Start();
        }

        /// <summary>Keeps the memory read in a backup file beside the device's records.</summary>
        private void BackupActualConfiguration(byte[] memory)
        {
            if (restoreType == RestoreConfigurationTypeEnum.eeprom)
                NewAction(StrLocal.FixServiceAction2);
            try
            {
                string folder = MSXEntries.MakePath(ProgramSettingsContainer.ProgramSettings.DataFolder, DeviceViewModel.SerialNumber.GetValueOrDefault());
                if (!Directory.Exists(folder))
                    folder = ProgramSettingsContainer.ProgramSettings.DataFolder;
                string fileName = Path.Combine(folder, MSXEntries.MakeFileName(DeviceViewModel.SerialNumber.GetValueOrDefault(), DateTime.Now));
                MSXStorage.SaveToFile(new MSXEntries(Path.ChangeExtension(fileName, null) + "_" + StrLocal.FixServiceBackupConfigurationFilePostfix + MSXEntries.EXTENSION, TurtleConsts.Instance.GetPCInfo())
                {
                    DevType = DeviceViewModel.Type,
                    DevConfBlock = new MSXBlock(1, memory),
                    DevInfoBlock = new MSXBlock(1, (DeviceViewModel.fw ?? new FirmwareMelvitiaType()).Data)
                });
                actualAction.State = ActionStateEnum.Done;
            }
            catch (Exception ex)
            {
                actualAction.State = ActionStateEnum.Failed;
                if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, StrLocal.FixServiceDlgNotBackUp,
                    StrLocal.FixServiceDlgProcessFailedByError + " " + new ExcExplorer(ex).UserMessage) == DialogResultEnum.No)
                {
                    EndRestoreConfiguration(false);
                    return;
                }
            }
            DownloadRecordData();
        }

        private void DownloadRecordData()
        {
            NewAction(StrLocal.FixServiceAction3);
            if (!wantToDownloadData)
            {
                actualAction.State = ActionStateEnum.HasWarn;
                actualAction.Comment = StrLocal.FixSkipped;
                WriteConf();
                return;
            }
            Process process = GetDownloadRecordsProcces();
            process.CompletedEvent += (s, e) =>
            {
                actualAction.State = ActionStateEnum.Done;
                // The write erases the records: the device keeps those downloaded.
                (DeviceViewModel as IRecordsDevice)?.DownloadRecordsCompleted(e.ResponseData);
                WriteConf();
            };
            process.StoppedEvent += (s, e) =>
            {
                actualAction.State = ActionStateEnum.Failed;
                if (GoOnAfterFailure(StrLocal.FixServiceDlgNotDownload, e))
                    WriteConf();
                else
                    EndRestoreConfiguration(false);
            };
            process.Start();
        }

        /// <summary>Asks whether to go on after a step that failed.</summary>
        private static bool GoOnAfterFailure(string title, ProcessStoppedEventArgs e)
        {
            string message = e.StoppedByError ? StrLocal.FixServiceDlgProcessFailedByError + " " + new ExcExplorer(e.Error).UserMessage : StrLocal.FixServiceDlgProcessFailed;
            return BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, title, message) == DialogResultEnum.Yes;
        }

        private void WriteConf()
        {
            NewAction(StrLocal.FixServiceAction4);
            Process process = GetWriteConfigurationProcess();
            (process as IConfigurationWithEditModeProcess).StartEditedEvent += (s, e) =>
                (process as IWriteConfigurationProcess).SetWriteConfData(GetWriteConfData(process));
            process.CompletedEvent += (s, e) =>
            {
                actualAction.State = ActionStateEnum.Done;
                NewAction(StrLocal.FixServiceAction5);
                actualAction.State = ActionStateEnum.Done;
                EndRestoreConfiguration(true);
            };
            process.StoppedEvent += (s, e) =>
            {
                actualAction.State = ActionStateEnum.Failed;
                EndRestoreConfiguration(false);
            };
            process.Start();
        }

        /// <summary>
        /// Ends the restore; a configuration of another serial number written, the device goes on
        /// under that number.
        /// </summary>
        private void EndRestoreConfiguration(bool done)
        {
            IsDone = done;
            IsFail = !done;
            ChangeCanButtonsEvent?.Invoke(this, new BoolChangeEventArgs(true));
            if (done && diffSN)
            {
                DeviceViewModel.CommunicationIdent.SerialNumber = newSN;
                DeviceViewModel.GetDeviceState();
            }
        }

        private void NewAction(string name)
        {
            actualAction = new ActionItemVM(name);
            Actions.Add(actualAction);
        }
        #endregion
    }
}
