using System.Windows.Controls;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels.Dialog
{
    /// <summary>
    /// The add-device dialog's content, in the namespace where AutodownloaderDeviceConfsVM names it.
    /// </summary>
    public partial class AutodownloaderAddDeviceDlg : UserControl
    {
        public AutodownloaderAddDeviceDlg()
        {
            InitializeComponent();
        }
    }
}
