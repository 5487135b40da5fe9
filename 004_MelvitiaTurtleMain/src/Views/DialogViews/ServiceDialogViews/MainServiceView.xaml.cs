/*
 * WPF UserControl code-behind; the constructor only loads the elements declared in its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
    /// <summary>
    /// Interaction logic for MainServiceView.xaml
    /// </summary>
    public partial class MainServiceView : UserControl
    {
        public MainServiceView() {
            InitializeComponent();
        }
    }
}
