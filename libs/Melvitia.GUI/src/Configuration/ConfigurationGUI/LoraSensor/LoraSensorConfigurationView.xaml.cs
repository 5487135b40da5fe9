using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// The view of a LoRa sensor's configuration.
    /// </summary>
    public partial class LoraSensorConfigurationView : UserControl
    {
        public LoraSensorConfigurationView()
        {
            InitializeComponent();
        }
    }
}
