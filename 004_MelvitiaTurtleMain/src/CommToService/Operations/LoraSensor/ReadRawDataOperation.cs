using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.LoraSensor
{
    /// <summary>
    /// Operation for read raw data from sensor in flash monitor mode only.
    /// </summary>
    internal class ReadRawDataOperation : Operation
    {

        /// <summary>
        /// Reads raw sensor data with no request data; meant for flash monitor mode only.
        /// </summary>
        public ReadRawDataOperation(DeviceViewModel deviceVM) : base(deviceVM, OpType.LoraSensor_ReadRawData, 30)
        {
            requestData = null;
        }
    }
}
