/*
 * Loads the XAML-defined layout through InitializeComponent on construction and holds no logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.ULogger
{
    /// <summary>
    /// Interaction logic for HomePnl.xaml
    /// </summary>
    public partial class HomePnl : UserControl
    {
        public HomePnl() {
            InitializeComponent();
        }
    }
}
