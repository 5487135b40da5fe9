/*
 * Code-behind for a WPF user control with no handlers or state; the constructor only builds the
 * element tree declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.HomeVM;

namespace Melvitia.Turtle.Main.Views.DesktopViews.FileViews
{
    /// <summary>
    /// Interaction logic for MassExportView.xaml
    /// </summary>
    public partial class MassExportView : UserControl
    {
        public MassExportView()
        {
            this.InitializeComponent();
        }
    }
}
