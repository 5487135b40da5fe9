/*
 * WPF UserControl whose entire content comes from XAML; the constructor just calls
 * InitializeComponent to load it.
 */
using System.Windows.Controls;


namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
    /// <summary>
    /// Interaction logic for RestoreConfigurationFromFileView.xaml
    /// </summary>
    public partial class RestoreConfigurationFromFileView : UserControl
    {
        public RestoreConfigurationFromFileView()
        {
            InitializeComponent();
        }
    }
}
