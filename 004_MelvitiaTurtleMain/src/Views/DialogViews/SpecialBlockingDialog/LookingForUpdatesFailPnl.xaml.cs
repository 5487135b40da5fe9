using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog
{
    /// <summary>
    /// Interaction logic for LookingForUpdatesFailPnl.xaml
    /// </summary>
    public partial class LookingForUpdatesFailPnl : UserControl
    {
        /// <summary>
        /// Failure panel whose content is defined entirely in markup.
        /// </summary>
        public LookingForUpdatesFailPnl()
        {
            InitializeComponent();
        }
    }
}
