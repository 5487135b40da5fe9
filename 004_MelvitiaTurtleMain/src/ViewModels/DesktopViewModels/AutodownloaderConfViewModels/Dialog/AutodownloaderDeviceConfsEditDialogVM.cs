using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews.Dialog;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels.Dialog
{
    /// <summary>
    /// Edits a device of the autodownloader's tab over the tab. It edits a copy: OK puts the copy
    /// in the device's place, Cancel leaves the device as it was.
    /// </summary>
    public class AutodownloaderDeviceConfsEditDialogVM : DesktopDialogViewModel
    {
        /// <summary>The copy being edited.</summary>
        public DeviceConfVM DeviceConfVM { get; private set; }

        public AutodownloaderDeviceConfsEditDialogVM(DeviceConfVM original)
            : base(DialogModeEnum.OkCancel, StrLocal.FixEditAutodownload, null)
        {
            AutodownloaderDeviceConfsVM parentVM = original.ParentVM;
            DeviceConfVM = new DeviceConfVM(original.DeviceConf.Clone(), parentVM);
            MessageContent = new AutodownloaderDeviceConfsEditDialogView { DataContext = DeviceConfVM };
            OkButtonActionParam = o =>
            {
                parentVM.Conf.DeviceConfs[parentVM.Conf.DeviceConfs.IndexOf(original.DeviceConf)] = DeviceConfVM.DeviceConf;
                parentVM.DeviceConfVMs[parentVM.DeviceConfVMs.IndexOf(original)] = DeviceConfVM;
            };
        }
    }
}
