/*
 * Sends one write of a LAN adapter flash area to the service. The request data goes unchanged into
 * the StartOp call in Start, which waits at most 35 s (30 s plus the reserve).
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.XPort;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.LanAdapter
{
    /// <summary>
    /// Writes one area of the LAN adapter's flash memory.
    /// </summary>
    public class WriteConfigurationOperation : Operation
    {
        public WriteConfigurationOperation(DeviceViewModel deviceVM, XPortWriteConfRequestData requestData)
            : base(deviceVM, OpType.WriteConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
