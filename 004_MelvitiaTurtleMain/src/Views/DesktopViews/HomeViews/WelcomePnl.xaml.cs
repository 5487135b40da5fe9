/*
 * Code-behind for the welcome panel that builds its XAML layout and opens the program's web
 * address when an image on the panel is clicked.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Melvitia.VisionCommon;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for WelcomePnl.xaml
    /// </summary>
    public partial class WelcomePnl
    {
        public WelcomePnl()
        {
            InitializeComponent();
        }
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Prefixes the scheme onto the address from TurtleConsts, matching the home panel, and
            // discards the started Process.
            var psInfo = new ProcessStartInfo { FileName = "http://" + TurtleConsts.Instance.WebAddress };
            _ = Process.Start(psInfo);
        }
    }
}
