/*
 * Loads its XAML layout, then gives every new instance its own DiagnosticViewModel as the
 * DataContext.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DiagnosticViewModels;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DiagnosticViews
{
    /// <summary>
    /// Interaction logic for DiagnosticView.xaml
    /// </summary>
    public partial class DiagnosticView : UserControl
    {
        public DiagnosticView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against this new
            // view model.
            DataContext = new DiagnosticViewModel();
        }
    }
}
