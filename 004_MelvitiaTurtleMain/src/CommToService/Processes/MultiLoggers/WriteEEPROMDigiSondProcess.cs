/*
 * Writes a given byte array to the EEPROM of the DigiSond on one multilogger input. It passes the
 * index and data to a WriteEEPROMDigiSondOperation and turns an operation error into StopByError.
 */
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers
{
    /// <summary>
    /// Process for writing EEPROM data to DigiSond connected to Multilogger input
    /// </summary>
    class WriteEEPROMDigiSondProcess : CommonProcess
    {
        private byte inputIndex;
        /// <summary>
        /// The array reference is stored, not copied, so bytes the caller changes before Work runs
        /// are the ones written; null or empty data is not checked here.
        /// </summary>
        private byte[] data;
        public WriteEEPROMDigiSondProcess(MultiLoggerViewModel multiLoggerViewModel, byte aInputIndex, byte[] aData)
            : base(multiLoggerViewModel)
        {
            inputIndex = aInputIndex;
            data = aData;
        }

        protected override void Work()
        {
            var parameter = new MultiloggerWriteEEPROMDigiSondRequestData(inputIndex, data);
            ActualOperation = new WriteEEPROMDigiSondOperation(MultiLoggerVM, parameter);
            ActualOperation.Start();
            if (ActualOperation.IsError == true)
            {
                StopByError = true;
            }
        }
    }
}
