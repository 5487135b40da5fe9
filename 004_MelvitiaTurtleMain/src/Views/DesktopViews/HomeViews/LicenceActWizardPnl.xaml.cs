/*
 * Code-behind for the LicenceActWizardPnl panel; it only builds its XAML-defined content through
 * InitializeComponent and has no logic of its own.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.LicenceViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for LicenceActWizardPnl.xaml
    /// </summary>
    public partial class LicenceActWizardPnl
    {
        public LicenceActWizardPnl()
        {
            InitializeComponent();
        }
    }
}
