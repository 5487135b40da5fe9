using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails
{
  /// <summary>
  /// Interaction logic for GroupsPnl.xaml
  /// </summary>
  public partial class GroupsPnl : UserControl
  {
    /// <summary>
    /// No code-behind logic; the group list and bindings come from the XAML loaded here.
    /// </summary>
    public GroupsPnl()
    {
      InitializeComponent();
    }
  }
}
