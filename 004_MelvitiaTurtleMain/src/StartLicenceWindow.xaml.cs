/*
 * Code-behind for the start licence window. It only loads the XAML, and StartWindow assigns a
 * StartLicenceWindowVM as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using Melvitia.VisionCommon;
using Melvitia.Turtle.Main.Resources;

namespace Melvitia.Turtle.Main
{
    /// <summary>
    /// Interaction logic for StartLicenceWindow.xaml
    /// </summary>
    public partial class StartLicenceWindow : Window
    {
        public StartLicenceWindow()
        {
            InitializeComponent();
        }
    }
}
