/*
 * Panel that shows caller-supplied text in its waitingTextBlock, which is set only after
 * InitializeComponent has created that element.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.ServiceDialogViews
{
    /// <summary>
    /// Interaction logic for WaitingPnl.xaml
    /// </summary>
    public partial class WaitingPnl : UserControl
    {
       
        public WaitingPnl(string text)
        {
            InitializeComponent();
            waitingTextBlock.Text = text;
        }
    }
}
