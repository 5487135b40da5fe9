using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DialogViews.MultiLoggersSevice
{
    /// <summary>
    /// Interaction logic for ProbeAdjustmentPnl.xaml
    /// </summary>
    public partial class ProbeAdjustmentPnl : UserControl
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public ProbeAdjustmentPnl()
        {
            // InitializeComponent loads the XAML markup and must run before any named element of
            // the panel is used.
            InitializeComponent();
        }
    }
}
