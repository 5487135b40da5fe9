using System.Windows.Controls;

namespace Melvitia.GUICompoment.GUICompomentBasic.Wizard
{
    /// <summary>
    /// Shows a WizardViewModel (its DataContext): the current page above the wizard's buttons.
    /// </summary>
    public partial class WizardView : UserControl
    {
        public WizardView()
        {
            InitializeComponent();
        }
    }
}
