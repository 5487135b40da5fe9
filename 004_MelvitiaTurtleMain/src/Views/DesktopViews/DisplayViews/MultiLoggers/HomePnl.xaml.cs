using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.MultiLoggers {
    /// <summary>
    /// Interaction logic for HomePnl.xaml
    /// </summary>
    public partial class HomePnl : UserControl {
        /// <summary>
        /// Loads the layout defined in the XAML; no code-behind logic here.
        /// </summary>
        public HomePnl() {
            InitializeComponent();
        }
    }
}
