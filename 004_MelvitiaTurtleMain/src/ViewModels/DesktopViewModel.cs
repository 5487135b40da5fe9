using Melvitia.Turtle.Main.CrossClass_Helpers;
using Melvitia.Turtle.Main.Models.DesktopModels;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.Status;
using Melvitia.Turtle.Main.TypeSelectors_Converters.DateTimeSelectors;
using Melvitia.Turtle.Main.TypeSelectors_Converters.EnumSelectors;
using Melvitia.Turtle.Main.Views.ScreenSaver;
using Melvitia.VisionCommon;
using MVVMCommon;

using System.Timers;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Controls;
using Melvitia.Turtle.Main.Views.DesktopViews;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using System.Windows.Controls.Primitives;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails;
using Melvitia.Turtle.Main.Models.DeviceDetailModels;

namespace Melvitia.Turtle.Main.ViewModels
{
  /// <summary>
  /// Holds the desktop's current selection for binding.
  /// </summary>
  class DesktopViewModel : ViewModelBase
  {
    #region View Model Data

    #region Controls DATA

    private DesktopViewModels.ItemViewModel selectedItemViewModel;
    public DesktopViewModels.ItemViewModel SelectedItemViewModel
    {
      // Raises a change notification on every assignment, even when the same item is set again.
      set
      {
        selectedItemViewModel = value;
        OnPropertyChanged("SelectedItemViewModel");
      }
      get { return selectedItemViewModel; }
    }



    #endregion End Controls DATA

    #endregion End View Model Data
  }
}
