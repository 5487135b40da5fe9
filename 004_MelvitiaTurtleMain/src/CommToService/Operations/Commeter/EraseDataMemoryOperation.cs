/*
 * Defines the erase-data-memory operation for a device view model with no request data. It passes
 * 10 to the base, where most other operations pass 30.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.Commeter
{
    /// <summary>
    /// Operation for erase record(s).
    /// </summary>
    internal class EraseDataMemoryOperation : Operation
    {
        public EraseDataMemoryOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.EraseDataMemory, 10)
        {
            requestData = null;
        }
    }
}
