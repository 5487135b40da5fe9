/*
 * Code-behind for the MultiLoggers home panel; its constructor only loads the controls declared in
 * XAML.
 */
using Melvitia.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.MultiLoggers
{
  /// <summary>
  /// Interaction logic for HomePnl.xaml
  /// </summary>
  public partial class HomePnl : UserControl
  {
    public HomePnl()
    {
      InitializeComponent();
    }
  }
}
