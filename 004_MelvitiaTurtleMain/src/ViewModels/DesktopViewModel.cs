/*
 * Keeps the desktop's selected item view model; each assignment stores the value and then calls
 * OnPropertyChanged with the property name so bindings re-read it.
 */
using Melvitia.Turtle.Main.Resources;
using Melvitia.VisionCommon;

using System.Timers;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Controls;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using System.Windows.Controls.Primitives;

namespace Melvitia.Turtle.Main.ViewModels
{
  class DesktopViewModel : ViewModelBase
  {
    #region View Model Data

    #region Controls DATA

    private DesktopViewModels.ItemViewModel selectedItemViewModel;
    public DesktopViewModels.ItemViewModel SelectedItemViewModel
    {
      set
      {
        // The field is written before the notification, so handlers reading the property see the
        // new value.
        selectedItemViewModel = value;
        OnPropertyChanged("SelectedItemViewModel");
      }
      get { return selectedItemViewModel; }
    }



    #endregion End Controls DATA

    #endregion End View Model Data
  }
}
