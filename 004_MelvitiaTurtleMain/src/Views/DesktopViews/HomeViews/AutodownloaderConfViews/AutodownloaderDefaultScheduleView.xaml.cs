/*
 * Code-behind for a WPF user control; the constructor loads the XAML markup and the class adds
 * nothing else.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderDefaultScheduleView.xaml
    /// </summary>
    public partial class AutodownloaderDefaultScheduleView : UserControl
    {
        public AutodownloaderDefaultScheduleView()
        {
            this.InitializeComponent();
        }
    }
}
