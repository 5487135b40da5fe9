using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main
{
    public partial class FileLog
    {
        #region Methods
        public static string DeviceViewModelToLogString(DeviceViewModel deviceVM)
        {
            if (deviceVM == null)
                return Resources.StrLocal.FixMainLoggingDeviceViewModelNull2;

            return string.Format(Resources.StrLocal.FmtMainLoggingDeviceType, deviceVM.Type, deviceVM.Desc);
        }
        #endregion
    }
}
