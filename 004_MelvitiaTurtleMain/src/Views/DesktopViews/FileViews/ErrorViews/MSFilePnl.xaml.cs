/*
 * Code-behind of a WPF user control; its content comes from the XAML loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews.ErrorViews
{
    public partial class MSFilePnl : UserControl
    {
        public MSFilePnl()
        {
            InitializeComponent();
        }
    }
}
