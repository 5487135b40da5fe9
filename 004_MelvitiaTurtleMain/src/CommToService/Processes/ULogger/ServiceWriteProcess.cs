/*
 * Runs one ULogger service-memory write with the request given at construction and sets
 * StopByError when the operation fails. GetCompletedEventArgs only passes the base class result
 * through, so the completion data is whatever the base derives from the write operation.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.CommToService.Operations.ULogger;

namespace Melvitia.Turtle.Main.CommToService.Processes.ULogger
{
    class ServiceWriteProcess : CommonProcess
    {
        ULoggerServiceWriteRequestData requestData;
        public ServiceWriteProcess(ULoggerViewModel uLoggerViewModel, ULoggerServiceWriteRequestData aRequestData) : base(uLoggerViewModel)
        {
            requestData = aRequestData;
        }

        protected override void Work()
        {
            ActualOperation = new ServiceWriteOperation(ULoggerVM, requestData);
            ActualOperation.Start();
            if (ActualOperation.IsError) StopByError = true;

        }

        public override ProcessCompletedEventArgs GetCompletedEventArgs()
        {
            return base.GetCompletedEventArgs();
        }
    }
}
