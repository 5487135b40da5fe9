/*
 * Code-behind for the firmware-version upgrade view. It only loads its XAML and sets no data
 * context, so it inherits one from its parent.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog
{
    /// <summary>
    /// Interaction logic for FWVersionToUpgradeView.xaml
    /// </summary>
    public partial class FWVersionToUpgradeView : UserControl
    {
        public FWVersionToUpgradeView()
        {
            InitializeComponent();
        }
    }
}
