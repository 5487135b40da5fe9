using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Mutes a ULogger's alarms or deactivates its alarm memory, as the request's switch says.
    /// </summary>
    internal class DeactivateAlarmOperation : Operation
    {
        public DeactivateAlarmOperation(DeviceViewModel deviceVM, ULoggerDeactAlarmsRequestData requestData) : base(deviceVM, OpType.DeactivateAlarms, 10)
        {
            this.requestData = requestData;
        }
    }
}
