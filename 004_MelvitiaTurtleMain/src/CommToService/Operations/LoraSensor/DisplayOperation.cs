/*
 * Defines the LoRa display-values query as a LoraLogger_Display operation with 30 passed to the
 * base and no request data. The device comes from the given view model.
 */
using System.ServiceModel;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Query for display values.
    /// </summary>
    internal class DisplayOperation : Operation
    {
        public DisplayOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.LoraLogger_Display, 30)
        {
            requestData = null;
        }
    }
}
