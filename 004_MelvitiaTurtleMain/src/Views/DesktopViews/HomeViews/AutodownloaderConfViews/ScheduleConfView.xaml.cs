/*
 * Code-behind for a WPF user control that holds no state and only loads its XAML markup when
 * constructed.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for ScheduleConfView.xaml
    /// </summary>
    public partial class ScheduleConfView : UserControl
    {
        public ScheduleConfView()
        {
            this.InitializeComponent();
        }
    }
}
