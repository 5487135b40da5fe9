/*
 * Code-behind for the shared panel placed at the end of device home panels; it only loads its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
  /// <summary>
  /// Interaction logic for SharingControlOnEndOfDeviceHomePnl.xaml
  /// </summary>
  public partial class SharingControlOnEndOfDeviceHomePnl : UserControl
  {
    public SharingControlOnEndOfDeviceHomePnl()
    {
      InitializeComponent();
    }
  }
}
