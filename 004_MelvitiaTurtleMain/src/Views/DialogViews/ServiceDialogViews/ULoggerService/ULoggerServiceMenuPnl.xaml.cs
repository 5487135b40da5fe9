/*
 * UserControl whose constructor builds its XAML-defined content and does nothing else in code.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews.ULoggerService
{
    /// <summary>
    /// Interaction logic for ULoggerServiceMenuPnl.xaml
    /// </summary>
    public partial class ULoggerServiceMenuPnl : UserControl
    {
        public ULoggerServiceMenuPnl()
        {
            InitializeComponent();
        }
    }
}
