/*
 * Loads the control's XAML-defined layout through InitializeComponent in its constructor and adds
 * no behaviour of its own.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews
{
    /// <summary>
    /// Interaction logic for CustomDisplayHomePnl.xaml
    /// </summary>
    public partial class CustomDisplayHomePnl : UserControl
    {
        public CustomDisplayHomePnl()
        {
            InitializeComponent();
        }
    }
}
