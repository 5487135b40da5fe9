/*
 * Code-behind for a WPF user control; all its appearance and behavior come from the paired XAML
 * file.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews
{
    /// <summary>
    /// Interaction logic for HomePnl.xaml
    /// </summary>
    public partial class HomePnl : UserControl
    {
        public HomePnl()
        {
            this.InitializeComponent();
        }
    }
}
