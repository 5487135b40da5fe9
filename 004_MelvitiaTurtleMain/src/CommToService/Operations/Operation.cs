using System;
using System.ServiceModel;
using System.Threading;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.Exceptions.DevComm;
using Melvitia.Exceptions.Operation;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations
{
    /// <summary>
    /// One operation that the communication service runs on a device under a ticket. Start blocks
    /// until the operation ends (done, failed, cancelled or timed out) and leaves ResultData or Error.
    /// </summary>
    public abstract class Operation
    {
        #region Constants
        /// <summary>How often the ticket is asked for its state.</summary>
        private const int PollMilliseconds = 100;

        /// <summary>Time beyond the service's own timeout before the client gives up.</summary>
        private const int TimeoutReserveSeconds = 5;
        #endregion

        #region Variables
        private readonly OpType opType;
        private readonly int timeout;

        protected OpRequestData requestData;
        protected Guid ticket;
        /// <summary>The operation goes on on the service after Start returns (an edit session).</summary>
        protected bool isConcatenate;
        protected volatile bool isCancel;
        protected volatile bool isFinished;
        protected Exception error;
        #endregion

        #region Properties
        public bool IsError { get; set; }

        public bool IsDone { get; private set; }

        public bool IsCancel { get { return isCancel; } }

        public Exception Error { get { return error; } }

        public OpResponseData ResultData { get; private set; }

        public DeviceViewModel DeviceVM { get; private set; }

        /// <summary>The service's ticket of the operation; empty until it has started.</summary>
        public Guid Ticket { get { return ticket; } }
        #endregion

        #region Constructors
        /// <param name="timeout">seconds the service gives the operation</param>
        protected Operation(DeviceViewModel deviceVM, OpType opType, int timeout)
        {
            DeviceVM = deviceVM;
            this.opType = opType;
            this.timeout = timeout;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the operation on the service for the device's connection and follows its ticket
        /// until it ends; progress is raised through ProgressPercentEvent.
        /// </summary>
        public void Start()
        {
            IsDone = false;
            IsError = false;
            error = null;
            ResultData = null;
            isFinished = false;
            LoggingOperationState(StrLocal.FixMainLoggingOperationStarting);

            try
            {
                ticket = CommSerClientSingleton.Client.StartOp(DeviceVM.CommunicationIdent, opType, requestData, timeout);
                if (isCancel)
                    CommSerClientSingleton.Client.CancelOp(ticket);

                DateTime deadline = DateTime.Now.AddSeconds(timeout + TimeoutReserveSeconds);
                int lastPercent = -1;
                while (true)
                {
                    OpResult result = CommSerClientSingleton.Client.GetOpResult(ticket);
                    if (result.ProgressPercent != lastPercent)
                    {
                        lastPercent = result.ProgressPercent;
                        ProgressPercentEvent?.Invoke(this, new ProgressPercentEventArgs(lastPercent));
                    }

                    if (result.State == OpStateEnum.Done)
                    {
                        ResultData = result.ResponseData;
                        IsDone = true;
                        LoggingOperationState(string.Format(StrLocal.FmtMainLoggingOperationIsDone, opType));
                        break;
                    }
                    if (result.State == OpStateEnum.Failed)
                    {
                        error = new InvalidOperationException(result.Error);
                        IsError = true;
                        CommWithSerManager.Instance.OperationExcCounter.UpdateDetailExcCounter(OperationErrorEnum.Failed);
                        break;
                    }
                    if (result.State == OpStateEnum.Cancelled)
                    {
                        if (!isCancel)
                            CommWithSerManager.Instance.OperationExcCounter.UpdateDetailExcCounter(OperationErrorEnum.Canceled);
                        isCancel = true;
                        LoggingOperationState(StrLocal.FixMainLoggingOperationCancelled);
                        break;
                    }
                    if (DateTime.Now > deadline)
                    {
                        CommSerClientSingleton.Client.CancelOp(ticket);
                        error = new TimeoutException(string.Format("The operation {0} timed out after {1} s.", opType, timeout));
                        IsError = true;
                        CommWithSerManager.Instance.DevCommExcCounter.UpdateDetailExcCounter(DevCommErrorEnum.Timeout);
                        break;
                    }
                    Thread.Sleep(PollMilliseconds);
                }
            }
            catch (Exception ex)
            {
                // A fault (the service refused the request) leaves the channel usable; any other
                // failure drops the client.
                if (ex is FaultException)
                    CommWithSerManager.Instance.DevCommExcCounter.UpdateDetailExcCounter(DevCommErrorEnum.BadResponse);
                else
                {
                    CommSerClientSingleton.Disconnect();
                    CommWithSerManager.Instance.DevCommExcCounter.UpdateDetailExcCounter(ex is TimeoutException ? DevCommErrorEnum.Timeout : DevCommErrorEnum.ConnectionFailed);
                }
                error = ex;
                IsError = true;
            }

            isFinished = true;
            if (IsError)
                FileLog.Instance.Append(LogTypeEnum.Error, string.Format("{0} {1}: {2}", FileLog.DeviceViewModelToLogString(DeviceVM), opType, new Exceptions.ExcExplorer(error).FullDebug));
            LoggingOperationState(StrLocal.FixMainLoggingOperationFinished);
        }

        /// <summary>
        /// Asks the service to cancel the running operation; Start then ends as cancelled.
        /// </summary>
        public virtual void Stop()
        {
            isCancel = true;
            LoggingOperationState(StrLocal.FixMainLoggingOperationCancelling);
            if (ticket == Guid.Empty || isFinished)
                return;

            try
            {
                CommSerClientSingleton.Client.CancelOp(ticket);
            }
            catch (Exception ex)
            {
                if (!(ex is FaultException))
                    CommSerClientSingleton.Disconnect();
                FileLog.Instance.Append(LogTypeEnum.Error, string.Format(StrLocal.FmtMainLoggingErrorCancellingOperation, opType) + new Exceptions.ExcExplorer(ex).FullDebug);
            }
        }

        /// <summary>
        /// Logs a state of the operation with its device and ticket.
        /// </summary>
        protected void LoggingOperationState(string state)
        {
            FileLog.Instance.Append(LogTypeEnum.General, string.Format("{0} {1} {2}: {3}", FileLog.DeviceViewModelToLogString(DeviceVM), GetType().Name, ticket, state));
        }
        #endregion

        #region Events
        /// <summary>
        /// Fires when the operation's progress changes.
        /// </summary>
        public event ProgressPercentEventHandler ProgressPercentEvent;

        public delegate void ProgressPercentEventHandler(object sender, ProgressPercentEventArgs e);

        /// <summary>
        /// Progress of an operation in percent.
        /// </summary>
        public class ProgressPercentEventArgs : EventArgs
        {
            public int ProgressPercent { get; private set; }

            public ProgressPercentEventArgs(int progressPercent)
            {
                ProgressPercent = progressPercent;
            }
        }
        #endregion
    }
}
