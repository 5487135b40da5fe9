/*
 * Code-behind for a WPF user control with no logic; the constructor loads the XAML, so layout
 * changes belong in the markup rather than here.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews.Dialog
{
    /// <summary>
    /// Interaction logic for AutodownloaderDeviceConfsEditDialogView.xaml
    /// </summary>
    public partial class AutodownloaderDeviceConfsEditDialogView : UserControl
    {
        public AutodownloaderDeviceConfsEditDialogView()
        {
            this.InitializeComponent();
        }
    }
}
