/*
 * Code-behind for a WPF user control; nothing runs here beyond loading the markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews
{
    /// <summary>
    /// Interaction logic for RootHomePnl.xaml
    /// </summary>
    public partial class RootHomePnl : UserControl
    {
        public RootHomePnl()
        {
            this.InitializeComponent();
        }
    }
}
