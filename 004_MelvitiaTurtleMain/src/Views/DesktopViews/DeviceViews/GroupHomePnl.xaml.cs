using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews
{
    /// <summary>
    /// Interaction logic for GroupHomePnl.xaml
    /// </summary>
    public partial class GroupHomePnl : UserControl
    {
        /// <summary>
        /// Loads the layout defined in the XAML; this panel has no code-behind logic.
        /// </summary>
        public GroupHomePnl()
        {
            InitializeComponent();
        }
    }
}
