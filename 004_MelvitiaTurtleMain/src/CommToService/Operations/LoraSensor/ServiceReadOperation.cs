/*
 * Defines the service read of a data block for flash monitor mode. It is a
 * Flashmonitor_ServiceRead operation with 30 passed to the base, and it stores the caller's
 * LoraSensorServiceReadRequestData as the request.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using LoraSensorServiceReadRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorServiceReadRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for service read data block in flash monitor mode only.
    /// </summary>
    internal class ServiceReadOperation : Operation
    {
        public ServiceReadOperation(DeviceViewModel deviceVM, LoraSensorServiceReadRequestData  aRequestData) : base(deviceVM, OpType.Flashmonitor_ServiceRead, 30)
        {
            requestData = aRequestData;
        }
        
    }
}
