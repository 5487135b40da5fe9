/*
 * Code-behind for a WPF user control that holds no logic; its layout and bindings live in the
 * XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews
{
    /// <summary>
    /// Interaction logic for ConfigurationFilePnl.xaml
    /// </summary>
    public partial class ConfigurationFilePnl : UserControl
    {
        public ConfigurationFilePnl()
        {
            this.InitializeComponent();
        }
    }
}
