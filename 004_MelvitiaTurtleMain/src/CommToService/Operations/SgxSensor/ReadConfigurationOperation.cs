using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.SgxSensor
{
    /// <summary>
    /// Reads the SGX sensor's configuration with its device information.
    /// </summary>
    class ReadConfigurationOperation : Operation
    {
        public ReadConfigurationOperation(DeviceViewModel deviceVM)
            : base(deviceVM, OpType.ReadConfiguration, 30)
        {
            this.requestData = null;
        }
    }
}
