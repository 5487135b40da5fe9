/*
 * Defines the LoRa sensor configuration read with 30 passed to the base. Unlike the Commeter and
 * multilogger reads, it takes no request from the caller and always sends a new
 * LoraSensorReadConfRequestData.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using LoraSensorReadConfRequestData = Melvitia.CommService.Common.OperationThreads.LoraSensor.LoraSensorReadConfRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for read configuration.
    /// </summary>
    internal class ReadConfigurationOperation : Operation
    {
        public ReadConfigurationOperation(DeviceViewModel aLoraSensorViewModel) : base(aLoraSensorViewModel, OpType.ReadConfiguration, 30)
        {
            requestData = new LoraSensorReadConfRequestData();
        }


    }
}
