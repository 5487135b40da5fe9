/*
 * Pairs a device view model with a mutable selection flag. The add-device dialog fills a list of
 * these and reads IsSelected after the user confirms. The one-argument constructor starts
 * unselected.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels
{
    public class AutodownloadDeviceSelectionWrapper
    {
        public DeviceViewModel DevVM { get; set; }

        public bool IsSelected { get; set; }

        public AutodownloadDeviceSelectionWrapper(DeviceViewModel aDevVM)
        {
            DevVM = aDevVM;
            IsSelected = false;
        }

        public AutodownloadDeviceSelectionWrapper(DeviceViewModel aDevVM, bool aIsSelected)
        {
            DevVM = aDevVM;
            IsSelected = aIsSelected;
        }
    }
}
