/*
 * Loads the tree of display items (device displays, custom displays and named groups) from the
 * application's saved display points, and writes the tree back into the same list. It also opens
 * wizard tabs for new displays and removes every display after the user confirms. Every walk over
 * the base class's itemsVM holds lockerItemViewModel. Loading turns each point into a group, a
 * custom display or a started device display. A device display whose device isn't found is kept in
 * keptPoints and added back unchanged when saving.
 */
using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel.DisplayPointModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>
    /// Root node of the displays tree; its children sit in the base class's itemsVM, and groups of
    /// type DisplaysGroupViewModel repeat the load, save and query calls one level down.
    /// </summary>
    public class DisplaysRootViewModel : RootViewModel
    {
        /// <summary>
        /// The points of devices' displays whose device isn't in the tree as a display device:
        /// saved back as they were.
        /// </summary>
        private readonly List<DisplayPoint> keptPoints = new List<DisplayPoint>();

        public DisplaysRootViewModel()
            : base()
        {
            // The home tab is created selected and as a single tab, so the root always opens with
            // it showing.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl(), true) { HeaderTitle = Resources.StrLocal.FixMainTabHeaderOnlineDisplaysHome, IsSelected = true });

            initCommands();
        }

        public ICommand NewDisplayCommand
        {
            get;
            private set;
        }

        public ICommand NewCustomDisplayCommand
        {
            get;
            private set;
        }

        public ICommand RemoveAllCommand
        {
            get;
            private set;
        }

        private void initCommands()
        {
            // Each run of either new-display command adds another wizard tab, because those tabs
            // are created with isSingle false.
            NewDisplayCommand = new RelayCommand(DisplaySettings);
            NewCustomDisplayCommand = new RelayCommand(CustomDisplaySettings);
            RemoveAllCommand = new RelayCommand(o =>
            {
                // Nothing is removed unless the user answers Yes in the blocking dialog.
                if (Containers.BlockingDialogViewModelContainer.Instance.Show(DialogViewModels.DialogModeEnum.YesNo,
                    Resources.StrLocal.FixMainDlgCloseDisplaysAndRemoveAllTitle,
                    Resources.StrLocal.FixMainDlgCloseDisplaysAndRemoveAllMessage) == DialogViewModels.DialogResultEnum.Yes)
                {
                    // When this node is itself a group, the whole group is removed rather than its
                    // children one by one.
                    if (this is DisplaysGroupViewModel)
                    {
                        (this as DisplaysGroupViewModel).RemoveGroup();
                    }
                    else
                    {
                        // Children are first sorted into three lists by kind; items of any other
                        // kind are left in the tree untouched.
                        List<CustomDisplayViewModel> customDisplayViewModels = new List<CustomDisplayViewModel>();
                        List<DisplayViewModel> displayViewModels = new List<DisplayViewModel>();
                        List<DisplaysGroupViewModel> displaysGroupViewModels = new List<DisplaysGroupViewModel>();
                        lock (lockerItemViewModel)
                        {
                            foreach (ItemViewModel itemViewModel in itemsVM)
                            {
                                if (itemViewModel is DisplayViewModel)
                                {
                                    displayViewModels.Add(itemViewModel as DisplayViewModel);
                                }
                                else if (itemViewModel is CustomDisplayViewModel)
                                {
                                    customDisplayViewModels.Add(itemViewModel as CustomDisplayViewModel);
                                }
                                else if (itemViewModel is DisplaysGroupViewModel)
                                {
                                    displaysGroupViewModels.Add(itemViewModel as DisplaysGroupViewModel);
                                }
                            }
                        }

                        // The remove and close calls run after the lock is released, so the
                        // foreach over itemsVM has finished before the tree changes; groups go
                        // first, then custom displays, then device displays.
                        foreach (var item in displaysGroupViewModels)
                        {
                            item.RemoveGroup();
                        }
                        foreach (var item in customDisplayViewModels)
                        {
                            item.RemoveCustomDisplay();
                        }
                        foreach (var item in displayViewModels)
                        {
                            item.CloseDisplay();
                        }
                    }
                }
            });
        }

        private void DisplaySettings(object o)
        {
            // Selects this root node before its new wizard tab is added and selected.
            IsSelected = true;

            // The tab type is this number cast to DesktopItemTypeEnum; 7 here and 8 in
            // CustomDisplaySettings give the two wizards' tabs different types.
            const int step = 7; // wizard

            // The wizard gets a display detail view model whose parent is this node.
            var wizard = new WizardView
            {
                DataContext = new DisplayViewModels.DisplayDetailViewModel(parent: this),
            };

            // The wizard tab can be closed by the user and is selected at once.
            AddTabItem(new SimpleTabItemViewModel(type: (DesktopItemTypeEnum)step,
                                                  item: wizard,
                                                  isSingle: false)
            {
                HeaderTitle = Resources.StrLocal.FixMainTabHeaderDisplaySettings,
                IsSelected = true,
                CanClose = true
            });
        }

        private void CustomDisplaySettings(object o)
        {
            // Custom displays need TurtleCwl.Instance.IsAnyActivated to be true; otherwise only a
            // dialog is shown.
            if (!Melvitia.Turtle.Main.Containers.TurtleCwl.Instance.IsAnyActivated)
            {
                // The OK dialog goes on the currently selected tab; no wizard tab is added and
                // IsSelected is left as it was.
                SelectedTab.Dialog = new DialogViewModels.DesktopDialogViewModel(DialogViewModels.DialogModeEnum.Ok,
                    Resources.StrLocal.FixMainDlgUseFunctionRestrictionTitle,
                    Resources.StrLocal.FixMainDlgUseFunctionRestrictionMessage);
                return;
            }

            IsSelected = true;

            const int step = 8; // wizard

            var wizard = new WizardView
            {
                DataContext = new DisplayViewModels.CustomDisplayDetailViewModel(parent: this, tabOwner: this, displaySettings: null),
            };

            AddTabItem(new SimpleTabItemViewModel(type: (DesktopItemTypeEnum)step,
                                                  item: wizard,
                                                  isSingle: false)
            {
                HeaderTitle = Resources.StrLocal.FixMainTabHeaderCustomDisplaySettings2,
                IsSelected = true,
                CanClose = true
            });
        }

        protected override void ConfirmAddGroup(object o)
        {
            // The new group takes its title from nameOfNewGroup and is added as a direct child of
            // this node.
            AddItemVM(new DisplaysGroupViewModel() { Title = nameOfNewGroup });

            IsExpanded = true;

            // Closes the tab that was selected when the confirmation ran, after the group has been
            // added and the node expanded.
            RemoveTabItem(SelectedTab);
        }

        /// <summary>
        /// Get ObservableCollection of DisplayViewModel.
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<DisplayViewModel> GetDisplays()
        {
            // A new collection is built on each call, so adding to it or removing from it leaves
            // the tree unchanged.
            ObservableCollection<DisplayViewModel> outDisplays = new ObservableCollection<DisplayViewModel>();

            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is DisplayViewModel)
                    {
                        outDisplays.Add(ivm as DisplayViewModel);
                    }

                    // A group's displays are added right where the group stands, so the result
                    // follows tree order with nested items in place.
                    if (ivm is DisplaysGroupViewModel)
                    {
                        foreach (var item in (ivm as DisplaysGroupViewModel).GetDisplays())
                        {
                            outDisplays.Add(item);
                        }
                    }
                }
            }

            return outDisplays;
        }

        internal List<CustomDisplayViewModel> GetCustomDisplays()
        {
            // Same walk as GetDisplays, but collecting custom displays from this level and from
            // the groups' own GetCustomDisplays.
            List<CustomDisplayViewModel> customDisplays = new List<CustomDisplayViewModel>();

            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is CustomDisplayViewModel)
                    {
                        customDisplays.Add(ivm as CustomDisplayViewModel);
                    }

                    if (ivm is DisplaysGroupViewModel)
                    {
                        foreach (var item in (ivm as DisplaysGroupViewModel).GetCustomDisplays())
                        {
                            customDisplays.Add(item);
                        }
                    }
                }
            }

            return customDisplays;
        }

        /// <summary>
        /// Loads the displays and groups of the settings' display points (the program's start).
        /// </summary>
        internal void LoadOptions()
        {
            // Reads the same settings list that SaveOptions() clears and fills.
            LoadOptions(Properties.Settings.Default.DisplayOptions.Displays);
        }

        /// <summary>
        /// A group point becomes a group with its displays inside; a custom display comes back with
        /// its devices' channels; a device's display opens again on its device (found by its serial
        /// number), which its point is kept for otherwise.
        /// </summary>
        private void LoadOptions(List<DisplayPoint> points)
        {
            foreach (DisplayPoint point in points)
            {
                // The as-cast is null for a group point, which is why the group test comes first
                // and settingsPoint is only used after it.
                DisplaySettingsPoint settingsPoint = point as DisplaySettingsPoint;
                if (point is GroupDisplayPoint)
                {
                    DisplaysGroupViewModel group = new DisplaysGroupViewModel() { Title = (point as GroupDisplayPoint).Name };
                    AddItemVM(group);
                    // The group is added to the tree before its own points are loaded into it.
                    group.LoadOptions((point as GroupDisplayPoint).Displays);
                }
                else if (settingsPoint.IsCustom)
                {
                    // The custom display's settings are rebuilt from the saved graph range, name
                    // and view state, and then each saved device is added.
                    var settings = new Display.Models.CustomDisplaySettingsModel(settingsPoint.GraphRange) { Name = settingsPoint.Name, DisplayViewState = settingsPoint.DisplayViewState };
                    foreach (DeviceDisplayPoint devicePoint in settingsPoint.DeviceDisplayPoint)
                    {
                        // The device is looked up in the device tree by its saved serial number;
                        // null when absent.
                        IDisplayDevice device = FindDisplayDevice(devicePoint.DeviceSerialNumber);
                        // A live configuration is used only when the found device is a
                        // DeviceViewModel; in every other case one is built from saved data.
                        Configuration.Types.Configuration configuration = (device as DeviceViewModels.DeviceViewModel)?.DeviceInfoData;
                        if (configuration == null)
                        {
                            // The configuration is built from the saved device type, then given
                            // the saved serial number (written from offset 0) and description, so
                            // the display can still list a device that isn't connected.
                            configuration = Converts.GetConfigurationByDevType(devicePoint.DeviceType);
                            Configuration.Builder.ConfigurationMemory.SetSerialNumber(configuration.SerialNumber.Data, 0, devicePoint.DeviceSerialNumber);
                            configuration.DeviceDescription = devicePoint.DeviceDescription;
                        }
                        // A found device lends its own shared settings object, so it and this
                        // custom display share one refresh setting; otherwise a new one is made
                        // from the saved refresh interval.
                        var shared = device != null ? device.CommonDisplaySettingsModel.DeviceDisplaySettingsModel.SharedSettings
                            : new Display.Models.SharedDeviceDisplaySettingsModel(devicePoint.RefreshInterval);
                        settings.AddDeviceCustomDisplaySettingsModel(new Display.Models.DeviceDisplaySettingsModel(shared, devicePoint.DeviceType, configuration, devicePoint.ChannelNumberList)
                        {
                            ChannelsIsVisibleGraph = devicePoint.ChannelsIsVisibleGraph,
                            InputsAsDashBoard = devicePoint.InputsAsDashBoard
                        });
                    }
                    // The custom display is added even when none of its devices are in the tree.
                    AddItemVM(new CustomDisplayViewModel(settings) { Name = settingsPoint.Name });
                }
                else
                {
                    // A device display uses only its first device point; any further device points
                    // are ignored.
                    DeviceDisplayPoint devicePoint = settingsPoint.DeviceDisplayPoint.FirstOrDefault();
                    IDisplayDevice device = devicePoint == null ? null : FindDisplayDevice(devicePoint.DeviceSerialNumber);
                    if (device == null)
                    {
                        // For example, a saved display for serial 1234 with no device 1234 in the
                        // tree is held here and written back unchanged by SaveOptions.
                        keptPoints.Add(point);
                        continue;
                    }
                    Display.Models.CommonDisplaySettingsModel sett = device.CommonDisplaySettingsModel;
                    // The saved values go into the device's own settings model before
                    // StartDisplay, so the display starts with them.
                    sett.DisplayViewState = settingsPoint.DisplayViewState;
                    sett.GraphRange = settingsPoint.GraphRange;
                    sett.DeviceDisplaySettingsModel.SharedSettings.Refresh = devicePoint.RefreshInterval;
                    sett.DeviceDisplaySettingsModel.ChannelsIsVisibleGraph = devicePoint.ChannelsIsVisibleGraph;
                    sett.DeviceDisplaySettingsModel.InputsAsDashBoard = devicePoint.InputsAsDashBoard;
                    // The display is started on the device with this node passed in.
                    device.StartDisplay(this);
                }
            }
        }

        /// <summary>The device of the tree with the serial number that shows displays, or null.</summary>
        private static IDisplayDevice FindDisplayDevice(int serialNumber)
        {
            // Takes the first device with a matching SerialNumber; when that device doesn't
            // implement IDisplayDevice, the as-cast yields null, just as when no device matches.
            return Containers.ManageDeviceViewModelContainer.Instance.Devices.GetDevices().FirstOrDefault(d => d.SerialNumber == serialNumber) as IDisplayDevice;
        }

        private void SaveOptions(List<Models.ProgramSettings.ListSettingsModel.DisplayPointModel.DisplayPoint> aPoints)
        {
            // The whole walk holds the item lock; keptPoints are added after it is released.
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is DisplayViewModel)
                    {
                        var disp = ivm as DisplayViewModel;

                        Display.Models.CommonDisplaySettingsModel sett = null;

                        // Only these two owner kinds supply settings; with any other owner sett
                        // stays null and the display is not saved.
                        if (disp.OwnerDeviceViewModel is DeviceWithDisplayAndRecordsViewModel)
                        {
                            sett = (disp.OwnerDeviceViewModel as DeviceWithDisplayAndRecordsViewModel).CommonDisplaySettingsModel;
                        }
                        else if (disp.OwnerDeviceViewModel is DeviceWithDisplayViewModel)
                        {
                            sett = (disp.OwnerDeviceViewModel as DeviceWithDisplayViewModel).CommonDisplaySettingsModel;
                        }

                        // A device display with no configuration is left out of the saved list.
                        if (sett != null && sett.DeviceDisplaySettingsModel.Configuration != null)
                        {
                            var point = new Models.ProgramSettings.ListSettingsModel.DisplayPointModel.DisplaySettingsPoint();
                            point.IsCustom = false;
                            point.DisplayViewState = sett.DisplayViewState;
                            point.GraphRange = sett.GraphRange;

                            var devicePoint = new Models.ProgramSettings.ListSettingsModel.DisplayPointModel.DeviceDisplayPoint();
                            devicePoint.RefreshInterval = sett.DeviceDisplaySettingsModel.SharedSettings.Refresh;
                            // This number is what loading later passes to FindDisplayDevice and
                            // SetSerialNumber.
                            devicePoint.DeviceSerialNumber = sett.DeviceDisplaySettingsModel.Configuration.SerialNumber.ToBCDInt();
                            devicePoint.ChannelNumberList = sett.DeviceDisplaySettingsModel.Channels;
                            devicePoint.ChannelsIsVisibleGraph = sett.DeviceDisplaySettingsModel.ChannelsIsVisibleGraph;
                            devicePoint.InputsAsDashBoard = sett.DeviceDisplaySettingsModel.InputsAsDashBoard;
                            // The device type is saved so loading can rebuild a configuration when
                            // the device isn't present.
                            devicePoint.DeviceType = Converts.GetDevTypeByConfiguration(sett.DeviceDisplaySettingsModel.Configuration);

                            devicePoint.DeviceDescription = sett.DeviceDisplaySettingsModel.Configuration.DeviceDescription;
                            point.DeviceDisplayPoint.Add(devicePoint);

                            aPoints.Add(point);
                        }
                    }
                    // Separate if tests rather than else-if, so the code checks each item against
                    // all three kinds.
                    if (ivm is CustomDisplayViewModel)
                    {
                        var cust = ivm as CustomDisplayViewModel;

                        var point = new Models.ProgramSettings.ListSettingsModel.DisplayPointModel.DisplaySettingsPoint();
                        point.IsCustom = true;
                        point.Name = cust.Name;
                        point.DisplayViewState = cust.DisplayController.DisplaySettings.DisplayViewState;
                        point.GraphRange = cust.DisplayController.DisplaySettings.GraphRange;

                        // The display's settings are taken to be a CustomDisplaySettingsModel so
                        // that their device list can be read.
                        foreach (var item in (cust.DisplayController.DisplaySettings as Display.Models.CustomDisplaySettingsModel).Devices)
                        {
                            // A device without a configuration is dropped from the point, but the
                            // custom display itself is still saved, possibly with no devices.
                            if (item.Configuration == null)
                            {
                                continue;
                            }

                            var devicePoint = new Models.ProgramSettings.ListSettingsModel.DisplayPointModel.DeviceDisplayPoint();
                            devicePoint.RefreshInterval = item.SharedSettings.Refresh;
                            devicePoint.DeviceSerialNumber = item.Configuration.SerialNumber.ToBCDInt();
                            devicePoint.ChannelNumberList = item.Channels;
                            devicePoint.ChannelsIsVisibleGraph = item.ChannelsIsVisibleGraph;
                            devicePoint.InputsAsDashBoard = item.InputsAsDashBoard;
                            devicePoint.DeviceType = Converts.GetDevTypeByConfiguration(item.Configuration);

                            devicePoint.DeviceDescription = item.Configuration.DeviceDescription;
                            point.DeviceDisplayPoint.Add(devicePoint);
                        }

                        aPoints.Add(point);
                    }
                    if (ivm is DisplaysGroupViewModel)
                    {
                        // A group becomes a group point named by its title, and the group then
                        // fills that point's Displays list itself.
                        Models.ProgramSettings.ListSettingsModel.DisplayPointModel.GroupDisplayPoint groupDisplayPoint = new Models.ProgramSettings.ListSettingsModel.DisplayPointModel.GroupDisplayPoint();
                        groupDisplayPoint.Name = (ivm as DisplaysGroupViewModel).Title;
                        (ivm as DisplaysGroupViewModel).SaveOptions(groupDisplayPoint.Displays);
                        aPoints.Add(groupDisplayPoint);
                    }
                }
            }
            // Kept points are appended after all tree items, so a display whose device was missing
            // survives each load and save, placed at the end of the list.
            aPoints.AddRange(keptPoints);
        }

        public void SaveOptions()
        {
            // Clearing first makes the save replace the stored points instead of adding to them.
            Properties.Settings.Default.DisplayOptions.Displays.Clear();
            SaveOptions(Properties.Settings.Default.DisplayOptions.Displays);
        }
    }
}
