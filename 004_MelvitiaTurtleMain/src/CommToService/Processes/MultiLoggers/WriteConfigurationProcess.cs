using System;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Holds the multilogger in the mode where its configuration is edited from the PC (the edit
    /// session, kept alive) until SetWriteConfData comes, then writes the configuration in that
    /// session; the records are downloaded first where the write asks to read them.
    /// </summary>
    public class WriteConfigurationProcess : CommonProcess, IProgressPercentProcess, IConfigurationWithEditModeProcess, IWriteConfigurationProcess
    {
        #region Constants
        /// <summary>The edit session is refreshed every 50 waits of 100 ms.</summary>
        private const int RefreshEveryWaits = 50;
        #endregion

        #region Variables
        private readonly bool isServiceMode;
        private MultiloggerWriteConfRequestData writeConfData;
        private OpResponseData records;
        #endregion

        #region Properties
        public bool WantToWriteConf { get; private set; }

        public bool IsEditMode { get; private set; }

        public bool DownloadedRecord { get; private set; }
        #endregion

        #region Constructors
        /// <param name="nConf">number of the configuration the caller holds; the multilogger's edit session doesn't compare it</param>
        public WriteConfigurationProcess(MultiLoggerViewModel multiLoggerViewModel, byte nConf) : this(multiLoggerViewModel, nConf, false) { }

        /// <param name="aIsServiceMode">the device's serial number is not checked (service)</param>
        public WriteConfigurationProcess(MultiLoggerViewModel multiLoggerViewModel, byte nConf, bool aIsServiceMode) : base(multiLoggerViewModel)
        {
            isServiceMode = aIsServiceMode;
        }
        #endregion

        #region Methods
        protected override void Work()
        {
            ActualOperation = new StartEditingConfOperation(deviceVM, new MultiloggerKeepEditConfFromPcModeRequestData { StartCommSNCheckSkipRequested = isServiceMode });
            ActualOperation.Start();
            if (ActualOperation.IsError || !ActualOperation.IsDone)
            {
                StopByError = ActualOperation.IsError;
                return;
            }
            IsEditMode = true;
            StartEditedEvent?.Invoke(this, new ProcessStartEditModeCompletedEventArgs());

            StartEditingConfOperation editing = (StartEditingConfOperation)ActualOperation;
            for (int waits = 1; !IsStopping && !WantToWriteConf; waits++)
            {
                Thread.Sleep(100);
                if (waits % RefreshEveryWaits == 0)
                {
                    editing.Refresh();
                    if (editing.IsError)
                        StopByError = true;
                }
            }
            if (IsStopping)
                return;

            writeConfData.AncestorTicket = editing.Ticket;
            if (DownloadedRecord)
            {
                if (!Run(new DownloadRecordsOperation(deviceVM, isServiceMode)))
                    return;
                records = ActualOperation.ResultData;
            }
            StartWriteConfigurationEvent?.Invoke(this, EventArgs.Empty);
            Run(new WriteConfOperation(deviceVM, writeConfData));
        }

        /// <summary>Runs the operation with its progress passed on; false when it failed.</summary>
        private bool Run(Operation operation)
        {
            ActualOperation = operation;
            operation.ProgressPercentEvent += ActualizeProgress;
            operation.Start();
            operation.ProgressPercentEvent -= ActualizeProgress;
            StopByError = operation.IsError;
            return operation.IsDone;
        }

        /// <summary>
        /// The configuration to write (MultiloggerWriteConfRequestData); the process writes it now.
        /// </summary>
        public void SetWriteConfData(OpRequestData aWriteConfData)
        {
            if (!(aWriteConfData is MultiloggerWriteConfRequestData))
                throw new ArgumentException("Unexpected argument type. Argument type is: " + aWriteConfData?.GetType());
            writeConfData = (MultiloggerWriteConfRequestData)aWriteConfData;
            DownloadedRecord = writeConfData.ReadMeasuredDataRequested;
            WantToWriteConf = true;
        }

        /// <summary>The records downloaded before the write, where they were; else the write's result.</summary>
        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            return new ProcessCompletedEventArgs(DownloadedRecord ? records : ActualOperation.ResultData);
        }

        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            ProgressPercentEvent?.Invoke(this, e);
        }
        #endregion

        #region Events
        public event ProccesStartEditedEventHandler StartEditedEvent;

        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;

        public event EventHandler StartWriteConfigurationEvent;
        #endregion
    }
}
