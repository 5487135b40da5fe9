/*
 * Creates a ReadConfiguration operation that carries an RSLoggerReadConfRequestData payload for
 * the given device view model, passing 30 to the base.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.RSLoggers
{
    public class ReadConfigurationOperation : Operation
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="requestData">Operation request data.</param>
        public ReadConfigurationOperation(DeviceViewModel aRSLoggerViewModel, RSLoggerReadConfRequestData requestData)
            : base(aRSLoggerViewModel, OpType.ReadConfiguration, 30)
        {
            // The payload goes into the inherited requestData field exactly as passed, with no
            // null check made here.
            this.requestData = requestData;
        }
    }
}
