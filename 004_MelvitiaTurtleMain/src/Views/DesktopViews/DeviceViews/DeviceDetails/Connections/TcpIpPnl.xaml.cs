/*
 * Code-behind for a panel of Ethernet devices: grid selection changes copy the selected device
 * rows into the DeviceDetailViewModel, and a double-click on the ListView calls the view model's
 * Finish and then pauses 100 ms.
 */
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
    public partial class TcpIpPnl : UserControl
    {
        public TcpIpPnl()
        {
            InitializeComponent();

        }

        private void EthernetDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from child selectors inside the grid, so only the grid's
            // own selection changes are handled.
            if (e.OriginalSource != sender)
                return;

            var sendingGrid = sender as DataGrid;
            var ctxt = sendingGrid?.DataContext as ViewModels.DesktopViewModels.DeviceViewModels.DeviceDetailViewModel;
            if (ctxt == null)
                return;

            // Replaces the list with all currently selected rows; Cast throws if any row is not a
            // DeviceModel.
            ctxt.ConnTcpIpSelectItemList = sendingGrid.SelectedItems.Cast<Models.DeviceDetailModels.DeviceModel>().ToList();
        }

        protected void HandleDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var lb = sender as ListView;
                var model = lb.DataContext as ViewModels.DesktopViewModels.DeviceViewModels.DeviceDetailViewModel;
                model.Finish();
                Thread.Sleep(100);
            }
            catch
            { }
        }
    }
}
