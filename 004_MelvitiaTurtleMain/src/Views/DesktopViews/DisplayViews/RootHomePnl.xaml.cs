using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews
{
    /// <summary>
    /// Interaction logic for RootHomePnl.xaml
    /// </summary>
    public partial class RootHomePnl : UserControl
    {
        /// <summary>
        /// Loads the layout defined in the XAML; this panel has no code-behind logic.
        /// </summary>
        public RootHomePnl()
        {
            InitializeComponent();
        }
    }
}
