using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews
{
    /// <summary>
    /// Interaction logic for RootHomePnl.xaml
    /// </summary>
    public partial class RootHomePnl : UserControl
    {
        /// <summary>
        /// Loads the layout defined in the XAML; no code-behind logic.
        /// </summary>
        public RootHomePnl()
        {
            InitializeComponent();
        }
    }
}
