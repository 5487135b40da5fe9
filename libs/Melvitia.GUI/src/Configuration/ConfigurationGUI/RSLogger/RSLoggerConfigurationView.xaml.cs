using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI
{
    /// <summary>
    /// The view of an RS logger's configuration.
    /// </summary>
    public partial class RSLoggerConfigurationView : UserControl
    {
        public RSLoggerConfigurationView()
        {
            InitializeComponent();
        }
    }
}
