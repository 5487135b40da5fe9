/*
 * Runs a factory default reset of a device as a chain of asynchronous processes, each step started
 * from the completion handler of the one before. The chain reads the stored configuration, decodes
 * it, saves a backup file, optionally downloads records, writes the re-encoded configuration and
 * then reads the new configuration back into the configuration tab. Subclasses supply the
 * device-specific processes, encoding, decoding and raw data handling through the abstract
 * members. The protected fields carry the download choice, the raw bytes and the decoded
 * configuration between handlers. Questions and errors appear as dialogs on the configuration tab,
 * and the ends of the run go through SetResult.
 */
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.Types;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;
using Melvitia.Exceptions;
using Melvitia.MSXUtils;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using Melvitia.Turtle.ControlLibrary.UserControls.ActionControl;
using Melvitia.Turtle.Main.CommToService;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using static Melvitia.Configuration.ConfigurationGUI.ViewModels.ConfigrationChangedMsgEventArgs;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SharedPnls
{
    abstract class FactoryDefaultVM : ActionControlVM
    {
        protected DeviceViewModel deviceVM;

        /// <summary>
        /// True when the user chose to download records, and always true for devices that are not
        /// IRecordsDevice; DownloadRecordDataForFactDef reads it to run or skip the download.
        /// </summary>
        protected bool wantToDownloadDataFactDef;

        /// <summary>
        /// Raw configuration bytes filled by CopyFactoryDefConf from the read response; the same
        /// buffer is decoded, then passed to EncodeConf, and in the ULogger subclass it is also
        /// sent as the write data.
        /// </summary>
        protected byte[] configurationDataForFactDef;

        /// <summary>
        /// Set by IsDecodeConfSuccessfully; WriteConfForFactDef later overwrites its serial number
        /// and kind with the connected device's values before encoding.
        /// </summary>
        protected Configuration.Types.Configuration newConfiguration;

        /// <summary>
        /// Raised with true when the run really starts and with false from SetResult, so listeners
        /// can track whether a run is in progress.
        /// </summary>
        public EventHandler<BoolChangeEventArgs> ChangeOperationStateEvent;

        public FactoryDefaultVM(DeviceViewModel aDeviceVM) { deviceVM = aDeviceVM; }

        protected override void ActionButtonCommand(object o)
        {
            StartFactoryDefaulat();
        }

        internal void StartFactoryDefaulat()
        {
            // The stop action ends the run as failed; the base CheckSecurity never calls it.
            CheckSecurity(StartFactoryDefaulatFirstAction, new Action(() => { SetResult(false); }));
        }

        /// <summary>
        /// Override point for a check before the run. An override has to call one of the two
        /// actions, because if it calls neither, the run neither starts nor reports a result.
        /// </summary>
        protected virtual void CheckSecurity(Action startFactoryDefaulatAction, Action stopAction)
        {
            startFactoryDefaulatAction.Invoke();
        }

        private void StartFactoryDefaulatFirstAction()
        {
            // Leaves the before-run state and reports the run as started before any dialog or
            // process appears.
            IsBeforeRun = false;
            ChangeOperationStateEvent?.Invoke(this, new BoolChangeEventArgs(true));

            // Only record-capable devices get the Yes/No/Cancel question. Yes and No both go on to
            // the read and differ only in whether records are downloaded later, while Cancel ends
            // the run.
            if (deviceVM is IRecordsDevice)
            {
                TabItemViewModel fixFactoryDefaultConfigurationTab = deviceVM.GetDesktopByType(DesktopItemTypeEnum.Configuration);
                // Without a configuration tab there is nowhere to show the question, so the run
                // stops here.
                if (fixFactoryDefaultConfigurationTab == null)
                {
                    SetResult(false);
                    return;
                }

                fixFactoryDefaultConfigurationTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNoCancel,
                                                                                        StrLocal.FixServiceDlgDownload, StrLocal.FixServiceDlgDownloadDesc,
                                                                                        (o) => { wantToDownloadDataFactDef = true; ReadEEPROMForFactDef(); },
                                                                                        (o) => { wantToDownloadDataFactDef = false; ReadEEPROMForFactDef(); },
                                                                                        (o) => { SetResult(false); });
            }
            else
            {
                // Devices without records skip the question with the flag set, so a record
                // download is still attempted through GetDownloadRecordsProcces.
                wantToDownloadDataFactDef = true;
                ReadEEPROMForFactDef();
            }
        }

        private void ReadEEPROMForFactDef()
        {
            // A configuration open for editing keeps an edit-mode process running on the device,
            // so that process is stopped and the GUI is returned to view before the read starts.
            if (deviceVM.ConfigurationGUIController.MainViewModel.State == ConfigrationStateEnum.Edit)
            {
                CommWithSerManager.Instance.StopProcess(deviceVM, typeof(IConfigurationWithEditModeProcess));

                deviceVM.ConfigurationGUIController.MainViewModel.State = ConfigrationStateEnum.View;
            }

            NewAction(StrLocal.FixServiceAction1);
            Process readConfProcessForFactDef = GetReadConfigurationWithFactDefProcess();

            // Handlers are attached before Start so that no completion or stop raised after
            // starting goes unhandled.
            readConfProcessForFactDef.CompletedEvent += readConfProcessForFactDef_CompletedEvent;
            readConfProcessForFactDef.StoppedEvent += readConfProcessForFactDef_StoppedEvent;

            // The progress percent is cast to byte for the current step; processes without percent
            // reporting leave the progress value unchanged.
            if (readConfProcessForFactDef is IProgressPercentProcess)
                (readConfProcessForFactDef as IProgressPercentProcess).ProgressPercentEvent +=
                    (sender, e) => { actualAction.ProgressValue = (byte)e.ProgressPercent; };
            readConfProcessForFactDef.Start();
        }

        /// <summary>
        /// A stopped read ends the run as failed without showing a dialog.
        /// </summary>
        private void readConfProcessForFactDef_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            actualAction.Comment = StrLocal.FixMainNotifyDownloadUnsuccessful;
            actualAction.State = ActionStateEnum.Failed;

            SetResult(false);
        }

        private void readConfProcessForFactDef_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // The subclass copies the response into configurationDataForFactDef first, because the
            // decode on the next line reads that field.
            CopyFactoryDefConf(e);

            // On a decode failure, errorSummary is appended to the dialog text, and the run ends
            // as failed whether or not the dialog can be shown.
            if (!IsDecodeConfSuccessfully(configurationDataForFactDef, out newConfiguration, out ConfigurationBuilderError errorSummary))
            {
                actualAction.Comment = StrLocal.FixMainNotifyDownloadUnsuccessful;
                actualAction.State = ActionStateEnum.Failed;

                TabItemViewModel fixFactoryDefaultConfigurationTab = deviceVM.GetDesktopByType(DesktopItemTypeEnum.Configuration);
                if (fixFactoryDefaultConfigurationTab == null)
                {
                    SetResult(false);
                    return;
                }
                fixFactoryDefaultConfigurationTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, StrLocal.FixServiceDlgProcessFailed,
                                                                                        StrLocal.FixMainDecodeErrors + " " + errorSummary.ToString(),
                                                                                        (o) => { });
                SetResult(false);
                return;
            }

            actualAction.State = ActionStateEnum.Done;

            NewAction(StrLocal.FixServiceAction2);
            try
            {
                string saveFolder;
                // The backup goes to a data subfolder named by serial number, or by description
                // with the serial number as fallback when the description is empty; a missing
                // serial number gives the default value.
                if (ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == Models.ProgramSettings.SubFolderNamedByEnum.serialnumber)
                {
                    saveFolder = MSXEntries.MakePath(ProgramSettingsContainer.ProgramSettings.DataFolder, deviceVM.SerialNumber.GetValueOrDefault());
                }
                else
                {
                    string index = string.IsNullOrEmpty(deviceVM.Desc) ? deviceVM.SerialNumber.GetValueOrDefault().ToString() : deviceVM.Desc;
                    saveFolder = MSXEntries.MakePath(ProgramSettingsContainer.ProgramSettings.DataFolder, index);
                }

                // If that subfolder does not exist, the file goes straight into the data folder
                // and no folder is created.
                if (!Directory.Exists(saveFolder))
                    saveFolder = ProgramSettingsContainer.ProgramSettings.DataFolder;

                string fileName = MSXEntries.MakeFileName(deviceVM.SerialNumber.GetValueOrDefault(), DateTime.Now);
                string fullFileName = Path.Combine(saveFolder, fileName);

                // Inserts an underscore and the backup postfix before the last four characters, so
                // "file.ext" becomes "file_<postfix>.ext". A path shorter than four characters
                // makes Substring throw, and the catch below handles that.
                string fullFileNameBackup = fullFileName.Substring(0, fullFileName.Length - 4) +
                                                "_" + StrLocal.FixServiceBackupConfigurationFilePostfix +
                                                fullFileName.Substring(fullFileName.Length - 4, 4);
                MSXStorage.SaveToFile(GetMSXEntries(e, fullFileNameBackup));

                actualAction.State = ActionStateEnum.Done;
            }
            catch (Exception exc)
            {
                // A failed backup is not fatal, because the dialog lets the user continue without
                // one.
                actualAction.State = ActionStateEnum.Failed;

                TabItemViewModel fixFactoryDefaultConfigurationTab = deviceVM.GetDesktopByType(DesktopItemTypeEnum.Configuration);
                if (fixFactoryDefaultConfigurationTab == null)
                {
                    SetResult(false);
                    return;
                }

                ExcExplorer eExp = new ExcExplorer(exc);
                fixFactoryDefaultConfigurationTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, StrLocal.FixServiceDlgNotBackUp,
                                                                                        StrLocal.FixServiceDlgProcessFailedByError + " " + eExp.UserMessage,
                                                                                        (o) => { DownloadRecordDataForFactDef(); },
                                                                                        (o) => { SetResult(false); });
                // The result is reported by the user's answer; choosing Yes continues with the
                // download.
                return;
            }

            // Reached only after the backup file was saved.
            DownloadRecordDataForFactDef();
        }

        private void DownloadRecordDataForFactDef()
        {
            NewAction(StrLocal.FixServiceAction3);
            // The flag picks between a record download and a skip; a skip marks the step with a
            // warning and goes straight to writing.
            if (wantToDownloadDataFactDef)
            {
                Process downloadRecordsProccesForFactDef = GetDownloadRecordsProcces();

                downloadRecordsProccesForFactDef.StoppedEvent += downloadRecordsProccesForFactDef_StoppedEvent;
                downloadRecordsProccesForFactDef.CompletedEvent += downloadRecordsProccesForFactDef_CompletedEvent;

                if (downloadRecordsProccesForFactDef is IProgressPercentProcess)
                    (downloadRecordsProccesForFactDef as IProgressPercentProcess).ProgressPercentEvent +=
                        (sender, e) => { actualAction.ProgressValue = (byte)e.ProgressPercent; };
                downloadRecordsProccesForFactDef.Start();
            }
            else
            {
                actualAction.State = ActionStateEnum.HasWarn;
                actualAction.Comment = StrLocal.FixSkipped;
                WriteConfForFactDef();
            }
        }

        private void downloadRecordsProccesForFactDef_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Done;
            // Only record devices receive the downloaded data; the run then continues to the write
            // for every device.
            if (deviceVM is IRecordsDevice)
            {
                (deviceVM as IRecordsDevice).DownloadRecordsCompleted(e.ResponseData);
            }

            WriteConfForFactDef();
        }

        private void downloadRecordsProccesForFactDef_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Failed;

            // When the download stops, the user chooses between writing the configuration anyway
            // and ending the run; a stop caused by an error adds that error's user message to the
            // text.
            TabItemViewModel fixFactoryDefaultConfigurationTab = deviceVM.GetDesktopByType(DesktopItemTypeEnum.Configuration);
            if (fixFactoryDefaultConfigurationTab == null)
            {
                SetResult(false);
                return;
            }

            string statusText = StrLocal.FixServiceDlgProcessFailed;
            if (e.StoppedByError)
            {
                var eExp = new ExcExplorer(e.Error);
                statusText = StrLocal.FixServiceDlgProcessFailedByError + " " + eExp.UserMessage;
            }
            fixFactoryDefaultConfigurationTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNo, StrLocal.FixServiceDlgNotDownload,
                                                  statusText,
                                                (o) => { WriteConfForFactDef(); }, (o) => { SetResult(false); });
        }

        private void WriteConfForFactDef()
        {
            NewAction(StrLocal.FixServiceAction4);
            // A subclass can block the write, and the base check always passes. A block sets a
            // warning state on the step but still reports a failed result.
            if (!CheckSomeSpecParam())
            {
                actualAction.State = ActionStateEnum.HasWarn;
                SetResult(false);
                return;
            }

            // Device info supplies the serial number and kind copied into the new configuration,
            // so without it the write cannot be prepared.
            if (deviceVM.DeviceInfoData == null)
            {
                actualAction.State = ActionStateEnum.Failed;
                SetResult(false);
                return;
            }

            newConfiguration.SerialNumber = deviceVM.DeviceInfoData.SerialNumber;
            newConfiguration.Kind = deviceVM.DeviceInfoData.Kind;
            // Runs after the identity fields are set and before EncodeConf, so any subclass
            // changes are encoded too.
            SetSomeSpecParam();

            // Encodes newConfiguration into the same buffer that the read filled; a false return
            // ends the run before any write process exists.
            if (!EncodeConf(newConfiguration, configurationDataForFactDef))
            {
                actualAction.State = ActionStateEnum.Failed;
                SetResult(false);
                return;
            }

            Process writeConfProcessForFactDef = GetWriteConfigurationProcess();

            writeConfProcessForFactDef.CompletedEvent += writeConfProcessForFactDef_CompletedEvent;
            writeConfProcessForFactDef.StoppedEvent += writeConfProcessForFactDef_StoppedEvent;
            if (writeConfProcessForFactDef is IProgressPercentProcess)
                (writeConfProcessForFactDef as IProgressPercentProcess).ProgressPercentEvent +=
                    (sender, e) => { actualAction.ProgressValue = (byte)e.ProgressPercent; };

            // The write data is not given up front. GetWriteConfData builds it once the process
            // raises StartEditedEvent, and only for processes that also implement
            // IWriteConfigurationProcess, because the ULogger request reads the ticket of the
            // process's current operation.
            if (writeConfProcessForFactDef is IConfigurationWithEditModeProcess)
                (writeConfProcessForFactDef as IConfigurationWithEditModeProcess).StartEditedEvent +=
                    (sender, e1) =>
                    {
                        if (writeConfProcessForFactDef is IWriteConfigurationProcess)
                            (writeConfProcessForFactDef as IWriteConfigurationProcess).SetWriteConfData(GetWriteConfData(writeConfProcessForFactDef));
                    }
                     ;

            writeConfProcessForFactDef.Start();
        }

        /// <summary>
        /// A stopped write ends the run as failed with no retry and no dialog.
        /// </summary>
        private void writeConfProcessForFactDef_StoppedEvent(object source, ProcessStoppedEventArgs e)
        {
            actualAction.State = ActionStateEnum.Failed;
            actualAction.Comment = StrLocal.FixMainNotifyFailedWriteEEPROMDigiSondTitle;
            SetResult(false);
        }

        private void writeConfProcessForFactDef_CompletedEvent(object source, ProcessCompletedEventArgs e)
        {
            // Closes the write step and the step after it at once, opens the reload step and
            // reports success before the reload runs, so the reload's outcome does not change the
            // result.
            actualAction.State = ActionStateEnum.Done;
            NewAction(StrLocal.FixServiceAction5);

            actualAction.State = ActionStateEnum.Done;
            NewAction(Configuration.ConfigurationGUI.Resources.StrLocal.LoadConfiguration);
            SetResult(true);

            TabItemViewModel confTab = deviceVM.GetDesktopByType(DesktopItemTypeEnum.Configuration);
            // Without a configuration tab there is nothing to reload into.
            if (confTab != null)
            {
                // Five pauses of 400 ms, about 2 s in all, move the progress value from 1 to 5
                // before the reload is set up.
                for (byte i = 1; i < 6; ++i)
                {
                    Thread.Sleep(400);
                    actualAction.ProgressValue = i;
                }

                Process readConfProcess = GetReadNewConfigurationProcess();
                // If the reload stops, the configuration tab is removed.
                readConfProcess.StoppedEvent += (sender, e1) =>
                {
                    deviceVM.RemoveTabItem(confTab);
                };

                if (readConfProcess is IProgressPercentProcess)
                    (readConfProcess as IProgressPercentProcess).ProgressPercentEvent +=
                        (sender, e1) => { actualAction.ProgressValue = (byte)e1.ProgressPercent; };

                // On completion the open configuration is closed. Response data of
                // read-configuration type then goes to the device view model's normal download
                // handler; any other type only produces a debug log line.
                readConfProcess.CompletedEvent += (sender, e1) =>
                                    {
                                        deviceVM.CloseConfiguration(deviceVM.configurationTab,
                                                                deviceVM.ConfigurationGUIController, false);

                                        if (e1.ResponseData is IReadConfResponseData)
                                            deviceVM.downloadConfigurationProcess_Completed(sender,
                                                            new ProcessCompletedEventArgs(e1.ResponseData));
                                        else
                                            deviceVM.Logging(ServiceUtils.LogTypeEnum.Debug,
                                                            @"e.ResponseData is not type: IReadConfResponseData (go to edit mode, but new configuration decect).");
                                    };

                // Waits while the device still has a read-configuration process, for at most 100
                // checks of 100 ms each (about 10 s), then starts the reload either way.
                for (int i = 0; (CommWithSerManager.Instance.HasProcess(deviceVM,
                                                    typeof(IReadConfProcess)) && i < 100); ++i)
                    Thread.Sleep(100);

                readConfProcess.Start();
            }
        }

        #region Virtual metods and his
        /// <summary>
        /// The run calls these members in this order: read process, copy, decode, backup entries,
        /// download process, special check, special parameters, encode, write process, write data
        /// and reload process.
        /// </summary>
        protected abstract Process GetReadConfigurationWithFactDefProcess();
        internal abstract CommService.Common.OpRequestData GetWriteConfData(Process writeConfProcessForFactDef);
        internal abstract Process GetWriteConfigurationProcess();

        /// <summary>
        /// The default allows the write; an override that returns false stops the run before the
        /// device info check.
        /// </summary>
        internal virtual bool CheckSomeSpecParam()
        {
            return true;
        }

        internal abstract void SetSomeSpecParam();

        internal abstract Process GetReadNewConfigurationProcess();

        internal abstract bool EncodeConf(Configuration.Types.Configuration newConfiguration, byte[] configurationDataForFactDef);

        internal abstract Process GetDownloadRecordsProcces();

        internal abstract MSXEntries GetMSXEntries(ProcessCompletedEventArgs e, string fullFileNameBackup);

        internal abstract void CopyFactoryDefConf(ProcessCompletedEventArgs e);

        protected abstract bool IsDecodeConfSuccessfully(byte[] configurationData, out Configuration.Types.Configuration configuration, out ConfigurationBuilderError errorSummary);
        #endregion

        /// <summary>
        /// The ends of the run pass through here, so listeners get the false state right after the
        /// base records the result.
        /// </summary>
        protected override void SetResult(bool isDone)
        {
            base.SetResult(isDone);
            ChangeOperationStateEvent?.Invoke(this, new BoolChangeEventArgs(false));
        }
    }
}
