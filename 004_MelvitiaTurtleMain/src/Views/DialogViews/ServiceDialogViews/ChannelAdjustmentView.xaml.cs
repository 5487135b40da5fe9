/*
 * WPF UserControl whose only code is the constructor call that parses and builds its XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
    /// <summary>
    /// Interaction logic for ChannelAdjustmentView.xaml
    /// </summary>
    public partial class ChannelAdjustmentView : UserControl
    {
        public ChannelAdjustmentView()
        { 
            InitializeComponent();
        }
    }
}
