/*
 * Base for LoRa sensor processes: the constructor hands a LoraSensorViewModel to Process, and
 * LoraSensorVM gives subclasses that same view model back in its typed form.
 */
namespace Melvitia.Turtle.Main.CommToService.Processes.LoraSensor
{
    public abstract class CommonProcess : Process
    {
        protected Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor.LoraSensorViewModel LoraSensorVM
        {
            get
            {
                // Null when deviceVM is not a LoraSensorViewModel.
                return this.deviceVM as Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor.LoraSensorViewModel;
            }
        }

        public CommonProcess(Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor.LoraSensorViewModel LoraSensorViewModel)
            : base(LoraSensorViewModel)
        {
        }

        abstract protected override void Work();
    }
}
