/*
 * Code-behind for a UserControl whose layout, content and any bindings live entirely in its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for ServiceActionTypePnl.xaml
    /// </summary>
    public partial class ServiceActionTypePnl : UserControl
    {
        public ServiceActionTypePnl()
        {
            InitializeComponent();
        }
    }
}
