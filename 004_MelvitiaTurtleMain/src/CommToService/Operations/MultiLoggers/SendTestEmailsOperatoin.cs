using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using OpType = Melvitia.CommService.Common.OpType;

namespace Melvitia.Turtle.Main.CommToService.Operations.MultiLoggers
{
    /// <summary>
    /// Operation that has the device send test e-mails to the recipients of its configuration.
    /// </summary>
    internal class SendTestEmailsOperatoin : Operation
    {
        public SendTestEmailsOperatoin(DeviceViewModel deviceVM) : base(deviceVM, OpType.SendTestEmails, 30)
        {
            requestData = null;
        }
    }
}
