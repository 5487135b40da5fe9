/*
 * Code-behind for a WPF user control whose only job is loading its XAML-defined content on
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews
{
    /// <summary>
    /// Interaction logic for GroupHomePnl.xaml
    /// </summary>
    public partial class GroupHomePnl : UserControl
    {
        public GroupHomePnl()
        {
            this.InitializeComponent();
        }
    }
}
