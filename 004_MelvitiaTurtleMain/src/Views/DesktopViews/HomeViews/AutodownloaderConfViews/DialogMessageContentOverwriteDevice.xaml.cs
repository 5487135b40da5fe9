/*
 * Code-behind for a WPF user control that defines nothing beyond its constructor, so the controls
 * it presents and the data they bind to are set up in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels.Dialogs;

namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews.AutodownloaderConfViews
{
    /// <summary>
    /// Interaction logic for DialogMessageContentOverwriteDevice.xaml
    /// </summary>
    public partial class DialogMessageContentOverwriteDevice : UserControl
    {
        public DialogMessageContentOverwriteDevice()
        {
            this.InitializeComponent();
        }
    }
}
