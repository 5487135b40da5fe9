/*
 * User control that displays caller-supplied text, set once when it is constructed.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for WaitingPnl.xaml
    /// </summary>
    public partial class WaitingPnl : UserControl
    {
        public WaitingPnl(string text)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates waitingTextBlock from the XAML.
            waitingTextBlock.Text = text;
        }
    }
}
