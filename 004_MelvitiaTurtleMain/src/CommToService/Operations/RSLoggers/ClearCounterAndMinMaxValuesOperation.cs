/*
 * Pairs a device view model with the ClearCounterMinMaxAndAlarmIndications operation type and its
 * RS logger request data.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.RSLogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.RSLoggers
{
    class ClearCounterAndMinMaxValuesOperation : Operation
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        public ClearCounterAndMinMaxValuesOperation(DeviceViewModel deviceVM, RSLoggerClearCounterMinMaxAlarmIndicationRequestData requestData) : base(deviceVM, OpType.ClearCounterMinMaxAndAlarmIndications, 10)
        {
            // The request data is stored as passed, without a null check here; this class passes
            // 10 to the base, where its neighbours pass 30.
            this.requestData = requestData;
        }
    }
}
