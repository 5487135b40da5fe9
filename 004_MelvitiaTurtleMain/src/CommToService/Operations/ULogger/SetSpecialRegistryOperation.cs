using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Sets a ULogger's special register: holds the device in reset (switched off) or sets it active.
    /// </summary>
    internal class SetSpecialRegistryOperation : Operation
    {
        public SetSpecialRegistryOperation(DeviceViewModel deviceVM, ULoggerControlDeviceRequestData requestData) : base(deviceVM, OpType.ULogger_SetSpecialRegister, 10)
        {
            this.requestData = requestData;
        }
    }
}
