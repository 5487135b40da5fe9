using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails
{
  /// <summary>
  /// Interaction logic for ConnectionPnl.xaml
  /// </summary>
  public partial class ConnectionPnl : UserControl
  {
    /// <summary>
    /// No code-behind logic; the connection choices and bindings come from the XAML loaded here.
    /// </summary>
    public ConnectionPnl()
    {
      InitializeComponent();
    }
  }
}
