using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    ///  Represents Process for reading min and max time marks for multilogger.
    /// </summary>
    public class ReadMinMaxTimeMarksProcces : CommonProcess
    {

        /// <summary>
        /// Constructor for reading min and max time marks.
        /// </summary>
        /// <param name="multiLoggerVM"> Model for device with is read time marks. </param>
        public ReadMinMaxTimeMarksProcces(MultiLoggerViewModel multiLoggerVM) : base(multiLoggerVM)
        {

        }

        /// <summary>
        /// Calling read min and max time marks for active device.
        /// </summary>
        protected override void Work()
        {
            // The operation takes only the device view model, so every time mark stored on the
            // device is requested without any filter.
            ActualOperation = new ReadMinMaxTimeMarksOperation(deviceVM);
            ActualOperation.Start();

            // A failure only marks the process as stopped by error; any data already read is not
            // rolled back.
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }

        }
    }
}
