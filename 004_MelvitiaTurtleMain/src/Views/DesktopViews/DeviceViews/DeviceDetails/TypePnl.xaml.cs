/*
 * Shows the selectable device types, adding Sigfox only when it is listed as supported, and
 * converts DevType values to display names for binding.
 */
using Melvitia.Types;
using Melvitia.VisionCommon;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails
{
  /// <summary>
  /// Interaction logic for TypePnl.xaml
  /// </summary>
  public partial class TypePnl : UserControl
  {
    public TypePnl()
    {
      InitializeComponent();

      // Add Sigfox to the list (App adds it to the supported types when started so).
      if (TurtleConsts.Instance.SupportedDeviceTypes.Contains(DevType.Sigfox))
      {
        // The item is taken from the ListBox's own resources, so the XAML must define the key
        // SigfoxListBoxItem.
        this.DeviceTypeListBox.Items.Add(this.DeviceTypeListBox.Resources["SigfoxListBoxItem"]);
      }
    }
  }

  public class DeviceTypeToStrongConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null or non-DevType value yields the localized unknown-device text instead of throwing.
      if (value != null && value is DevType)
      {
        return TurtleConsts.Instance.DeviceTypesNames.DevTypeToName(((DevType)value));
      }
      return Main.Resources.StrLocal.FixMainDeviceDescriptionUnknown;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Binding.DoNothing leaves the source untouched, so the converter works in one direction
      // only.
      return Binding.DoNothing;
    }
  }
}
