using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for RestoreFactoryConfigurationView.xaml
    /// </summary>
    public partial class RestoreFactoryConfigurationView : UserControl
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public RestoreFactoryConfigurationView()
        {
            // InitializeComponent loads the XAML markup; the view has no logic of its own beyond
            // this call.
            InitializeComponent();
        }
    }
}
