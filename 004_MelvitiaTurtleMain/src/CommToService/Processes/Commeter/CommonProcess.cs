/*
 * Base for Commeter processes: it passes a CommeterVM to Process and gives subclasses the same
 * view model back, typed as CommeterVM, through RSLoggerVM.
 */
namespace Melvitia.Turtle.Main.CommToService.Processes.Commeter
{
    public abstract class CommonProcess : Process
    {
        protected Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter.CommeterVM RSLoggerVM
        {
            get
            {
                // The as cast yields null when deviceVM holds a view model of another type.
                return this.deviceVM as Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter.CommeterVM;
            }
        }

        public CommonProcess(Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter.CommeterVM CommeterVM)
            : base(CommeterVM)
        {
        }

        abstract protected override void Work();
    }
}
