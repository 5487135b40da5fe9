using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.CommToService.Operations.ULogger
{
    /// <summary>
    /// Opens a ULogger's edit session (the configuration edited from the PC): the multilogger's
    /// operation, whose Refresh keeps the session and whose Stop cancels it, with the ULogger's request.
    /// </summary>
    internal class StartEditingConfOperation : MultiLoggers.StartEditingConfOperation
    {
        public StartEditingConfOperation(DeviceViewModel deviceVM, ULoggerKeepEditConfFromPcModeRequestData requestData) : base(deviceVM, null)
        {
            this.requestData = requestData;
        }
    }
}
