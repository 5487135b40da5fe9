using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
  /// <summary>
  /// Interaction logic for ServisModeInfoPnl.xaml
  /// </summary>
  public partial class ServisModeInfoPnl : UserControl
  {
    /// <summary>
    /// The panel's content and bindings come entirely from the XAML loaded by this constructor.
    /// </summary>
    public ServisModeInfoPnl()
    {
      InitializeComponent();
    }
  }
}
