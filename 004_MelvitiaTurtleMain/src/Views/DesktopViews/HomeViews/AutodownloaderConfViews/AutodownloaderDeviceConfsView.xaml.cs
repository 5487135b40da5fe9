/*
 * Code-behind for a WPF user control without handlers or fields; the constructor's
 * InitializeComponent call builds the elements declared in the paired XAML file.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderDeviceConfsView.xaml
    /// </summary>
    public partial class AutodownloaderDeviceConfsView : UserControl
    {
        public AutodownloaderDeviceConfsView()
        {
            this.InitializeComponent();
        }
    }
}
