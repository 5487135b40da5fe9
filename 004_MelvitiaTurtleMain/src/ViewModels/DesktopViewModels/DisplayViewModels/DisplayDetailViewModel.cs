/*
 * Runs a one-page wizard where the user ticks devices to open displays for. The constructor copies
 * each display device's IsDisplay into NewDisplay, so devices already showing start ticked. Next
 * and Back are disabled and hidden. Finish is enabled only while the device-selection page is
 * current and at least one connected device without a display is ticked. The base wizard receives
 * a callback that removes the parent's intervals settings tab.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    class DisplayDetailViewModel : WizardViewModel, IDisposable
    {
        ContentControl selectDevicePage;

        #region Button Properties
        public override bool CanNext { get { return false; } }
        public override bool CanBack { get { return false; } }
        /// <summary>
        /// Example: if only an already-displaying device is ticked, the result is false and Finish
        /// stays disabled.
        /// </summary>
        public override bool CanFinish { get { return CurrentPage == selectDevicePage && IsSomeDeviceSelected(); } }
        public override string NextTitle { get { return StrLocal.FixMainDisplayNextTitle; } }
        public override string BackTitle { get { return StrLocal.FixMainDisplayBackTitle; } }
        public override string FinishTitle { get { return StrLocal.FixMainDisplayStartTitle;  } }
        #endregion

        public ObservableCollection<ItemViewModel> DevicesRoot
        {
            get { return ManageDeviceViewModelContainer.Instance.Devices.DislayItemsVM; }
        }

        RootViewModels.DisplaysRootViewModel parent;

        public DisplayDetailViewModel(RootViewModels.DisplaysRootViewModel parent)
            : base(() => 
            {
                parent.RemoveTabItem(DesktopItemTypeEnum.DisplaySettingsIntervals);                
            })
        {
            this.parent = parent;
            
            foreach (DeviceViewModel device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices())
            {
                if (device is IDisplayDevice)            
                    (device as IDisplayDevice).NewDisplay = (device as IDisplayDevice).IsDisplay;
            }

            selectDevicePage = new SelectDevicesPnl();
            CurrentPage = selectDevicePage;

            NextButtonIsVisible = false;
            BackButtonIsVisible = false;

        }

        public override void BackPage()
        {
            
        }

        public override void NextPage()
        {
           
        }

        public override void Finish()
        {                        
            ItemViewModel lastDisplayViewModel = null;
            // Starts a display for each ticked device that lacks one. It records the last ticked
            // device even if that device already had a display.
            foreach (IDisplayDevice device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice).Where(w => (w as IDisplayDevice).NewDisplay))
            {
                if (device.IsDisplay == false)
                    device.StartDisplay(parent);

                lastDisplayViewModel = device as ItemViewModel;                    
            }

            // Removes whichever tab the parent has selected at that moment.
            parent.RemoveTabItem(parent.SelectedTab);
            // Selects the display owned by the last ticked device. If no device was ticked or no
            // display matches, nothing is selected.
            DisplayViewModel dislayrVM = ManageDeviceViewModelContainer.Instance.Displays.GetDisplays().FirstOrDefault(w => w.OwnerDeviceViewModel == lastDisplayViewModel);
            if (dislayrVM != null)
                dislayrVM.IsSelected = true;
        }

        bool IsSomeDeviceSelected()
        {
            foreach (DeviceViewModel device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice))
            {                
                IDisplayDevice idisplayDevice = device as IDisplayDevice;
                // A disconnected device never counts, even when it is ticked.
                if (device.IsConnect && !idisplayDevice.IsDisplay && idisplayDevice.NewDisplay)
                    return true;
            }            
            return false;
        }

        public void Dispose()
        {            
            // Only drops the parent reference and does not detach anything.
            parent = null;
        }
    }
}
