/*
 * Loads its XAML-defined layout through InitializeComponent in the constructor; no logic, state or
 * event handlers live here.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DiagnosticViews
{
    /// <summary>
    /// Interaction logic for ConnToDevicesPnl.xaml
    /// </summary>
    public partial class ConnToDevicesPnl : UserControl
    {
        public ConnToDevicesPnl()
        {
            InitializeComponent();
        }
    }
}
