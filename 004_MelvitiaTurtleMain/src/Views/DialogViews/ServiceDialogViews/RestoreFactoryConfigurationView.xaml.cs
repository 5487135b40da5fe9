/*
 * WPF UserControl; its constructor only loads the layout from its XAML.
 */
using System.Windows.Controls;


namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
    public partial class RestoreFactoryConfigurationView : UserControl
    {
        public RestoreFactoryConfigurationView()
        {
            InitializeComponent();
        }
    }
}
