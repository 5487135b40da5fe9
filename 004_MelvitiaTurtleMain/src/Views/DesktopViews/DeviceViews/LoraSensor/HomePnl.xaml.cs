/*
 * Code-behind for the LoraSensor home panel; the constructor only builds the controls declared in
 * its XAML.
 */
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails;
using Melvitia.VisionCommon;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.LoraSensor
{
  /// <summary>
  /// Interaction logic for HomePnl.xaml
  /// </summary>
  public partial class HomePnl : UserControl
  {
    public HomePnl()
    {
      // Named elements from the XAML exist only after this call, so any code added later must
      // follow it.
      InitializeComponent();
    }
  }
}
