using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Reads a ULogger's configuration memory (the sections the request names) with its clock.
    /// </summary>
    internal class ReadConfigurationOperation : Operation
    {
        public ReadConfigurationOperation(DeviceViewModel deviceVM, ULoggerReadConfRequestData requestData) : base(deviceVM, OpType.ReadConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
