/*
 * Defines the Commeter configuration read as a ReadConfiguration operation with 30 passed to the
 * base. The caller supplies the request data, which the constructor stores unchanged in the
 * inherited requestData field.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using CommeterReadConfRequestData = Melvitia.CommService.Common.OperationThreads.Commeter.CommeterReadConfRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.Commeter
{
    /// <summary>
    /// Operation foor read configuration.
    /// </summary>
    public class ReadConfigurationOperation : Operation
    {
        public ReadConfigurationOperation(DeviceViewModel aCommeterVeiwModel, CommeterReadConfRequestData requestData) : base(aCommeterVeiwModel, OpType.ReadConfiguration, 30)
        {
            this.requestData = requestData;
        }
    }
}
