/*
 * Wraps the ServiceRead operation type for a ULogger, passing the caller's
 * ULoggerServiceReadRequestData through unchanged.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Reads pages of a ULogger's service memory.
    /// </summary>
    internal class ServiceReadOperation : Operation
    {
        /// <summary>
        /// Passes the same 30 as the ULogger configuration and download operations; the erase and
        /// ping operations pass 10.
        /// </summary>
        public ServiceReadOperation(DeviceViewModel deviceVM, ULoggerServiceReadRequestData requestData) : base(deviceVM, OpType.ServiceRead, 30)
        {
            // Stored as given, with no null check here.
            this.requestData = requestData;
        }
    }
}
