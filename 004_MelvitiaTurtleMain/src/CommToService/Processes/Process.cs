using System;
using System.Threading;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// A device job made of operations on the communication service. Start runs Work on its own
    /// thread; at its end CompletedEvent or, after Stop or an error, StoppedEvent fires, on the
    /// thread that started the process when that thread has a synchronization context (the UI's).
    /// </summary>
    public abstract class Process
    {
        #region Variables
        protected DeviceViewModel deviceVM;
        protected Exception processError;
        private Thread thread;
        private SynchronizationContext startContext;
        private volatile bool isRunning;
        private volatile bool isStopping;
        private volatile bool stopByError;
        #endregion

        #region Properties
        public DeviceViewModel DeviceVM { get { return deviceVM; } }

        /// <summary>The operation that runs now, or ran last.</summary>
        public Operation ActualOperation { get; protected set; }

        /// <summary>Set by Work when an operation failed; the process then ends with StoppedEvent.</summary>
        protected bool StopByError
        {
            get { return stopByError; }
            set { stopByError = value; }
        }

        /// <summary>Set by Stop; true too once an operation failed (StopByError). Work ends at its next check.</summary>
        protected bool IsStopping
        {
            get { return isStopping || stopByError; }
            set { isStopping = value; }
        }

        /// <summary>Work runs on the process's thread now.</summary>
        public bool IsRunning { get { return isRunning; } }
        #endregion

        #region Constructors
        protected Process(DeviceViewModel deviceVM)
        {
            this.deviceVM = deviceVM;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs Work on a new thread, registered with CommWithSerManager while it runs.
        /// </summary>
        public virtual void Start()
        {
            IsStopping = false;
            StopByError = false;
            processError = null;
            startContext = SynchronizationContext.Current;
            LoggingProcessState(StrLocal.FixMainLoggingProcessStarting, LogTypeEnum.General);

            thread = new Thread(Run) { IsBackground = true, Name = GetType().FullName };
            isRunning = true;
            CommWithSerManager.Instance.AddProcess(this);
            thread.Start();
        }

        /// <summary>
        /// Stops the process: the running operation is cancelled and Work ends.
        /// </summary>
        public virtual void Stop()
        {
            LoggingProcessState(StrLocal.FixMainLoggingProcessStopping, LogTypeEnum.General);
            IsStopping = true;
            Operation operation = ActualOperation;
            if (operation != null)
                operation.Stop();
        }

        /// <summary>The job of the process; it runs on the process's thread.</summary>
        protected abstract void Work();

        /// <summary>The data CompletedEvent hands on: by default the last operation's result.</summary>
        public virtual ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            return new ProcessCompletedEventArgs(ActualOperation == null ? null : ActualOperation.ResultData);
        }

        /// <summary>Logs a state of the process with its device.</summary>
        protected void LoggingProcessState(string state, LogTypeEnum logType)
        {
            FileLog.Instance.Append(logType, string.Format("{0} {1}: {2}", FileLog.DeviceViewModelToLogString(deviceVM), GetType().Name, state));
        }

        private void Run()
        {
            try
            {
                Work();
            }
            catch (Exception ex)
            {
                processError = ex;
                StopByError = true;
            }
            finally
            {
                isRunning = false;
                CommWithSerManager.Instance.RemoveProcess(this);
            }

            Operation operation = ActualOperation;
            if (StopByError || IsStopping || (operation != null && operation.IsCancel))
            {
                Exception stopError = processError ?? (operation == null ? null : operation.Error);
                if (StopByError)
                    LoggingProcessState(string.Format(StrLocal.FmtMainLoggingProcessUnsuccesfully, GetType().Name) + (stopError == null ? "" : " " + stopError.Message), LogTypeEnum.Error);
                else
                    LoggingProcessState(StrLocal.FixMainLoggingProcessSuccesfullyCancel, LogTypeEnum.General);
                var stoppedEventArgs = new ProcessStoppedEventArgs(StopByError, stopError);
                RaiseOnStartThread(() => StoppedEvent?.Invoke(this, stoppedEventArgs));
            }
            else
            {
                LoggingProcessState(StrLocal.FixMainLoggingProcessSuccesfullyDone, LogTypeEnum.General);
                ProcessCompletedEventArgs completedEventArgs = GetCompletedEventArgs();
                RaiseOnStartThread(() => CompletedEvent?.Invoke(this, completedEventArgs));
            }
        }

        /// <summary>
        /// Runs raise on the thread that started the process, as a BackgroundWorker does, without
        /// waiting for it; on the process's thread when the starting thread had no context.
        /// </summary>
        private void RaiseOnStartThread(Action raise)
        {
            SynchronizationContext context = startContext;
            if (context == null)
                raise();
            else
                context.Post(state => raise(), null);
        }
        #endregion

        #region Events
        public delegate void ProccesCompletedEventHandler(object source, ProcessCompletedEventArgs e);

        public delegate void ProccesStoppedEventHandler(object source, ProcessStoppedEventArgs e);

        /// <summary>Fires when Work has ended well (on the starting thread, see RaiseOnStartThread).</summary>
        public event ProccesCompletedEventHandler CompletedEvent;

        /// <summary>Fires when the process was stopped or failed (on the starting thread, see RaiseOnStartThread).</summary>
        public event ProccesStoppedEventHandler StoppedEvent;
        #endregion
    }
}
