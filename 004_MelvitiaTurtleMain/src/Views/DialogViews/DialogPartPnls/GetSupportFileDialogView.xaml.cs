/*
 * WPF UserControl with no code logic: the constructor only loads the elements and bindings
 * declared in its XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls
{
    /// <summary>
    /// Interaction logic for GetSupportFileDialogView.xaml
    /// </summary>
    public partial class GetSupportFileDialogView : UserControl
    {
        public GetSupportFileDialogView()
        {
            InitializeComponent();
        }
    }
}
