/*
 * Code-behind for the shared SwApi and customer-id alert panel; its constructor only builds the
 * controls declared in XAML.
 */
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
  /// <summary>
  /// Interaction logic for SwApiAndCustIdAlertPnl.xaml
  /// </summary>
  public partial class SwApiAndCustIdAlertPnl : UserControl
  {
    public SwApiAndCustIdAlertPnl()
    {
      InitializeComponent();
    }
  }
}
