/*
 * Sends one read of a LAN adapter flash area to the service. Operation.Start gives up 35 s after
 * starting: the 30 s service timeout plus its 5 s reserve.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.LanAdapter
{
    /// <summary>
    /// Reads one area of the LAN adapter's flash memory.
    /// </summary>
    public class ReadConfigurationOperation : Operation
    {
        public ReadConfigurationOperation(DeviceViewModel deviceVM, XPortReadConfRequestData requestData)
            : base(deviceVM, OpType.ReadConfiguration, 30)
        {
            // Start passes this to StartOp unchanged.
            this.requestData = requestData;
        }
    }
}
