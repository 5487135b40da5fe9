/*
 * Code-behind for a WPF user control that adds no logic; its content and any bindings are declared
 * in its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderAdvancedConfView.xaml
    /// </summary>
    public partial class AutodownloaderAdvancedConfView : UserControl
    {
        public AutodownloaderAdvancedConfView()
        {
            this.InitializeComponent();
        }
    }
}
