/*
 * UserControl with no code-behind logic; all of its elements and bindings are declared in XAML and
 * loaded here.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.SgxSensorService
{
    /// <summary>
    /// Interaction logic for SgxSensorServiceMenuPnl.xaml
    /// </summary>
    public partial class SgxSensorServiceMenuPnl : UserControl
    {
        public SgxSensorServiceMenuPnl()
        {
            InitializeComponent();
        }
    }
}
