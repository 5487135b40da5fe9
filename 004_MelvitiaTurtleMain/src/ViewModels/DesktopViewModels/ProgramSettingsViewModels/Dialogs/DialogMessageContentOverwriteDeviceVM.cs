using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels.Dialogs
{
    /// <summary>
    /// What DialogMessageContentOverwriteDevice shows: the device of the autodownloader's
    /// configuration and the device on the same connection that would take its place.
    /// </summary>
    public class DialogMessageContentOverwriteDeviceVM
    {
        public string ConfiguredDevice { get; private set; }

        public string NewDevice { get; private set; }

        public DialogMessageContentOverwriteDeviceVM(DeviceIdent configuredDevice, DeviceIdent newDevice)
        {
            ConfiguredDevice = configuredDevice.ToString();
            NewDevice = newDevice.ToString();
        }
    }
}
