/*
 * Defines the service write of a data block for flash monitor mode. It is a
 * Flashmonitor_ServiceWrite operation with 30 passed to the base, and it stores the caller's
 * LoraSensorServiceWriteRequestData as the request.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using LoraSensorServiceWriteRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorServiceWriteRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for service write data block in flash monitor mode only.
    /// </summary>
    internal class ServiceWriteOperation : Operation
    {
        public ServiceWriteOperation(DeviceViewModel deviceVM, LoraSensorServiceWriteRequestData aRequestData) : base(deviceVM, OpType.Flashmonitor_ServiceWrite, 30)
        {
            requestData = aRequestData;
        }
    }
}
