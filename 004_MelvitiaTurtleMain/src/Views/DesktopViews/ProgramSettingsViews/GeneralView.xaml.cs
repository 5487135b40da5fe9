/*
 * Code-behind for the general settings view; it only builds its XAML-defined content through
 * InitializeComponent and adds no logic of its own.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.ProgramSettingsViews
{
    /// <summary>
    /// Interaction logic for GeneralView.xaml
    /// </summary>
    public partial class GeneralView
    {
        public GeneralView()
        {
            InitializeComponent();
        }

    }
}
