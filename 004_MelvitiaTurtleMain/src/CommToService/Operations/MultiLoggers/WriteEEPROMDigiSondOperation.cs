using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerWriteEEPROMDigiSondRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerWriteEEPROMDigiSondRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation that writes the calibration block to the EEPROM of the digital probe (DigiSond) on an input.
    /// </summary>
    internal class WriteEEPROMDigiSondOperation : Operation
    {
        /// <summary>
        /// requestData names the input and holds the block; it is stored unchanged.
        /// </summary>
        public WriteEEPROMDigiSondOperation(DeviceViewModel deviceVM, MultiloggerWriteEEPROMDigiSondRequestData requestData) : base(deviceVM, OpType.WriteEEPROMDigiSond, 30)
        {
            this.requestData = requestData;
        }
    }
}
