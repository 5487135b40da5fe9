using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Commeter;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.LoraSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.RSLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.SgxSensor;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.ULogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;
using Melvitia.Types;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel.DevicePointSettingsModel;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>
    /// The devices of the tree: the connection points of the settings as device view models, in
    /// their groups; the wizard that adds a device; writing them back to the settings.
    /// </summary>
    public class DevicesRootViewModel : RootViewModel
    {
        #region Properties

        /// <summary>
        /// The items of the devices' tree (devices and groups), which the display wizards show to pick devices from.
        /// </summary>
        public ObservableCollection<ItemViewModel> DislayItemsVM
        {
            get { return itemsVM; }
        }

        /// <summary>Opens the wizard that adds a device here.</summary>
        public ICommand AddDeviceCommand { get; private set; }

        #endregion

        #region Constructors

        public DevicesRootViewModel()
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl(), true) { HeaderTitle = StrLocal.FixMainTabHeaderDevicesHome, IsSelected = true });
            AddDeviceCommand = new RelayCommand(o => AddDevice());
        }

        #endregion

        #region Methods

        /// <summary>
        /// The device view model of a device ident, made by its device type; a type whose family's
        /// view model isn't in the build yet is made as an unknown device.
        /// </summary>
        internal static DeviceViewModel CreateDeviceViewModel(DeviceIdent deviceIdent)
        {
            switch (deviceIdent.DevType)
            {
                case DevType.Multilogger:
                    return new MultiLoggerViewModel(deviceIdent);
                case DevType.Sigfox:
                    return new SgxSensorViewModel(deviceIdent);
                case DevType.RSLogger:
                    return new RSLoggerViewModel(deviceIdent);
                case DevType.Commeter:
                    return new CommeterVM(deviceIdent);
                case DevType.LoraSensor:
                    return new LoraSensorViewModel(deviceIdent);
                case DevType.ULogger:
                    return new ULoggerViewModel(deviceIdent);
                default:
                    return new UnknownDeviceViewModel(deviceIdent);
            }
        }

        /// <summary>
        /// Every device under this node, its groups' devices too.
        /// </summary>
        public ObservableCollection<DeviceViewModel> GetDevices()
        {
            ObservableCollection<DeviceViewModel> devices = new ObservableCollection<DeviceViewModel>();

            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is DeviceViewModel)
                        devices.Add(ivm as DeviceViewModel);

                    if (ivm is DevicesGroupViewModel)
                    {
                        foreach (var item in (ivm as DevicesGroupViewModel).GetDevices())
                            devices.Add(item);
                    }
                }
            }

            return devices;
        }

        /// <summary>
        /// The groups directly under this node.
        /// </summary>
        public List<DevicesGroupViewModel> GetGroups()
        {
            List<DevicesGroupViewModel> groups = new List<DevicesGroupViewModel>();
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is DevicesGroupViewModel)
                        groups.Add(ivm as DevicesGroupViewModel);
                }
            }
            return groups;
        }

        /// <summary>
        /// Opens the add-device wizard in a tab of this node.
        /// </summary>
        private void AddDevice()
        {
            IsSelected = true;

            var wizard = new WizardView
            {
                DataContext = new DeviceDetailViewModel(this, this is DevicesGroupViewModel ? DeviceDetailStateEnum.NewInGroup : DeviceDetailStateEnum.New),
            };

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.AddDevice, wizard, false)
            {
                HeaderTitle = StrLocal.FixMainTabHeaderAddDevice,
                IsSelected = true,
                CanClose = true
            });
        }

        protected override void ConfirmAddGroup(object o)
        {
            AddItemVM(new DevicesGroupViewModel() { Title = nameOfNewGroup });

            IsExpanded = true;

            RemoveTabItem(SelectedTab);
        }

        /// <summary>
        /// Loads the devices and groups of the settings' connection points.
        /// </summary>
        internal void LoadOptions()
        {
            LoadOptions(Properties.Settings.Default.ConnectionOptions.Connections);
        }

        /// <summary>
        /// A group point becomes a group with its points inside; a device's point (Ethernet, serial
        /// line, USB) becomes the device at its connection.
        /// </summary>
        protected void LoadOptions(List<ConnectionPoint> points)
        {
            foreach (ConnectionPoint point in points)
            {
                if (point is GroupConnectionPoint)
                {
                    GroupConnectionPoint groupPoint = point as GroupConnectionPoint;
                    DevicesGroupViewModel group = new DevicesGroupViewModel() { Title = groupPoint.Name };
                    AddItemVM(group);
                    group.LoadOptions(groupPoint.Connections);
                }
                else if (point.ToConnIdent() != null)
                {
                    DeviceIdent ident = new DeviceIdent()
                    {
                        ConnIdent = point.ToConnIdent(),
                        SerialNumber = point.DeviceSerialNumber,
                        DevType = point.DeviceType
                    };
                    DeviceViewModel device = CreateDeviceViewModel(ident);
                    device.Desc = point.DeviceDesc;
                    device.SerialNumber = point.DeviceSerialNumber;
                    AddItemVM(device);
                }
            }
        }

        /// <summary>
        /// Writes one point for each device and group under this node, in tree order; a group's
        /// devices go into its group point.
        /// </summary>
        protected void SaveOptions(List<ConnectionPoint> points)
        {
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel ivm in itemsVM)
                {
                    if (ivm is DevicesGroupViewModel)
                    {
                        GroupConnectionPoint groupPoint = new GroupConnectionPoint() { Name = (ivm as DevicesGroupViewModel).Title };
                        (ivm as DevicesGroupViewModel).SaveOptions(groupPoint.Connections);
                        points.Add(groupPoint);
                    }
                    else if (ivm is DeviceViewModel)
                    {
                        DeviceViewModel device = ivm as DeviceViewModel;
                        ConnectionPoint point = ConnectionPoint.FromConnIdent(device.CommunicationIdent.ConnIdent);
                        if (point != null)
                        {
                            point.DeviceDesc = device.Desc;
                            point.DeviceSerialNumber = device.SerialNumber;
                            point.DeviceType = device.CommunicationIdent.DevType;
                            points.Add(point);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the settings' connection points by the devices and groups of the tree (in
        /// memory; the program's exit saves the settings).
        /// </summary>
        public void SaveOptions()
        {
            Properties.Settings.Default.ConnectionOptions.Connections.Clear();
            SaveOptions(Properties.Settings.Default.ConnectionOptions.Connections);
        }

        #endregion
    }
}
