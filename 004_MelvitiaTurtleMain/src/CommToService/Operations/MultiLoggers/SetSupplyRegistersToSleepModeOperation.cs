using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation that sets the device's supply registers to the sleep mode; the device stops
    /// answering until it is woken.
    /// </summary>
    internal class SetSupplyRegistersToSleepModeOperation : Operation
    {
        public SetSupplyRegistersToSleepModeOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.SetSupplyRegistersToSleepMode, 10)
        {
            requestData = null;
        }
    }
}
