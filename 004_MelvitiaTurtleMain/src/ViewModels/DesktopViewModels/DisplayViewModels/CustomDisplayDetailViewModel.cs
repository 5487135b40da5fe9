/*
 * Drives a one-page wizard that creates or edits a custom display, which is a set of channels
 * picked from display devices. The constructor chooses New or Edit from whether a settings model
 * was passed. It then clears or restores the IsCustomDisplay flags on every display device and its
 * channels, so the channel-selection page starts from the right checks. Finish is enabled only
 * while that page is current and a connected device has a flagged channel. It then either builds a
 * new settings model and adds a CustomDisplayViewModel to the parent, or rewrites the existing
 * model's per-device channel lists, and in both cases removes the owner's selected tab.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Melvitia.Display.Models;
using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    internal class CustomDisplayDetailViewModel : WizardViewModel, IDisposable
    {
        #region Fields
        private ContentControl selectChannelsPage;
        private RootViewModel parent;
        private ItemViewModel tabOwner;
        private string name;
        /// <summary>
        /// Set once in the constructor from whether displaySettings was null; Finish branches on
        /// it.
        /// </summary>
        private CustomDisplayState state;
        /// <summary>
        /// Null in the New state until FinishNewDisplay builds it; in the Edit state the caller's
        /// model is changed in place.
        /// </summary>
        private CustomDisplaySettingsModel displaySettings;
        #endregion

        #region Properties

        /// <summary>
        /// The wizard has a single page, so Next and Back stay disabled, and the constructor also
        /// hides both buttons.
        /// </summary>
        public override bool CanNext => false;

        public override bool CanBack => false;

        public override bool CanFinish
        {
            get
            {
                // Reading this walks every display device through IsSomeChannelSelected, so its
                // cost grows with the device and channel count.
                return CurrentPage == selectChannelsPage && IsSomeChannelSelected();
            }
        }

        public override string NextTitle
        {
            get { return StrLocal.FixMainDisplayNextTitle; }
        }

        public override string BackTitle
        {
            get { return StrLocal.FixMainDisplayBackTitle; }
        }

        public override string FinishTitle
        {
            get { return StrLocal.FixMainDisplayStartTitle; }
        }

        public ObservableCollection<ItemViewModel> DevicesRoot
        {
            get
            {
                return ManageDeviceViewModelContainer.Instance.Devices.DislayItemsVM;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Setting the same name again raises no PropertyChanged.
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        #endregion

        #region .ctor
        /// <summary>
        /// The base class receives a callback that removes the CustomDisplaySettingsChannels tab
        /// from tabOwner.
        /// </summary>
        public CustomDisplayDetailViewModel(RootViewModel parent, ItemViewModel tabOwner, CustomDisplaySettingsModel displaySettings) : base(() => tabOwner.RemoveTabItem(DesktopItemTypeEnum.CustomDisplaySettingsChannels))
        {
            this.displaySettings = displaySettings;

            // A null model means a new display; any non-null model is edited directly rather than
            // copied.
            if (displaySettings == null)
            {
                state = CustomDisplayState.New;
            }
            else
            {
                state = CustomDisplayState.Edit;
            }

            this.parent = parent;
            this.tabOwner = tabOwner;
            selectChannelsPage = new SelectChannelsPnl();
            CurrentPage = selectChannelsPage;

            if (state == CustomDisplayState.New)
            {
                //Default name
                Name = StrLocal.FixMainDefaultCustomDisplayName;

                

                // In New mode every display device, connected or not, has its own flag and all
                // channel flags cleared, so the page starts with nothing selected.
                var displayDevices = ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice);


                //Disable all devices
                foreach (var item in displayDevices)
                {
                    IDisplayDevice dev = item as IDisplayDevice;
                    dev.IsCustomDisplay = false;


                    //Disable all channels
                    if (dev.ChannelsSettings != null)
                    {
                        foreach (var ch in dev.ChannelsSettings.Where(w => w.IsCustomDisplay))
                        {
                            ch.IsCustomDisplay = false;
                        }
                    }
                }


            }
            else
            {
                Name = displaySettings.Name;
                foreach (var item in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice))
                {
                    IDisplayDevice dev = item as IDisplayDevice;
                    // A stored device matches when its configuration serial number, converted with
                    // ToBCDInt, equals the live device's SerialNumber; a device with no match is
                    // cleared as in New mode.
                    var deviceSettings = displaySettings.Devices
                        .FirstOrDefault(d => d.Configuration.SerialNumber.ToBCDInt() == item.SerialNumber);

                    if (deviceSettings == null)
                    {
                        //Disable all channels
                        dev.IsCustomDisplay = false;

                        if (dev.ChannelsSettings != null)
                        {
                            foreach (var ch in dev.ChannelsSettings.Where(w => w.IsCustomDisplay))
                            {
                                ch.IsCustomDisplay = false;
                            }
                        }
                    }
                    else if (dev.ChannelsSettings != null)
                    {
                        
                        // The device flag is true only if every one of its channels is in the
                        // stored list. For channels 1, 2, 3, a stored list of [1, 3] gives false
                        // and [1, 2, 3] gives true; an empty channel list leaves it true. When
                        // ChannelsSettings is null, the device flag is left as it was.
                        var isP = true;
                        
                        foreach (var ch in dev.ChannelsSettings)
                        {
                            isP &= deviceSettings.Channels.Exists(itemCh => itemCh == ch.ChannelNo);
                        }
                        dev.IsCustomDisplay = isP;
                        
                        // Each channel flag then mirrors its own membership in the stored list,
                        // independent of the device flag.
                        foreach (var dispCh in dev.ChannelsSettings)
                        {
                            dispCh.IsCustomDisplay = deviceSettings.Channels.Exists(itemCh => itemCh == dispCh.ChannelNo);
                        }
                    }
                }
            }

            // Hides the buttons that CanNext and CanBack already disable.
            BackButtonIsVisible = false;
            NextButtonIsVisible = false;

        }
        #endregion
        #region Methods
        public override void BackPage()
        {
            // With no current page, CanFinish becomes false until NextPage restores the selection
            // page.
            CurrentPage = null;
        }
        public override void NextPage()
        {
            CurrentPage = selectChannelsPage;
        }
        public override void Finish()
        {
            if (state == CustomDisplayState.New)
            {
                FinishNewDisplay();
            }
            else
            {
                FinishEditDisplay();
            }
        }

        void FinishNewDisplay()
        {

            // The new model takes its graph range from the multilogger default display settings.
            displaySettings = new CustomDisplaySettingsModel(ProgramSettingsContainer.ProgramSettings.PropertiesByDeviceModel.MultiloggerProperties.DisplaySettingsModel.DefaultGraphRange);


            // Only connected display devices are saved; flags left on disconnected devices are
            // ignored, matching IsSomeChannelSelected.
            foreach (var device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice && w.IsConnect))
            {
                IDisplayDevice displayDevice = device as IDisplayDevice;

                if (displayDevice.ChannelsSettings != null)
                {
                    // A device is added only with at least one flagged channel; its list holds the
                    // flagged ChannelNo values in ChannelsSettings order, for example [2, 5].
                    if (displayDevice.ChannelsSettings.Where(w => w.IsCustomDisplay).Count() != 0)
                    {
                        DeviceDisplaySettingsModel deviceDisplaySettings = new DeviceDisplaySettingsModel(displayDevice.CommonDisplaySettingsModel.DeviceDisplaySettingsModel.SharedSettings,
                            device.Type, device.DeviceInfoData, displayDevice.ChannelsSettings.Where(w => w.IsCustomDisplay).Select(s => s.ChannelNo).ToList());


                        displaySettings.AddDeviceCustomDisplaySettingsModel(deviceDisplaySettings);
                    }
                }
            }


            // The new display is marked selected and added to the parent. The wizard's own tab,
            // the owner's selected one, is removed next.
            var newCustomDisplay = new CustomDisplayViewModel(displaySettings)
            {
                Name = Name,
                IsSelected = true
            };

            parent.AddItemVM(newCustomDisplay);
            tabOwner.RemoveTabItem(tabOwner.SelectedTab);

        }

        void FinishEditDisplay()
        {
            foreach (var device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice && w.IsConnect))
            {
                IDisplayDevice displayDevice = device as IDisplayDevice;

                DeviceDisplaySettingsModel deviceDisplaySettings = null;
                // A device with a null serial number is looked up as 0.
                deviceDisplaySettings = displaySettings.GetDeviceDisplaySettingsModel(device.SerialNumber.GetValueOrDefault());


                // As in the other loops, a device with no channel settings is skipped here.
                if (displayDevice.ChannelsSettings == null)
                {
                    continue;
                }
                // A connected device with no flagged channels loses its stored entry, if it has
                // one. Entries for disconnected devices are never touched here.
                if (displayDevice.ChannelsSettings.Where(w => w.IsCustomDisplay).Count() == 0)
                {

                    
                    if (deviceDisplaySettings != null)
                    {
                        displaySettings.RemoveDeviceCustomDisplaySettingsModel(deviceDisplaySettings);
                    }
                }
                else
                {
                    // Otherwise the device gets a new entry, or its existing entry's Channels list
                    // is replaced with the flagged channel numbers.
                    if (deviceDisplaySettings == null)
                    {
                        deviceDisplaySettings = new DeviceDisplaySettingsModel(displayDevice.CommonDisplaySettingsModel.DeviceDisplaySettingsModel.SharedSettings,
                        device.Type, device.DeviceInfoData, displayDevice.ChannelsSettings.Where(w => w.IsCustomDisplay).Select(s => s.ChannelNo).ToList());


                        displaySettings.AddDeviceCustomDisplaySettingsModel(deviceDisplaySettings);
                    }
                    else
                    {
                        deviceDisplaySettings.Channels = displayDevice.ChannelsSettings.Where(w => w.IsCustomDisplay).Select(s => s.ChannelNo).ToList();
                    }
                    
                }
            }

            // The owner's display name is updated only when the owner is itself a
            // CustomDisplayViewModel.
            if (tabOwner is CustomDisplayViewModel)
            {
                (tabOwner as CustomDisplayViewModel).Name = Name;
            }

            displaySettings.Name = Name;
            // Raised after both the channel lists and the name are updated, so listeners see the
            // final state.
            displaySettings.InvokeChangeSettingsEvent();

            


            // Closes the wizard tab first, then switches the owner to its Display desktop.
            tabOwner.RemoveTabItem(tabOwner.SelectedTab);
            tabOwner.SelectedTab = tabOwner.GetDesktopByType(DesktopItemTypeEnum.Display);
            
        }

        private bool IsSomeChannelSelected()
        {
            // Becomes true at the first connected display device with a flagged channel. The inner
            // loop stops once it is set, but the outer loop still visits the remaining devices.
            var b = false;
            foreach (var device in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplayDevice))
            {
                IDisplayDevice displayDevice = device as IDisplayDevice;

                if (device.IsConnect && displayDevice.ChannelsSettings != null)
                {
                    for (int i = 0; i < displayDevice.ChannelsSettings.Count && !b; i++)
                    {
                        b = b || displayDevice.ChannelsSettings[i].IsCustomDisplay;
                    }
                }
            }
            return b;
        }
        #endregion
        /// <summary>
        /// Only the parent reference is released; tabOwner and displaySettings are still held.
        /// </summary>
        public void Dispose()
        {
            parent = null;
        }
    }
}
