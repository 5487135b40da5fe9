using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerReadEEPROMDigiSondRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerReadEEPROMDigiSondRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation that reads the EEPROM of the digital probe (DigiSond) on an input.
    /// </summary>
    internal class ReadEEPROMDigiSondOperation : Operation
    {
        /// <summary>
        /// requestData names the input; it is stored unchanged.
        /// </summary>
        public ReadEEPROMDigiSondOperation(DeviceViewModel deviceVM, MultiloggerReadEEPROMDigiSondRequestData requestData) : base(deviceVM, OpType.ReadEEPROMDigiSond, 30)
        {
            this.requestData = requestData;
        }
    }
}
