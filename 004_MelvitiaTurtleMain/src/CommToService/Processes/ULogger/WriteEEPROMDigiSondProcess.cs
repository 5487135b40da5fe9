/*
 * Writes 32 bytes to a DigiSond EEPROM through the ULogger and then restarts the device. Work
 * enters the FTDIDigiSond service mode and sends two 16-byte service writes, stopping at the first
 * failure. Reset then always runs, putting the device into RESET mode and then active mode. When a
 * write failed, the failing operation is restored as ActualOperation so that it, not the reset, is
 * reported.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using System;
using System.Linq;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    class WriteEEPROMDigiSondProcess : CommonProcess
    {
        byte[] data;
        public WriteEEPROMDigiSondProcess(ULoggerViewModel uLoggerViewModel, byte[] aData) : base(uLoggerViewModel)
        {
            data = aData;
        }

        protected override void Work()
        {
            ULoggerEnterServiceModeRequestData enterServiceRequestData = new ULoggerEnterServiceModeRequestData
            {
                Mode = ULoggerEnterServiceModeEnum.FTDIDigiSond
            };
            ActualOperation = new EnterServiceModeOperation(ULoggerVM, enterServiceRequestData);
            ActualOperation.Start();
            // A failure here sets StopByError, but the writes below are still attempted.
            if (ActualOperation.IsError) StopByError = true;

            // The input is split into two 16-byte chunks. With 32 bytes, bytes 0 to 15 go to 0x50
            // and bytes 16 to 31 go to 0x60. With 20 bytes, the second chunk holds only 4 bytes.
            // Bytes beyond 32 are never written.
            WriteEEPROMDigiSondRequestData[] requestDatas = new WriteEEPROMDigiSondRequestData[]
            {
                new WriteEEPROMDigiSondRequestData(0x50, data.Take(16).ToArray()),
                new WriteEEPROMDigiSondRequestData(0x60, data.Skip(16).Take(16).ToArray())
            };

            int i = 0;
            // The do/while always tries the first write. The second is skipped once a write
            // reports an error, so a failed first write leaves 0x60 untouched.
            do
            {
                ActualOperation = new ServiceWriteOperation(ULoggerVM, requestDatas[i]);
                ActualOperation.Start();
                i++;
            }
            while (!ActualOperation.IsError && i < 2);

            if (ActualOperation.IsError)
            {
                // Reset replaces ActualOperation twice, so the failing write is saved and put
                // back. The process then reports the write's error instead of the reset's outcome.
                var op = ActualOperation;
                Reset();
                ActualOperation = op;
                StopByError = true;
                return;
            }
            else
            {
                Reset();
                // After Reset, ActualOperation is the active-mode command, so on this path only
                // that command's result can set StopByError.
                if (ActualOperation.IsError) StopByError = true;
                return;
            }

        }
        /// <summary>
        /// Shared restart sequence: RESET mode, then active mode. Neither result is checked here,
        /// and callers read whatever ActualOperation holds afterwards.
        /// </summary>
        private void Reset()
        {
            ULoggerControlDeviceRequestData setSpecialRegRequest = new ULoggerControlDeviceRequestData
            {
                Action = ULoggerControlDeviceEnum.FastSetDeviceInRESETMode
            };
            ActualOperation = new SetSpecialRegistryOperation(ULoggerVM, setSpecialRegRequest);
            ActualOperation.Start();

            ULoggerControlDeviceRequestData setSpecialRegRequestRestart = new ULoggerControlDeviceRequestData
            {
                Action = ULoggerControlDeviceEnum.FastSetDeviceInActiveMode
            };
            ActualOperation = new SetSpecialRegistryOperation(ULoggerVM, setSpecialRegRequestRestart);
            ActualOperation.Start();
        }
    }
}
