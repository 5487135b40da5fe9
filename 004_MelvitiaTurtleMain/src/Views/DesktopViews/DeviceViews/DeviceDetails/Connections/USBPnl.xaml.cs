/*
 * Finishes the device detail view model when a row in the USB device list is double-clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Threading;

using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
  /// <summary>
  /// Interaction logic for USBPnl.xaml
  /// </summary>
  public partial class USBPnl : UserControl
  {
    public USBPnl()
    {
      InitializeComponent();
    }

    protected void HandleDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // If the sender is not a ListView or its DataContext is not a DeviceDetailViewModel, the
      // exception is swallowed and nothing happens; after Finish, the calling thread sleeps for
      // 100 ms.
      try
      {
        ((sender as ListView).DataContext as DeviceDetailViewModel).Finish();
        Thread.Sleep(100);
      }
      catch { }
    }
  }
}
