/*
 * Writes up to 32 bytes to a LoRa sensor's EEPROM as two service writes: the first 16 bytes go
 * with 0x50 and the next 16 with 0x60. The writes run in that order. An error in the first write
 * skips the second, and an error in either sets StopByError.
 */
using System.Linq;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.LoraSensor;
using Melvitia.Turtle.Main.CommToService.Operations.LoraSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;

namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    class WriteEEPROMDigiSondProcess : CommonProcess
    {
        private byte[] data;

        public WriteEEPROMDigiSondProcess(LoraSensorViewModel loraSensorViewModel, byte[] aData)
            : base(loraSensorViewModel)
        {
            data = aData;
        }

        /// <summary>
        /// Implementation of work for iteration
        /// Execute to command
        /// </summary>
        protected override void Work()
        {
            // Take and Skip tolerate short input. With 20 bytes the second request carries 4
            // bytes, and with 10 it carries none. Bytes after the 32nd are not written.
            WriteEEPROMDigiSondRequestData[] request = new WriteEEPROMDigiSondRequestData[]
            {
                new WriteEEPROMDigiSondRequestData(0x50, data.Take(16).ToArray()),
                new WriteEEPROMDigiSondRequestData(0x60, data.Skip(16).Take(16).ToArray())
            };

            var retry = 0;

            do
            {
                ActualOperation = new ServiceWriteOperation(DeviceVM, request[retry]);
                ActualOperation.Start();
                // retry indexes the request array: each request runs once, and a failed write is
                // not repeated.
                retry++;
            } while (!ActualOperation.IsError && retry < 2);

            if (ActualOperation.IsError)
            {
                StopByError = true;
            }
        }
    }
}
