/*
 * Code-behind for the Commeter home panel; the constructor only builds the controls declared in
 * its XAML.
 */
using Melvitia.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.Commeter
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
