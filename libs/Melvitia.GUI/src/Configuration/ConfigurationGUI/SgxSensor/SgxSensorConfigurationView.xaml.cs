using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// The view of an SGX sensor's configuration.
    /// </summary>
    public partial class SgxSensorConfigurationView : UserControl
    {
        public SgxSensorConfigurationView()
        {
            InitializeComponent();
        }
    }
}
