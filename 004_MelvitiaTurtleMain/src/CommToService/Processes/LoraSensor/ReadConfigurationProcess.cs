/*
 * Reads a LoRa sensor's configuration with one ReadConfigurationOperation and passes its percent
 * progress on to ProgressPercentEvent, with this process as the sender. An operation error sets
 * StopByError. Work does nothing with the read result beyond this error check.
 */
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.LoraSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    class ReadConfigurationProcess : CommonProcess, IReadConfProcess, IProgressPercentProcess
    {
        public ReadConfigurationProcess(LoraSensorViewModel LoraSensorViewModel)
            : base(LoraSensorViewModel)
        {
        }

        public event Operation.ProgressPercentEventHandler ProgressPercentEvent;

        /// <summary>
        /// Implementation of work for iteration
        /// Execute to command
        /// </summary>
        protected override void Work()
        {
            ActualOperation = new Melvitia.Turtle.Main.CommToService.Operations.LoraSensor.ReadConfigurationOperation(deviceVM);
            ActualOperation.ProgressPercentEvent += new Operation.ProgressPercentEventHandler(ActualOperation_ProgressPercentEvent);
            ActualOperation.Start();

            if (ActualOperation.IsError)
            {
                StopByError = true;
            }

            // Detached after the run so the operation keeps no reference back to this process. A
            // new delegate of the same method and target matches the one that was added.
            ActualOperation.ProgressPercentEvent -= new Operation.ProgressPercentEventHandler(ActualOperation_ProgressPercentEvent);
        }

        private void ActualOperation_ProgressPercentEvent(object sender, Operation.ProgressPercentEventArgs e)
        {
            if (ProgressPercentEvent != null)
            {
                ProgressPercentEvent.Invoke(this, e);
            }
        }
    }
}
