/*
 * WPF user control whose content and behaviour are defined entirely in its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for RestoreConfigurationFromFileView.xaml
    /// </summary>
    public partial class RestoreConfigurationFromFileView : UserControl
    {
        public RestoreConfigurationFromFileView()
        {
            // Builds the XAML-defined content; the constructor adds nothing beyond this.
            InitializeComponent();
        }
    }
}
