/*
 * Code-behind for the program home panel that builds its XAML layout and opens the program's web
 * address when an image on the panel is clicked.
 */
using Melvitia.VisionCommon;
using Melvitia.Types;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for ProgramHomePnl.xaml
    /// </summary>
    public partial class ProgramHomePnl
    {
        public ProgramHomePnl()
        {
            InitializeComponent();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Prefixes the scheme onto the stored address from TurtleConsts to form a URL; the
            // started Process is discarded.
            var psInfo = new ProcessStartInfo { FileName = "http://" + TurtleConsts.Instance.WebAddress };
            _ = Process.Start(psInfo);
        }
   }
}
