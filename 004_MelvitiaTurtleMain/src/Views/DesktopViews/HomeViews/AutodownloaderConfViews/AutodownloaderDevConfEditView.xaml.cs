/*
 * Code-behind for a WPF user control that keeps no state and handles no events; what it shows
 * comes from its XAML and the data context it receives.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderDevConfEditView.xaml
    /// </summary>
    public partial class AutodownloaderDevConfEditView : UserControl
    {
        public AutodownloaderDevConfEditView()
        {
            this.InitializeComponent();
        }
    }
}
