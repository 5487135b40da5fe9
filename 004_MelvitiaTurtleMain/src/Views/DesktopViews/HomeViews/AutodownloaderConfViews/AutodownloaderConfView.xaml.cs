/*
 * Code-behind for a WPF user control with no event handlers; its content, and any binding to a
 * data context, come from the XAML.
 */
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderConfView.xaml
    /// </summary>
    public partial class AutodownloaderConfView : UserControl
    {
        public AutodownloaderConfView()
        {
            this.InitializeComponent();
        }
    }
}
