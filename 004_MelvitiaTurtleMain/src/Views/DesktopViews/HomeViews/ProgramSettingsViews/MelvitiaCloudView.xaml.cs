/*
 * Code-behind for the cloud settings view that builds its XAML layout and, when an image is
 * clicked, opens the frontend address held by MelvitiaCloudManager.
 */
using System.Diagnostics;
using System.Windows.Input;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Melvitia.Turtle.Main.Managers;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.ProgramSettingsViews
{
    /// <summary>
    /// Interaction logic for MelvitiaCloudView.xaml
    /// </summary>
    public partial class MelvitiaCloudView
    {
        public MelvitiaCloudView()
        {
            InitializeComponent();
        }
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The address is used as it stands, with no scheme added, unlike the home and welcome
            // panels; the started Process is discarded.
            var psInfo = new ProcessStartInfo { FileName = MelvitiaCloudManager.FrontendAddress };
            _ = Process.Start(psInfo);
        }
    }
}
