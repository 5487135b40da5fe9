/*
 * Writes a ULogger configuration in three phases that the caller drives. Work first puts the
 * device into configuration edit mode for configuration number NConf and raises StartEditedEvent.
 * It then polls every 100 ms until another caller hands over the data through SetWriteConfData, or
 * until a stop is requested, refreshing edit mode about every 5 s. Finally it writes the data
 * while forwarding progress events. A waiting panel is shown during the start and write phases,
 * and WritingConf is cleared when Work ends, whether or not a write happened.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using System;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    public class WriteConfigurationProcess : CommonProcess, IProgressPercentProcess, IConfigurationWithEditModeProcess, IWriteConfigurationProcess
    {
        public ULoggerWriteConfRequestData WriteConfData { get; private set; }
        public bool WantToWriteConf { get; private set; }
        public bool IsEditMode { get; private set; }
        public bool DownloadedRecord { get; private set; }
        /// <summary>
        /// The new modifier hides the base class event of the same name. Only handlers attached
        /// through a WriteConfigurationProcess-typed reference receive this event.
        /// </summary>
        public new event ProccesStartEditedEventHandler StartEditedEvent;

        public byte NConf { get; set; }
        /// <summary>
        /// Copied into both request objects as StartCommSNCheckSkipRequested. The shorter
        /// constructor leaves it false.
        /// </summary>
        bool isServiceMode;

        public WriteConfigurationProcess(ULoggerViewModel uLoggerViewModel, byte nConf) : base(uLoggerViewModel)
        {
            WantToWriteConf = false;
            IsEditMode = false;
            DownloadedRecord = false;
            NConf = nConf;
            isServiceMode = false;
        }
        public WriteConfigurationProcess(ULoggerViewModel uLoggerViewModel, byte nConf, bool aIsServiceMode) : base(uLoggerViewModel)
        {
            WantToWriteConf = false;
            IsEditMode = false;
            DownloadedRecord = false;
            NConf = nConf;
            isServiceMode = aIsServiceMode;
        }

        /// <summary>
        /// Counts 100 ms waits since the last edit-mode refresh. The refresh fires once the count
        /// passes 50, that is, on the 51st wait, roughly every 5.1 s.
        /// </summary>
        int countWaitWithoutRefresh;

        protected override void Work()
        {
            if (!IsStopping) StartEditingConfiguration();

            // WantToWriteConf becomes true only through SetWriteConfData. Without that call or a
            // stop request, this loop keeps the device in edit mode indefinitely.
            while (!IsStopping && !WantToWriteConf)
            {
                WaitToNextCycle();
            }

            if (!IsStopping) WriteConf();

            // Runs on every path, including stop and error, so the flag set in WriteConf never
            // stays on after Work ends.
            deviceVM.WritingConf = false;
        }

        private void StartEditingConfiguration()
        {
            deviceVM.SetWaitingPnl(GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), StrLocal.FixMainConfigStartingEditMode);

            ULoggerReadConfRequestData readConfRequestData = new ULoggerReadConfRequestData
            {
                StartCommSNCheckSkipRequested = isServiceMode,
                SectionsMask = ULoggerProtocol.MemSectionsEnum.Cfg
            };

            ULoggerKeepEditConfFromPcModeRequestData keepEditModeRequestData = new ULoggerKeepEditConfFromPcModeRequestData
            {
                StartCommSNCheckSkipRequested = isServiceMode,
                ReadConfNoMatterNConfEquals = false,
                readConfRequestData = readConfRequestData,
                NConf = NConf
            };

            ActualOperation = new StartEditingConfOperation(deviceVM, keepEditModeRequestData);
            ActualOperation.Start();
            if (!ActualOperation.IsError)
            {
                if (ActualOperation.IsDone)
                {
                    ProcessStartEditModeCompletedEventArgs completedEventArgs = new ProcessStartEditModeCompletedEventArgs();
                    ULoggerKeepEditConfFromPcModeResponseData keepEditResponseData = (ActualOperation.ResultData as ULoggerKeepEditConfFromPcModeResponseData);

                    // The device answered with a different configuration number than requested,
                    // for example 3 when NConf is 2. The event then flags NewConf and carries the
                    // configuration the device read back, so subscribers can reload it.
                    if (keepEditResponseData.NConf != NConf)
                    {
                        completedEventArgs.NewConf = true;
                        completedEventArgs.ResponseData = keepEditResponseData.readConfResponseData;
                    }

                    // IsEditMode is set, and the event is raised, only when the operation
                    // completed. An operation that was neither done nor in error leaves IsEditMode
                    // false but still removes the waiting panel.
                    IsEditMode = true;
                    if (StartEditedEvent != null) StartEditedEvent.Invoke(this, completedEventArgs);
                }
            }
            else
            {
                // A failed edit-mode start marks the device disconnected. StopByError then makes
                // IsStopping true, so the wait loop and the write are skipped.
                ActualOperation.DeviceVM.IsConnect = false;
                StopByError = true;
            }
            deviceVM.RemoveWaitingPnl();
        }

        private void WaitToNextCycle()
        {
            countWaitWithoutRefresh++;
            System.Threading.Thread.Sleep(100);  //inner user wants to write conf
            // Refresh relies on ActualOperation still being the StartEditingConfOperation from
            // StartEditingConfiguration. Nothing else replaces it before the wait loop ends. A
            // failed refresh disconnects the device and stops the process, which ends the wait
            // loop.
            if (countWaitWithoutRefresh > 50)
            {
                (ActualOperation as StartEditingConfOperation).Refresh();
                if (ActualOperation.IsError)
                {
                    ActualOperation.DeviceVM.IsConnect = false;
                    StopByError = true;
                }
                countWaitWithoutRefresh = 0;
            }
        }

        private void WriteConf()
        {
            deviceVM.WritingConf = true;
            deviceVM.SetWaitingPnl(GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), StrLocal.FixMainConfigWritingData);

            // Raised before the write operation is created, so subscribers learn about the write
            // before any progress events arrive.
            if (StartWriteConfigurationEvent != null) StartWriteConfigurationEvent(this, EventArgs.Empty);

            ActualOperation = new WriteConfOperation(deviceVM, WriteConfData);  //ULoggerWriteConfRequestData
            // Progress is forwarded only while the write runs, and the handler is removed
            // afterwards.
            ActualOperation.ProgressPercentEvent += ActualizeProgress;
            ActualOperation.Start();
            if (ActualOperation.IsError)
            {
                ActualOperation.DeviceVM.IsConnect = false;
                StopByError = true;
            }
            ActualOperation.ProgressPercentEvent -= ActualizeProgress;
            deviceVM.RemoveWaitingPnl();
        }

        public void SetWriteConfData(OpRequestData aWriteConfData)
        {
            // Only ULoggerWriteConfRequestData is accepted. A null argument fails the type test
            // and then throws NullReferenceException from GetType while the message is built.
            if (!(aWriteConfData is ULoggerWriteConfRequestData)) throw new ArgumentException("Unexpected argument type. Argument type is: " + aWriteConfData.GetType()?.ToString());
            ULoggerWriteConfRequestData writeConfData = aWriteConfData as ULoggerWriteConfRequestData;
            DownloadedRecord = writeConfData.ReadMeasuredDataRequested;
            WriteConfData = writeConfData as ULoggerWriteConfRequestData;
            // Set last, after WriteConfData and DownloadedRecord are in place, because the Work
            // loop starts the write as soon as it sees this flag.
            WantToWriteConf = true;
        }

        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            if (ProgressPercentEvent != null) ProgressPercentEvent.Invoke(this, e);
        }

        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;
        public event EventHandler StartWriteConfigurationEvent;
    }
}
