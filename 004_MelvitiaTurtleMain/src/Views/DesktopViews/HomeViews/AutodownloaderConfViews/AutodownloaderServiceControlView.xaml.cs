/*
 * Code-behind for a WPF user control; the class only loads its XAML, so any behavior must come
 * from markup or bindings.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderServiceControlView.xaml
    /// </summary>
    public partial class AutodownloaderServiceControlView : UserControl
    {
        public AutodownloaderServiceControlView()
        {
            this.InitializeComponent();
        }
    }
}
