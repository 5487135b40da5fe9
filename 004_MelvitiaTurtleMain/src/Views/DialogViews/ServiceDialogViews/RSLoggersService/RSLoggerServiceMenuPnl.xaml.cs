/*
 * UserControl code-behind that adds nothing beyond InitializeComponent, which builds the panel
 * from its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.RSLoggersService
{
    /// <summary>
    /// Interaction logic for RSLoggerServiceMenuPnl.xaml
    /// </summary>
    public partial class RSLoggerServiceMenuPnl : UserControl
    {
        public RSLoggerServiceMenuPnl()
        {
            InitializeComponent();
        }
    }
}
