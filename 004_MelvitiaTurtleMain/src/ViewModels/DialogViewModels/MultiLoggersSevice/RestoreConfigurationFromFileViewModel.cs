/*
 * Runs the first step of restoring a logger configuration from a saved data file, then hands
 * control to the shared read, backup, download and write chain of the base class. The user picks a
 * file, which is loaded and decoded twice: first as a whole record set to check that it is
 * readable, then as configuration data to get the configuration number and serial number. The
 * configuration block bytes become the data written to the logger later. If the file's serial
 * differs from the connected logger's and the user accepts it, that serial is kept in diffSN and
 * newSN until EndRestoreConfiguration runs. On a successful end, the communication ident is
 * switched to that serial.
 */
using System;
using System.Linq;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Microsoft.Win32;
using Melvitia.MSXUtils;
using Melvitia.Exceptions;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.RecordCodecs;
using ErrorCodes = Melvitia.RecordCodecs.ErrorCodes;
using Melvitia.Turtle.ControlLibrary.UserControls.ActionControl;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels.ServiceDialogViewModels;
using Melvitia.Turtle.ControlLibrary.EventHandlers;

namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels.MultiLoggersSevice
{
    /// <summary>
    /// Restore configuration from file
    /// </summary>
    public class RestoreConfigurationFromFileViewModel : RestoreConfigurationViewModel
    {
        /// <summary>
        /// Conf is from another SN
        /// </summary>
        private bool diffSN;
        /// <summary>
        /// New sn
        /// </summary>
        private int newSN;

        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="aMultiLoggerViewModel">Multilogger view model</param>
        public RestoreConfigurationFromFileViewModel(MultiLoggerViewModel aMultiLoggerViewModel)
            : base(aMultiLoggerViewModel)
        {
            // No serial mismatch is known until a file has been decoded.
            diffSN = false;
        }

        /// <summary>
        /// Gets restore type
        /// </summary>
        protected override RestoreConfigurationTypeEnum GetRestroreType()
        {
            // The base class stores this in restoreType before calling FirstStepOfRestoring, and
            // its event handlers branch on it.
            return RestoreConfigurationTypeEnum.file;
        }

        /// <summary>
        /// First step of restoring -open file and get configuration
        /// </summary>
        protected override void FirstStepOfRestoring()
        {
            // Reset on every run so a mismatch found in an earlier run of the same instance does
            // not switch the serial after this one.
            diffSN = false;
            OpenFileDialog dlgOpenUpDataFile = new OpenFileDialog();
            dlgOpenUpDataFile.InitialDirectory = TurtleConsts.Instance.DefaultDataFolder;

            // The dialog starts in the default data folder.
            bool? b = dlgOpenUpDataFile.ShowDialog();
            if (b.Value == false)
            {
                // RestoreConfiguration cleared IsBeforeRun before calling here, so cancelling the
                // file dialog puts the view back in its start state without adding any action.
                IsBeforeRun = true;
                return;
            }
            // Creates actualAction, which every failure branch below marks as Failed.
            NewAction(StrLocal.FixServiceAction6);

            MSXEntries msxEntries;
            try
            {
                // Any load exception ends the whole restore as failed and shows the error's user
                // message.
                MSXStorage.LoadFromFile(dlgOpenUpDataFile.FileName, out msxEntries);
            }
            catch (Exception ex)
            {
                actualAction.State = ActionStateEnum.Failed;
                EndRestoreConfiguration(false);
                ExcExplorer exception = new ExcExplorer(ex);
                string errMessage = StrLocal.FixServiceDlgProcessFailedByError + " " + exception.UserMessage;
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok,
                    StrLocal.FixServiceDlgNotLoadFile, errMessage);
                return;
            }
            CodecMultilogger codec = new CodecMultilogger();
            // The file passes if decoding succeeds, or if the only reported error is a device id
            // mismatch. A file taken from another device of the same kind is still accepted here,
            // and a serial mismatch is handled further down.
            if (!(
                (codec.Decode(msxEntries.DevDataBlock.Data, msxEntries.DevConfBlock.Data, msxEntries.DevInfoBlock.Data))
                || ((codec.ErrorReports.Count == 1) && (codec.ErrorReports.First().ErrorCode == ErrorCodes.deviceIdNotMatch))
                ))
            {
                actualAction.State = ActionStateEnum.Failed;
                EndRestoreConfiguration(false);
                string errMessage = StrLocal.FixServiceDlgProcessFailedByError + " " + codec.ErrorReportsToString();
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok,
                    StrLocal.FixServiceDlgCannotDecode, errMessage);
                return;
            }
            // These bytes are what WriteConf later sends to the logger as ConfData.
            configurationData = msxEntries.DevConfBlock.Data;
            actualAction.State = ActionStateEnum.Done;
            ConfigurationMultiLogger cm = new ConfigurationMultiLogger();
            ConfigurationBuilderMultilogger bm = new ConfigurationBuilderMultilogger();
            // Builder log messages go to the logger view model's log, with full exception debug
            // text appended when an exception is attached.
            bm.LogMessageEvent += (sender, e) =>
                {
                    string message = e.Message;
                    if (e.Exception != null)
                    {
                        message += " \n" + new ExcExplorer(e.Exception).FullDebug;
                    }
                    MultiLoggerViewModel.Logging(e.LogType, message);
                };
            ConfigurationBuilderMultiloggerError er;
            // Decodes the configuration block from offset 0 for pages 1 to 4, only to fill cm with
            // the configuration number and serial number used below.
            bool b2 = bm.Decode(msxEntries.DevConfBlock.Data,0,cm,EepromSectionsEnum.page1_4,out er);
            if(b2 == false)
            {
                actualAction.State = ActionStateEnum.Failed;
                EndRestoreConfiguration(false);
                string errMessage = StrLocal.FixServiceDlgProcessFailedByError + " " + er.ToString();
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok,
                    StrLocal.FixServiceDlgCannotDecode, errMessage);
                return;
            }
            // nConf is the configuration number passed to WriteConfigurationProcess.
            nConf = cm.ConfNumber;
            // With no known serial on the connected logger, no comparison is made and the file is
            // used as is.
            if (MultiLoggerViewModel.SerialNumber != null)
            {
                // The logger's serial is compared with the file's serial converted by ToBCDInt.
                if (MultiLoggerViewModel.SerialNumber.Value != cm.SerialNumber.ToBCDInt())
                {
                    DialogResultEnum dr = BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                    StrLocal.FixServiceDlgDifferentSN, StrLocal.FixServiceDlgDifferentSNDesc);
                    if (dr == DialogResultEnum.No)
                    {
                        // Declining is marked as a warning rather than a failure, but the restore
                        // still ends as not done.
                        actualAction.State = ActionStateEnum.HasWarn;
                        EndRestoreConfiguration(false);
                        return;
                    }
                    diffSN = true;
                    // Stored so EndRestoreConfiguration can switch the communication ident after a
                    // successful write.
                    newSN = cm.SerialNumber.ToBCDInt();
                }
            }
            Object a = null;
            Test(ref a);
            // Continues the base chain: reading the current configuration, then backup, download
            // and write.
            GetActualConfiguration();
        }
        public void Test(ref object a)
        {
            a= new Object();
        }

        /// <summary>
        /// End restore configuration
        /// </summary>
        /// <param name="isDone">Is done succeffully</param>
        protected override void EndRestoreConfiguration(bool isDone)
        {
            // The base raises EndRestoreConfigurationEvent and sets IsDone or IsFail before the
            // serial switch below.
            base.EndRestoreConfiguration(isDone);
            if (isDone && diffSN)
            {
                // Only after a successful write with an accepted different serial: later
                // communication uses the file's serial, and the device state is read again.
                MultiLoggerViewModel.CommunicationIdent.SerialNumber = newSN;
                MultiLoggerViewModel.GetDeviceState();
            }
        }
    }
}
