/*
 * Wraps the ServiceWrite operation type for a ULogger, storing the caller's
 * ULoggerServiceWriteRequestData as the operation's request.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Writes a ULogger's service memory.
    /// </summary>
    internal class ServiceWriteOperation : Operation
    {
        /// <summary>
        /// Same shape as ServiceReadOperation; only the operation type and the request type differ.
        /// </summary>
        public ServiceWriteOperation(DeviceViewModel deviceVM, ULoggerServiceWriteRequestData requestData) : base(deviceVM, OpType.ServiceWrite, 30)
        {
            // Stored as given, with no null check here.
            this.requestData = requestData;
        }
    }
}
