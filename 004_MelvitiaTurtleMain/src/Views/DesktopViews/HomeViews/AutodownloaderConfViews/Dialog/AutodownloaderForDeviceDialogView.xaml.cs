/*
 * Code-behind for a WPF user control holding no fields or handlers; InitializeComponent builds its
 * XAML-declared elements, which are available only after that call.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews.Dialog
{
    /// <summary>
    /// Interaction logic for AutodownloaderForDeviceDialogView.xaml
    /// </summary>
    public partial class AutodownloaderForDeviceDialogView : UserControl
    {
        public AutodownloaderForDeviceDialogView()
        {
            this.InitializeComponent();
        }
    }
}
