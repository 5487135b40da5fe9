using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// The view of a Commeter's configuration.
    /// </summary>
    public partial class CommeterConfigurationView : UserControl
    {
        public CommeterConfigurationView()
        {
            InitializeComponent();
        }
    }
}
