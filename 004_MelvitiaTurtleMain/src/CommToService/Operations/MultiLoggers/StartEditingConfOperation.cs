/*
 * Switches a multilogger into editing its configuration from the PC and lets the caller poll it
 * afterwards. The constructor sets isConcatenate, which makes Stop take its own cancelling path
 * instead of the base one. Refresh asks the service for the operation result by ticket unless the
 * operation is cancelled, and records any failure in IsError and error.
 */
using System;
using System.ServiceModel;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;
using MultiloggerKeepEditConfFromPcModeRequestData = Melvitia.CommService.Common.OperationThreads.Multilogger.MultiloggerKeepEditConfFromPcModeRequestData;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation for switch device to edit configuration from pc mode.
    /// </summary>
    internal class StartEditingConfOperation : Operation, IStartEditingOperation
    {
        public StartEditingConfOperation(DeviceViewModel deviceVM, MultiloggerKeepEditConfFromPcModeRequestData requestData) : base(deviceVM, OpType.StartEditingConfiguration, 30)
        {
            this.requestData = requestData;
            isConcatenate = true;
        }

        /// <summary>
        /// isCancel is set first. CancelOp is called only when isFinished is already true;
        /// otherwise only the cancelling state is logged.
        /// </summary>
        public override void Stop()
        {
            /// Aby nedocházelo ke zbytečnemu čekání na datail kdyby snaháme o zrušení v době startu editace
            if (isConcatenate)
            {
                isCancel = true;
                LoggingOperationState(string.Format(StrLocal.FixMainLoggingOperationCancelling));
                if (isFinished)
                {
                    try
                    {
                        CommSerClientSingleton.Client.CancelOp(ticket);
                        LoggingOperationState(StrLocal.FixMainLoggingOperationCancelled);
                    }
                    catch (Exception ex)
                    {
                        // A FaultException is an error reported by the service itself, so the
                        // connection is kept; any other failure drops the shared client
                        // connection. In both cases the error is only logged, not rethrown.
                        if (!(ex is FaultException))
                        {
                            CommSerClientSingleton.Disconnect();
                        }

                        var excExplorer = new Exceptions.ExcExplorer(ex);
                        FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingErrorCancellingStartEditConf + excExplorer.FullDebug);
                    }
                }
            }
            else
            {
                base.Stop();
            }



        }

        /// <summary>
        /// The result of GetOpResult is not used here. Only a throw matters: it sets IsError and
        /// keeps the exception in error.
        /// </summary>
        public void Refresh()
        {
            LoggingOperationState(StrLocal.FixMainLoggingOperationRefreshing);
            if (!IsCancel)
            {
                try
                {
                    CommSerClientSingleton.Client.GetOpResult(ticket);
                }
                catch (Exception ex)
                {
                    if (!(ex is FaultException))
                    {
                        CommSerClientSingleton.Disconnect();
                    }

                    IsError = true;
                    error = ex;
                }

                LoggingOperationState(StrLocal.FixMainLoggingOperationRefreshed);
            }

        }
    }
}
