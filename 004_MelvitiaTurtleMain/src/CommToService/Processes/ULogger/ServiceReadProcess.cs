/*
 * Runs one ULogger service-memory read with the request given at construction and sets StopByError
 * when the operation fails. The override of GetCompletedEventArgs adds nothing and returns the
 * base result, which presumably carries the operation's response data.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    class ServiceReadProcess : CommonProcess
    {
        ULoggerServiceReadRequestData requestData;
        public ServiceReadProcess(ULoggerViewModel uLoggerViewModel, ULoggerServiceReadRequestData aRequestData) : base(uLoggerViewModel)
        {
            requestData = aRequestData;
        }

        protected override void Work()
        {
            ActualOperation = new ServiceReadOperation(ULoggerVM, requestData);
            ActualOperation.Start();
            if (ActualOperation.IsError) StopByError = true;

        }

        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            return base.GetCompletedEventArgs();
        }
    }
}
