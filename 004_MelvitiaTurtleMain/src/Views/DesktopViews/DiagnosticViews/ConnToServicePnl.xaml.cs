/*
 * Builds its visual content from XAML through InitializeComponent; the code-behind carries no
 * state, handlers or further behaviour.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DiagnosticViews
{
    /// <summary>
    /// Interaction logic for ConnToServicePnl.xaml
    /// </summary>
    public partial class ConnToServicePnl : UserControl
    {
        public ConnToServicePnl()
        {
            InitializeComponent();
        }
    }
}
