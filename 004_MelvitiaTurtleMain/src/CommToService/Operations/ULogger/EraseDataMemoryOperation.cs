/*
 * Wraps the EraseDataMemory operation type for a device view model; the erase sends no request
 * data.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Erases a ULogger's records.
    /// </summary>
    internal class EraseDataMemoryOperation : Operation
    {
        public EraseDataMemoryOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.EraseDataMemory, 10)
        {
            // Null request data, because the erase takes no parameters.
            requestData = null;
        }
    }
}
