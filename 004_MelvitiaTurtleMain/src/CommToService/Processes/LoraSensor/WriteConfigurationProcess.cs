/*
 * Writes a configuration to a LoRa sensor. The request is stored by SetWriteConfData. Work shows a
 * waiting panel and raises StartWriteConfigurationEvent. Only then does it build the
 * WriteConfigurationOperation from WriteConfData, so a handler of that event can still set the
 * data. It passes the operation's percent progress on to ProgressPercentEvent and removes the
 * panel at the end. A failed write marks the device disconnected and sets StopByError.
 */
using System;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.LoraSensor;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    class WriteConfigurationProcess : CommonProcess, IProgressPercentProcess, IWriteConfigurationProcess
    {
        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;

        public event EventHandler StartWriteConfigurationEvent;

        public bool DownloadedRecord { get { return false; } }

        public LoraSensorWriteConfRequestData WriteConfData { get; private set; }

        public WriteConfigurationProcess(LoraSensorViewModel LoraSensorViewModel)
            : base(LoraSensorViewModel)
        {
        }

        /// <summary>
        /// Implementation of work for iteration
        /// Execute to command
        /// </summary>
        protected override void Work()
        {
            // The waiting panel is cleared at the end of Work; WritingConf stays set for the
            // device's completed or stopped handler, which reads it and clears it.
            deviceVM.WritingConf = true;
            deviceVM.SetWaitingPnl(GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), StrLocal.FixMainConfigWritingData);

            // Prepare data
            if (StartWriteConfigurationEvent != null)
            {
                StartWriteConfigurationEvent.Invoke(this, new EventArgs());
            }

            // WriteConfData is read here, after the event has run, so the latest value set by
            // SetWriteConfData is the one sent.
            ActualOperation = new Melvitia.Turtle.Main.CommToService.Operations.LoraSensor.WriteConfigurationOperation(deviceVM, WriteConfData);
            ActualOperation.ProgressPercentEvent += new Operation.ProgressPercentEventHandler(ActualizeProgress);
            ActualOperation.Start();

            if (ActualOperation.IsError)
            {
                // The connection flag is cleared on the view model the operation used.
                ActualOperation.DeviceVM.IsConnect = false;
                StopByError = true;
            }

            ActualOperation.ProgressPercentEvent -= new Operation.ProgressPercentEventHandler(ActualizeProgress);
            // Reached on success and on error alike; an exception thrown above would skip it.
            deviceVM.RemoveWaitingPnl();
        }

        private void ActualizeProgress(object sender, Operation.ProgressPercentEventArgs e)
        {
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent.Invoke(this, e);
            }
        }

        public void SetWriteConfData(Melvitia.CommService.Common.OpRequestData writeConfData)
        {
            // Only a LoraSensorWriteConfRequestData is accepted; any other request type throws
            // ArgumentException naming the type it received.
            if (!(writeConfData is LoraSensorWriteConfRequestData))
            {
                throw new ArgumentException("Unexpected argument type. Argument type is: " + writeConfData.GetType());
            }

            this.WriteConfData = writeConfData as LoraSensorWriteConfRequestData;
        }
    }
}
