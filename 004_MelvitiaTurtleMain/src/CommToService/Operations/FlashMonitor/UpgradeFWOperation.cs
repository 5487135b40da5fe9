/*
 * Defines the firmware upgrade operation for flash monitor mode. It stores the caller's upgrade
 * request data and passes 30 to the base.
 */
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using FlashMonitorUpgradeFWRequestData = Melvitia.CommService.Common.OperationThreads.FlashMonitor.FlashMonitorUpgradeFWRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.FlashMonitor
{
    /// <summary>
    /// Operation for firmware upgrade in flash monitor mode only.
    /// </summary>
    internal class UpgradeFWOperation : Operation
    {
        public UpgradeFWOperation(DeviceViewModel deviceVM, FlashMonitorUpgradeFWRequestData aRequestData) : base(deviceVM, OpType.FlashMonitor_UpgradeFirmware, 30)
        {
            requestData = aRequestData;
        }

        /// <summary>
        /// Replaces the base Stop with a log entry only, so a request to stop this operation does
        /// not run the base Stop.
        /// </summary>
        public override void Stop()
        {
            LoggingOperationState(string.Format("Stop cancellation of Firmware upgrade operation."));
        }
    }
}
