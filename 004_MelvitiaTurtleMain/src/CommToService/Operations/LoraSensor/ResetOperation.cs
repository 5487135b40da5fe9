/*
 * Defines the LoRa sensor hardware reset operation with 30 passed to the base. The constructor
 * leaves requestData as the base set it.
 */
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for hardware sensor reset.
    /// </summary>
    internal class ResetOperation : Operation
    {
        public ResetOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.LoraSensor_HardwareReset, 30)
        {
        }
    }
}
