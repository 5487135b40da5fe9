/*
 * Code-behind for a WPF user control with no code of its own beyond loading its XAML layout.
 */
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for AutodownloaderDestFolderView.xaml
    /// </summary>
    public partial class AutodownloaderDestFolderView : UserControl
    {
        public AutodownloaderDestFolderView()
        {
            this.InitializeComponent();
        }
    }
}
