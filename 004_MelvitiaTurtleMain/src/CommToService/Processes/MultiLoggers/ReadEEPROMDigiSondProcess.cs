/*
 * Reads the EEPROM of the DigiSond on one multilogger input by passing the input index to a
 * ReadEEPROMDigiSondOperation and turning an operation error into StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Process for reading EEPROM of DigiSond connected to Multilogger input
    /// </summary>
    class ReadEEPROMDigiSondProcess : CommonProcess
    {
        /// <summary>
        /// Any byte value from 0 to 255 is accepted; the constructor does no range check, and the
        /// index goes into the request unchanged.
        /// </summary>
        private byte inputIndex;
        public ReadEEPROMDigiSondProcess(MultiLoggerViewModel multiLoggerViewModel, byte aInputIndex)
            : base(multiLoggerViewModel)
        {
            inputIndex = aInputIndex;
        }

        protected override void Work()
        {
            var parameter = new MultiloggerReadEEPROMDigiSondRequestData(inputIndex);
            ActualOperation = new ReadEEPROMDigiSondOperation(MultiLoggerVM, parameter);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
