/*
 * WPF UserControl with no code logic; the constructor loads the layout, content and bindings
 * declared in its XAML.
 */
using System.Windows.Controls;
using System.Windows.Threading;

namespace Melvitia.Turtle.Main.Views.DialogViews.SpecialBlockingDialog
{
    /// <summary>
    /// Interaction logic for LookingForUpdatesPnl.xaml
    /// </summary>
    public partial class LookingForUpdatesPnl : UserControl
    {
        public LookingForUpdatesPnl() { 
            InitializeComponent();
        }
    }
}
