/*
 * Defines the multilogger configuration read as a ReadConfiguration operation with 30 passed to
 * the base. It stores the caller's MultiloggerReadConfRequestData unchanged in requestData.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerReadConfRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerReadConfRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Read configuration from device operation.
    /// </summary>
    internal class ReadConfigurationOperation : Operation
    {
        public ReadConfigurationOperation(DeviceViewModel deviceVM, MultiloggerReadConfRequestData requestData) : base(deviceVM, OpType.ReadConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
