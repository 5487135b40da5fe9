using System;
using Melvitia.CommService.Common;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Processes
{
    /// <summary>
    /// A process of one operation, made when the process works: it passes the operation's
    /// progress on and stops by error when the operation fails.
    /// </summary>
    public abstract class OperationProcess : Process, IProgressPercentProcess
    {
        #region Constructors
        protected OperationProcess(DeviceViewModel deviceVM) : base(deviceVM)
        {
        }
        #endregion

        #region Methods
        /// <summary>The operation of the process.</summary>
        protected abstract Operation CreateOperation();

        protected override void Work()
        {
            ActualOperation = CreateOperation();
            ActualOperation.ProgressPercentEvent += ActualizeProgress;
            ActualOperation.Start();
            ActualOperation.ProgressPercentEvent -= ActualizeProgress;
            if (ActualOperation.IsError)
                StopByError = true;
        }

        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            ProgressPercentEvent?.Invoke(this, e);
        }
        #endregion

        #region Events
        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;
        #endregion
    }

    /// <summary>
    /// A process that writes the configuration that SetWriteConfData gave (no records are
    /// downloaded before).
    /// </summary>
    public abstract class WriteConfigurationOperationProcess : OperationProcess, IWriteConfigurationProcess
    {
        #region Constructors
        protected WriteConfigurationOperationProcess(DeviceViewModel deviceVM) : base(deviceVM)
        {
        }
        #endregion

        #region Properties
        public bool DownloadedRecord { get { return false; } }

        /// <summary>The request data of the write.</summary>
        protected OpRequestData WriteConfData { get; private set; }
        #endregion

        #region Methods
        public void SetWriteConfData(OpRequestData writeConfData)
        {
            WriteConfData = writeConfData;
        }

        protected override void Work()
        {
            StartWriteConfigurationEvent?.Invoke(this, EventArgs.Empty);
            base.Work();
        }
        #endregion

        #region Events
        public event EventHandler StartWriteConfigurationEvent;
        #endregion
    }
}
