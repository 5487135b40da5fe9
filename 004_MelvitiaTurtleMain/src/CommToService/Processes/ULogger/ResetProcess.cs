/*
 * Restarts a ULogger by writing two special-register commands in turn: first the RESET mode, then
 * the active mode. Only the result of the second command decides StopByError. An error on the
 * first command is overwritten when ActualOperation is replaced.
 */
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    class ResetProcess : CommonProcess
    {
        public ResetProcess(ULoggerViewModel uLoggerViewModel) : base(uLoggerViewModel) { }

        protected override void Work()
        {
            ULoggerControlDeviceRequestData request1 = new ULoggerControlDeviceRequestData
            {
                Action = ULoggerControlDeviceEnum.FastSetDeviceInRESETMode
            };
            ActualOperation = new SetSpecialRegistryOperation(ULoggerVM, request1);
            ActualOperation.Start();

            ULoggerControlDeviceRequestData request2 = new ULoggerControlDeviceRequestData
            {
                Action = ULoggerControlDeviceEnum.FastSetDeviceInActiveMode
            };
            // Replacing ActualOperation means the base class only ever sees the active-mode
            // command as the process's last operation.
            ActualOperation = new SetSpecialRegistryOperation(ULoggerVM, request2);
            ActualOperation.Start();
            if (ActualOperation.IsError) StopByError = true;
        }
    }
}
