/*
 * Adds click handling to a device list: a single click on an item's content flips the NewDisplay
 * flag of its IDisplayDevice DataContext, and a double click toggles the ToggleButton beside it
 * instead.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails
{
    /// <summary>
    /// Interaction logic for SelectDevicesPnl.xaml
    /// </summary>
    public partial class SelectDevicesPnl : UserControl
    {
        public SelectDevicesPnl() {
            InitializeComponent();
        }
        /// <summary>
        /// Uses the same Border-in-Grid layout as the channel panel, with the ToggleButton as the
        /// Grid's first child; any cast failure is ignored.
        /// </summary>
        private void CntPres_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // On a third click only the ToggleButton flips again, so a triple click leaves
            // NewDisplay as it was before the first click.
            if(e.ClickCount > 1) {
                try {
                    // The first click of a double click already flipped NewDisplay; restore it.
                    if(e.ClickCount == 2 && (sender as ContentPresenter).DataContext is IDisplayDevice) {
                        ((sender as ContentPresenter).DataContext as IDisplayDevice).NewDisplay = !((sender as ContentPresenter).DataContext as IDisplayDevice).NewDisplay;
                    }
                    (((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton).IsChecked) = !((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton).IsChecked;
                }
                catch {
                }
            }
            else {
                // A single click flips NewDisplay, for example false to true; content whose
                // DataContext is not an IDisplayDevice is ignored.
                try {
                    if((sender as ContentPresenter).DataContext is IDisplayDevice) {
                        ((sender as ContentPresenter).DataContext as IDisplayDevice).NewDisplay = !((sender as ContentPresenter).DataContext as IDisplayDevice).NewDisplay;
                    }
                }
                catch {
                }
            }
        }
    }
}
