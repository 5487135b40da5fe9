/*
 * Code-behind for the notification centre view; it only builds its XAML-defined content through
 * InitializeComponent and adds no logic of its own.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.NotifyCentrumViewModels;
using System.Windows;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    /// <summary>
    /// Interaction logic for NotifyCentrumView.xaml
    /// </summary>
    public partial class NotifyCentrumView
    {
        public NotifyCentrumView()
        {
            InitializeComponent();
        }
    }
}
