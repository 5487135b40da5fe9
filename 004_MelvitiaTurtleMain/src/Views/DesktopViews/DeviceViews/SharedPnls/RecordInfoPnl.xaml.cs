using System.Windows.Controls;


namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.SharedPnls
{
  /// <summary>
  /// Interaction logic for RecordInfoPnl.xaml
  /// </summary>
  public partial class RecordInfoPnl : UserControl
  {
    /// <summary>
    /// The panel has no code-behind logic; its content and bindings come from the XAML loaded here.
    /// </summary>
    public RecordInfoPnl()
    {
      InitializeComponent();
    }
  }
}
