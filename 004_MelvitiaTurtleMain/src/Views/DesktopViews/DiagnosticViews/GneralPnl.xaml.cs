using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DiagnosticViews
{
    /// <summary>
    /// Interaction logic for GneralPnl.xaml
    /// </summary>
    public partial class GneralPnl : UserControl
    {
        /// <summary>
        /// Loads the layout defined in the XAML; no code-behind logic.
        /// </summary>
        public GneralPnl()
        {
            InitializeComponent();
        }
    }
}
