using System.Windows.Controls;

namespace Melvitia.Display.Views
{
    /// <summary>
    /// The view of SettingsViewModel.
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
        }
    }
}
