using System;
using System.Collections.ObjectModel;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>
    /// The display part of a device: its display process, its display in the displays' tree and
    /// the tab in the device that shows that display.
    /// </summary>
    public class DisplayDevice : IDisposable
    {
        #region Variables
        private readonly DeviceViewModel deviceVM;
        private DisplayViewModel displayViewModel;
        #endregion

        #region Properties
        /// <summary>The process that reads the device's values while someone listens.</summary>
        public IDisplayProcess DisplayProcess { get; set; }

        /// <summary>The device has a display in the displays' tree.</summary>
        public bool IsDisplay { get { return displayViewModel != null; } }

        /// <summary>A custom display shows the device's channels.</summary>
        public bool IsCustomDisplay { get; set; }

        /// <summary>The device is chosen for a new display.</summary>
        public bool NewDisplay { get; set; }

        /// <summary>The device's tab that shows its display, while it is open.</summary>
        public ForeignTabItemViewModel DisplayDesktop { get; private set; }

        /// <summary>The display settings of the device's channels.</summary>
        public ObservableCollection<ChannelDisplayModel> ChannelsSettings { get; set; }
        #endregion

        #region Constructors
        /// <param name="deviceVM">the device, an IDisplayDevice</param>
        public DisplayDevice(DeviceViewModel deviceVM)
        {
            if (!(deviceVM is IDisplayDevice))
                throw new ArgumentException("The device must implement IDisplayDevice.", "deviceVM");
            this.deviceVM = deviceVM;
            ChannelsSettings = new ObservableCollection<ChannelDisplayModel>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Makes the device's display under the parent item (once) and opens it in a tab of the
        /// device; the display process runs while the display listens to it.
        /// </summary>
        public void StartDisplay(DisplaysRootViewModel parentItem)
        {
            if (displayViewModel == null)
            {
                displayViewModel = ((IDisplayDevice)deviceVM).GetDisplayViewModel();
                parentItem.AddItemVM(displayViewModel);
            }
            NewDisplay = false;

            if (DisplayDesktop == null)
            {
                DisplayDesktop = new ForeignTabItemViewModel(displayViewModel, displayViewModel.GetDesktopByType(DesktopItemTypeEnum.Display))
                {
                    IsSelected = true
                };
                deviceVM.AddTabItem(DisplayDesktop);
            }
            else
                deviceVM.SelectedTab = DisplayDesktop;
        }

        /// <summary>The device's display tab was closed; the display goes on.</summary>
        public void RemoveDisplayItem()
        {
            DisplayDesktop = null;
        }

        /// <summary>
        /// Closes the device's display: its tab in the device and the display in the displays'
        /// tree, which stops listening to the display process.
        /// </summary>
        public void RemoveDisplay()
        {
            if (DisplayDesktop != null)
                deviceVM.RemoveTabItem(DisplayDesktop);

            DisplayViewModel display = displayViewModel;
            displayViewModel = null;
            if (display != null && display.Parent is RootViewModel)
                (display.Parent as RootViewModel).RemoveViewModel(display);
        }

        public void Dispose()
        {
            RemoveDisplay();
            if (DisplayProcess is Process)
                ((Process)DisplayProcess).Stop();
        }
        #endregion
    }
}
