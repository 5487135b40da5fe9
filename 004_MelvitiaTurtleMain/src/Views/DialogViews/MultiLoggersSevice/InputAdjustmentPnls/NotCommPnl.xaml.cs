using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice.InputAdjustmentPnls
{
    /// <summary>
    /// Interaction logic for NotCommPnl.xaml
    /// </summary>
    public partial class NotCommPnl : UserControl
    {
        /// <summary>
        /// Error message
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        public NotCommPnl(string errorMessage)
        {
            InitializeComponent();
            // ErrorTbk exists only after InitializeComponent has run, so the message can be set
            // only after that call.
            ErrorTbk.Text = errorMessage;
        }
    }
}
