/*
 * Drives a configuration restore on a multilogger as a chain of steps: ask whether to download
 * records, run the subclass's first step, read the current configuration, save it as a backup
 * file, optionally download records, write the new configuration, and end. Each step calls
 * NewAction to append an item to Actions and then sets that item's state, so actualAction is the
 * shared pointer every handler marks. Steps move forward only inside the completed and stopped
 * handlers of the read, download and write processes, so the order is set by those callbacks.
 * Subclasses supply restoreType through GetRestroreType and start the chain in
 * FirstStepOfRestoring, which must end by calling GetActualConfiguration. For a file restore,
 * configurationData and nConf are set before the read. For a factory (eeprom) restore, both are
 * taken from the read data. Every path ends in EndRestoreConfiguration, which sets IsDone or
 * IsFail.
 */
using System;
using System.Collections.ObjectModel;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Exceptions;
using Melvitia.Turtle.ControlLibrary.UserControls.ActionControl;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.Containers;
using Melvitia.MSXUtils;
using System.IO;
using Microsoft.Win32;
using Melvitia.RecordCodecs;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Turtle.ControlLibrary.EventHandlers;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice
{
    /// <summary>
    /// View model for Restore configuration
    /// </summary>
    public abstract class RestoreConfigurationViewModel : ViewModelBase
    {
        /// <summary>
        /// End restore configuration event
        /// </summary>
        public event EventHandler EndRestoreConfigurationEvent;
        /// <summary>
        /// Multilogger view model
        /// </summary>
        public MultiLoggerViewModel MultiLoggerViewModel { get; private set; }
        /// <summary>
        /// Restore type
        /// </summary>
        protected RestoreConfigurationTypeEnum restoreType;
        /// <summary>
        /// Actions
        /// </summary>
        private ObservableCollection<ActionItemVM> actions;
        /// <summary>
        /// Actual action
        /// </summary>
        protected ActionItemVM actualAction;
        /// <summary>
        /// IsBeforeRun
        /// </summary>
        private bool isBeforeRun;
        /// <summary>
        /// IsDone
        /// </summary>
        private bool isDone;
        /// <summary>
        /// Is fail
        /// </summary>
        private bool isFail;
        /// <summary>
        /// Actions
        /// </summary>
        public ObservableCollection<ActionItemVM> Actions 
        { get { return actions; } set { actions = value; OnPropertyChanged("Actions"); } }
        /// <summary>
        /// IsBeforeRun
        /// </summary>
        public bool IsBeforeRun { get { return isBeforeRun; } set { isBeforeRun = value; OnPropertyChanged("IsBeforeRun"); } }
        /// <summary>
        /// IsDone
        /// </summary>
        public bool IsDone { get { return isDone; } set { isDone = value; OnPropertyChanged("IsDone"); } }
        /// <summary>
        /// IsFail
        /// </summary>
        public bool IsFail { get { return isFail; } set { isFail = value; OnPropertyChanged("IsFail"); } }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aMultiLoggerViewModel">Multilogger view model</param>
        public RestoreConfigurationViewModel(MultiLoggerViewModel aMultiLoggerViewModel)
        {
            // The view starts in the before-run state with no actions and neither done nor failed.
            this.MultiLoggerViewModel = aMultiLoggerViewModel;
            this.actions = new ObservableCollection<ActionItemVM>();
            this.isDone = false;
            this.isFail = false;
            this.isBeforeRun = true;
            InitCommands();
        }

        #region Commands
        /// <summary>
        /// Start restore
        /// </summary>
        public RelayCommand StartRestoreCommand { get; private set; }

        /// <summary>
        /// Inits commands
        /// </summary>
        private void InitCommands()
        {
            // The command parameter is ignored and no CanExecute is given, so the command is
            // always enabled.
            StartRestoreCommand = new RelayCommand(o => { RestoreConfiguration(); });
        }
        #endregion

        #region Help methods
        /// <summary>
        /// Gets restore type (file x factory conf) -pure abstract
        /// </summary>
        /// <returns></returns>
        protected abstract RestoreConfigurationTypeEnum GetRestroreType();
        /// <summary>
        /// New action - add new action to actions
        /// </summary>
        /// <param name="desc">Desc of action</param>
        protected void NewAction(string desc)
        {
            // Every later state assignment in the chain targets this newest item until the next
            // NewAction call.
            actualAction = new ActionItemVM(desc);
            Actions.Add(actualAction);
        }
        /// <summary>
        /// First step of restoring - pure abstracts
        /// </summary>
        protected abstract void FirstStepOfRestoring();
        #endregion

        #region Restore configuration methods
        /// <summary>
        /// Restore configuration
        /// </summary>
        private void RestoreConfiguration()
        {
            // Cancel aborts before any state changes. Yes or No only decides whether records are
            // downloaded before the write.
            DialogResultEnum dr = BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNoCancel,
                        StrLocal.FixServiceDlgDownload, StrLocal.FixServiceDlgDownloadDesc);
            if (dr == DialogResultEnum.Cancel) { return; }
            wantToDownloadData = dr == DialogResultEnum.Yes;
            IsBeforeRun = false;
            // Must be set before FirstStepOfRestoring, because GetActualConfiguration and every
            // process handler branch on restoreType.
            restoreType = GetRestroreType();
            FirstStepOfRestoring();
        }
        /// <summary>
        /// Want to download data 
        /// </summary>
        protected bool wantToDownloadData;
        /// <summary>
        /// Read data
        /// </summary>
        protected MultiloggerReadConfResponseData readData;
        /// <summary>
        /// Configuration data for write to logger
        /// </summary>
        protected byte[] configurationData;
        /// <summary>
        /// Get actual configration
        /// </summary>
        protected void GetActualConfiguration()
        {
            // Reads section14 from the logger, with both handlers attached before Start so neither
            // outcome is missed.
            ReadConfigurationProcess readConfProcess = new ReadConfigurationProcess(MultiLoggerViewModel, EepromSectionsEnum.section14, true);
            readConfProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(readConfProcess_CompletedEvent);
            readConfProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(readConfProcess_StoppedEvent);
            readConfProcess.Start();
            // The handlers mark the item added here. For a file restore, this FixServiceAction2
            // item also stands for the backup, because BackupActualConfiguration adds its own item
            // only for eeprom.
            if (restoreType == RestoreConfigurationTypeEnum.eeprom)
            {
                NewAction(StrLocal.FixServiceAction1);
            }
            else if(restoreType == RestoreConfigurationTypeEnum.file)
            {
                NewAction(StrLocal.FixServiceAction2);
            
            }
        }
        /// <summary>
        /// Number of configration
        /// </summary>
        protected byte nConf;
        /// <summary>
        /// Read config process - process was stopped
        /// </summary>
        void readConfProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            // A factory restore cannot go on without the read data, so it ends at once. A file
            // restore already has its configuration and may skip the backup.
            actualAction.State = ActionStateEnum.Failed;
            if (restoreType == RestoreConfigurationTypeEnum.eeprom)
            {
                EndRestoreConfiguration(false);
            }
            else if (restoreType == RestoreConfigurationTypeEnum.file)
            {
                
                // Used when the process stopped without an error object.
                string errMessage = StrLocal.FixMainDeviceModelUnknown;
                if (e.StoppedByError == true)
                {
                    ExcExplorer exception = new ExcExplorer(e.Error);
                    errMessage = exception.UserMessage;
                }
                DialogResultEnum dr = BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                    StrLocal.FixServiceDlgNotBackUp, StrLocal.FixServiceDlgProcessFailedByError + " " + errMessage);
                if (dr == DialogResultEnum.No)
                {
                    EndRestoreConfiguration(false);
                    return;
                }
                // Continuing skips BackupActualConfiguration, so no backup file is written in this
                // case.
                DownloadRecordData();
            }
        }
        /// <summary>
        /// Read config process - process completed
        /// </summary>
        void readConfProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Done;
            // The as-cast yields null if the response is of another type.
            readData = e.ResponseData as MultiloggerReadConfResponseData;
            if (restoreType == RestoreConfigurationTypeEnum.eeprom)
            {
                // For a factory restore, the configuration number is byte 255 of the read data.
                nConf = readData.Data[255];

                configurationData = new byte[0x10000];
                // Copies 0x4000 (16384) bytes starting at offset 0x4000. For example, source bytes
                // 16384 to 32767 land at 0 to 16383 of the 0x10000-byte buffer, and the rest of
                // the buffer stays zero.
                Array.Copy(readData.Data, 0x4000, configurationData, 0, 0x4000);
            }
            // Both restore types back up what was just read before anything is overwritten.
            BackupActualConfiguration();
        }
        /// <summary>
        /// Save to file
        /// </summary>
        protected void BackupActualConfiguration()
        {
            if (restoreType == RestoreConfigurationTypeEnum.eeprom)
            {
                NewAction(StrLocal.FixServiceAction2);
            }
            try
            {
                string path = Containers.ProgramSettingsContainer.ProgramSettings.DataFolder;
                // Builds a per-serial folder under the data folder, using serial 0 when the
                // logger's serial is unknown. If that folder does not exist, the backup goes
                // straight into the data folder.
                path = MSXEntries.MakePath(path, MultiLoggerViewModel.SerialNumber.HasValue ? MultiLoggerViewModel.SerialNumber.Value : 0);
                if (!Directory.Exists(path))
                {
                    path = Containers.ProgramSettingsContainer.ProgramSettings.DataFolder;
                }
                string file = MSXEntries.MakeFileName(MultiLoggerViewModel.SerialNumber.HasValue ? MultiLoggerViewModel.SerialNumber.Value : 0, DateTime.Now);
                string fullPath = Path.Combine(path, file);
                // Inserts "_" and the localized postfix before the last four characters. For
                // example, "abc.ext" becomes "abc_" + postfix + ".ext". A name shorter than four
                // characters makes Substring throw, which the catch below handles.
                string fileName = fullPath.Substring(0, fullPath.Length - 4)
                    + "_" + StrLocal.FixServiceBackupConfigurationFilePostfix + fullPath.Substring(fullPath.Length - 4, 4);

                // Saves the raw data from the configuration read, not the configuration about to
                // be written.
                MultiLoggerViewModel.SaveSpecifyConfToFile(readData.Data, fileName);

                actualAction.State = ActionStateEnum.Done;
            }
            catch (Exception ex)
            {
                // A failed backup lets the user continue without it (Yes) or end the restore as
                // failed (No).
                actualAction.State = ActionStateEnum.Failed;
                ExcExplorer exception = new ExcExplorer(ex);
                DialogResultEnum dr = BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                    StrLocal.FixServiceDlgNotBackUp, StrLocal.FixServiceDlgProcessFailedByError + " " + exception.UserMessage);
                if (dr == DialogResultEnum.No)
                {
                    EndRestoreConfiguration(false);
                    return;
                }
            }
            // Reached after a successful backup or when the user chose to continue after a failed
            // one.
            DownloadRecordData();
        }
        /// <summary>
        /// Download records
        /// </summary>
        protected void DownloadRecordData()
        {
            // The download item is added even when downloading was declined, and it is then marked
            // HasWarn.
            NewAction(StrLocal.FixServiceAction3);
            if (wantToDownloadData)
            {
                // Handlers are attached before Start, as with the read process.
                DownloadRecordsProcces proc = new DownloadRecordsProcces(MultiLoggerViewModel, true);
                proc.StoppedEvent += new Process.ProccesStoppedEventHandler(downloadRecordsProcces_StoppedEvent);
                proc.CompletedEvent += new Process.ProccesCompletedEventHandler(downloadRecordsProcces_CompletedEvent);
                proc.Start();
            }
            else
            {
                actualAction.State = ActionStateEnum.HasWarn;
                WriteConf();
            }
        }
        /// <summary>
        /// Download records - process finished with fail state
        /// </summary>
        void downloadRecordsProcces_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Failed;
            ExcExplorer exception = null;
            string errMessage = StrLocal.FixServiceDlgProcessFailed;
            if (e.StoppedByError == true)
            {
                exception = new ExcExplorer(e.Error);
                errMessage = StrLocal.FixServiceDlgProcessFailedByError + " " + exception.UserMessage;
            }
            // The dialog is YesNo, so the result is either No, which ends the restore, or Yes,
            // which writes the configuration without the records.
            DialogResultEnum dr = BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                    StrLocal.FixServiceDlgNotDownload, errMessage);
            if (dr == DialogResultEnum.No)
            {
                EndRestoreConfiguration(false);
                return;
            }
            if (dr == DialogResultEnum.Yes)
            {
                WriteConf();
            }
        }
        /// <summary>
        /// Download records -process finished with succefull end
        /// </summary>
        void downloadRecordsProcces_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Done;
            // Downloaded records are handed to the logger view model before the write deletes
            // measured data.
            MultiLoggerViewModel.DownloadRecordsCompleted(e.ResponseData);
            WriteConf();
        }
        /// <summary>
        /// Write configuration to logger
        /// </summary>
        private void WriteConf()
        {
            NewAction(StrLocal.FixServiceAction4);
            // nConf comes from the file decode or from byte 255 of the read data, depending on
            // restoreType.
            WriteConfigurationProcess writeConfProcess = new WriteConfigurationProcess(MultiLoggerViewModel, nConf, true);
            writeConfProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(writeConfProcess_CompletedEvent);
            writeConfProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(writeConfProcess_StoppedEvent);
            // The request data is built only when the process raises StartEditedEvent, so it uses
            // the operation ticket current at that moment.
            writeConfProcess.StartEditedEvent += (sender, e1) =>
            {
                MultiloggerWriteConfRequestData mD = new MultiloggerWriteConfRequestData();
                mD.StartCommSNCheckSkipRequested = true;
                mD.AncestorTicket = writeConfProcess.ActualOperation.Ticket;
                // Holds the file's configuration block, or the 0x10000-byte buffer built from the
                // read data for a factory restore.
                mD.ConfData = configurationData;
                // A file's image is written in sections 1 to 6; the factory configuration only into
                // sections 1 and 2 (the configuration), its copy in sections 3 and 4 kept.
                mD.PagesMask = restoreType == RestoreConfigurationTypeEnum.eeprom
                    ? (1UL << 2 * EepromSectionPagesHelper.PagesPerSection) - 1
                    : EepromSectionPagesHelper.GetPageFlags(EepromSectionsEnum.section1_6);
                mD.ReadMeasuredDataRequested = false;
                // Measured data on the logger is deleted by this write, so records survive only if
                // the download step completed.
                mD.DeleteMeasuredDataRequested = true;
                mD.WriteToRTCRequested = false;
                writeConfProcess.SetWriteConfData(mD);
            };
            writeConfProcess.Start();
        }
        /// <summary>
        /// Write configuration process - process was stopped with fail state
        /// </summary>
        void writeConfProcess_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Failed;
            // A failed write ends the restore as failed. The backup file and any downloaded
            // records stay as they are.
            EndRestoreConfiguration(false);
        }
        /// <summary>
        /// Write configuration process - process was end
        /// </summary>
        void writeConfProcess_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Done;
            // The final item is added and marked done at once, because nothing remains to run
            // after a completed write.
            NewAction(StrLocal.FixServiceAction5);
            actualAction.State = ActionStateEnum.Done;
            EndRestoreConfiguration(true);
        }
        /// <summary>
        /// End restore configuration
        /// </summary>
        /// <param name="isDone">Is done succeffully</param>
        protected virtual void EndRestoreConfiguration(bool isDone)
        {
            // Subscribers are notified before IsDone or IsFail is set, and before any code an
            // override runs after calling the base.
            if (EndRestoreConfigurationEvent != null) { EndRestoreConfigurationEvent(this, new EventArgs()); }
            if (isDone)
            {
                IsDone = true;
            }
            else { IsFail = true; }
        }
        #endregion
    }
}
