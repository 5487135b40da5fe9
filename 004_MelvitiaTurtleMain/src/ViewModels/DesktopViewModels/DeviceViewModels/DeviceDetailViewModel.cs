using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Melvitia.GUICompoment.GUICompomentBasic.Wizard;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.DeviceDetailModels;
using Melvitia.Turtle.Main.Resources;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections;
using Melvitia.ServiceUtils;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    /// <summary>
    /// The wizard that adds a device: its type (TypePnl), its connection (ConnectionPnl, then the
    /// USB, serial or TCP/IP panel) and, for a device added to the root, its group (GroupsPnl).
    /// Finish puts the device into the tree and the settings. In the state Edit it changes the
    /// connection of a device in the tree.
    /// </summary>
    public class DeviceDetailViewModel : WizardViewModel
    {
        #region Variables

        private readonly DevicesRootViewModel root;
        private readonly DeviceDetailStateEnum state;
        private readonly ContentControl typePage;
        private readonly ContentControl connectionPage;
        private readonly ContentControl usbPage;
        private readonly ContentControl serialPage;
        private readonly ContentControl tcpIpPage;
        private readonly ContentControl groupsPage;
        private readonly DeviceViewModel editedDevice;

        private DevType? deviceType;
        private string description;
        private bool isUsbConnection;
        private bool isSerialConnection;
        private bool isTcpIpConnection;
        private string comPort;
        private byte serialAddress = 1;
        private DeviceIdent selectedUsbDevice;
        private string address;
        private int port = 10001;
        private List<DeviceModel> connTcpIpSelectItemList = new List<DeviceModel>();
        private DeviceToGroupEnum deviceToGroup = DeviceToGroupEnum.None;
        private DevicesGroupViewModel selectedGroup;
        private string newGroupName;

        #endregion

        #region Properties

        /// <summary>Editing keeps the device's type: it starts at the connection page.</summary>
        public override bool CanBack { get { return CurrentPage != (state == DeviceDetailStateEnum.Edit ? connectionPage : typePage); } }

        public override bool CanNext
        {
            get
            {
                if (CurrentPage == typePage)
                    return deviceType != null;
                if (CurrentPage == connectionPage)
                    return isUsbConnection || isSerialConnection || isTcpIpConnection;
                return CurrentPage != groupsPage && state == DeviceDetailStateEnum.New && GetDeviceIdents().Count > 0;
            }
        }

        public override bool CanFinish
        {
            get
            {
                if (CurrentPage == groupsPage)
                    return deviceToGroup != DeviceToGroupEnum.Select || selectedGroup != null;
                return (CurrentPage == usbPage || CurrentPage == serialPage || CurrentPage == tcpIpPage)
                    && state != DeviceDetailStateEnum.New && GetDeviceIdents().Count > 0;
            }
        }

        /// <summary>The type of the device to add (TypePnl).</summary>
        public DevType? DeviceType
        {
            get { return deviceType; }
            set { deviceType = value; OnPropertyChanged(nameof(DeviceType)); RefreshButtons(); }
        }

        /// <summary>The device's name in the tree.</summary>
        public string Description
        {
            get { return description; }
            set { description = value; OnPropertyChanged(nameof(Description)); }
        }

        /// <summary>The device is connected by USB (ConnectionPnl).</summary>
        public bool IsUsbConnection
        {
            get { return isUsbConnection; }
            set { isUsbConnection = value; OnPropertyChanged(nameof(IsUsbConnection)); RefreshButtons(); }
        }

        /// <summary>The device is connected by a serial line (ConnectionPnl).</summary>
        public bool IsSerialConnection
        {
            get { return isSerialConnection; }
            set { isSerialConnection = value; OnPropertyChanged(nameof(IsSerialConnection)); RefreshButtons(); }
        }

        /// <summary>The device is reached over Ethernet, TCP/IP (ConnectionPnl).</summary>
        public bool IsTcpIpConnection
        {
            get { return isTcpIpConnection; }
            set { isTcpIpConnection = value; OnPropertyChanged(nameof(IsTcpIpConnection)); RefreshButtons(); }
        }

        /// <summary>The serial port (SerialPortPnl; its list comes from the service).</summary>
        public string ComPort
        {
            get { return comPort; }
            set { comPort = value; OnPropertyChanged(nameof(ComPort)); RefreshButtons(); }
        }

        /// <summary>The device's address on the serial line (SerialPortPnl).</summary>
        public byte SerialAddress
        {
            get { return serialAddress; }
            set { serialAddress = value; OnPropertyChanged(nameof(SerialAddress)); }
        }

        /// <summary>The devices that the service finds on USB (USBPnl's list).</summary>
        public ObservableCollection<DeviceIdent> UsbDevices { get; } = new ObservableCollection<DeviceIdent>();

        /// <summary>The device picked in USBPnl's list.</summary>
        public DeviceIdent SelectedUsbDevice
        {
            get { return selectedUsbDevice; }
            set { selectedUsbDevice = value; OnPropertyChanged(nameof(SelectedUsbDevice)); RefreshButtons(); }
        }

        /// <summary>The device's IP address typed in TcpIpPnl.</summary>
        public string Address
        {
            get { return address; }
            set { address = value; OnPropertyChanged(nameof(Address)); RefreshButtons(); }
        }

        /// <summary>The device's TCP port typed in TcpIpPnl.</summary>
        public int Port
        {
            get { return port; }
            set { port = value; OnPropertyChanged(nameof(Port)); RefreshButtons(); }
        }

        /// <summary>The devices found on the network (TcpIpPnl's list).</summary>
        public ObservableCollection<DeviceModel> EthernetDevices { get; } = new ObservableCollection<DeviceModel>();

        /// <summary>The devices picked in TcpIpPnl's list; each is added.</summary>
        public List<DeviceModel> ConnTcpIpSelectItemList
        {
            get { return connTcpIpSelectItemList; }
            set { connTcpIpSelectItemList = value ?? new List<DeviceModel>(); OnPropertyChanged(nameof(ConnTcpIpSelectItemList)); RefreshButtons(); }
        }

        /// <summary>Where the device goes: the root, a group picked, a new group (GroupsPnl).</summary>
        public DeviceToGroupEnum DeviceToGroup
        {
            get { return deviceToGroup; }
            set
            {
                deviceToGroup = value;
                OnPropertyChanged(nameof(DeviceToGroup));
                OnPropertyChanged(nameof(IsToGroupNone));
                OnPropertyChanged(nameof(IsToGroupSelect));
                OnPropertyChanged(nameof(IsToGroupNew));
                RefreshButtons();
            }
        }

        public bool IsToGroupNone
        {
            get { return deviceToGroup == DeviceToGroupEnum.None; }
            set { if (value) DeviceToGroup = DeviceToGroupEnum.None; }
        }

        public bool IsToGroupSelect
        {
            get { return deviceToGroup == DeviceToGroupEnum.Select; }
            set { if (value) DeviceToGroup = DeviceToGroupEnum.Select; }
        }

        public bool IsToGroupNew
        {
            get { return deviceToGroup == DeviceToGroupEnum.New; }
            set { if (value) DeviceToGroup = DeviceToGroupEnum.New; }
        }

        /// <summary>The root's groups to pick from.</summary>
        public List<DevicesGroupViewModel> Groups
        {
            get { return root.GetGroups(); }
        }

        public DevicesGroupViewModel SelectedGroup
        {
            get { return selectedGroup; }
            set { selectedGroup = value; OnPropertyChanged(nameof(SelectedGroup)); RefreshButtons(); }
        }

        /// <summary>The name of the new group.</summary>
        public string NewGroupName
        {
            get { return newGroupName; }
            set { newGroupName = value; OnPropertyChanged(nameof(NewGroupName)); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The wizard of root (the devices' root or a group); state New asks for a group at the end.
        /// </summary>
        public DeviceDetailViewModel(DevicesRootViewModel root, DeviceDetailStateEnum state)
            : this(root, state, () => root.RemoveTabItem(DesktopItemTypeEnum.AddDevice))
        {
        }

        /// <summary>
        /// The wizard that edits a device's connection (state Edit, in the device's EditDevice tab),
        /// with the device's type and connection filled in.
        /// </summary>
        public DeviceDetailViewModel(DeviceViewModel device)
            : this(ManageDeviceViewModelContainer.Instance.Devices, DeviceDetailStateEnum.Edit, () => device.RemoveTabItem(DesktopItemTypeEnum.EditDevice))
        {
            editedDevice = device;
            DeviceType = device.CommunicationIdent.DevType;
            switch (device.CommunicationIdent.ConnIdent)
            {
                case ConnectionIdentTcpUdpBase tcp:
                    IsTcpIpConnection = true;
                    Address = tcp.Address;
                    Port = tcp.Port;
                    break;
                case ConnectionIdentSerial serial:
                    IsSerialConnection = true;
                    ComPort = serial.ComPort;
                    SerialAddress = serial.Address;
                    break;
                case ConnectionIdentUSB _:
                    IsUsbConnection = true;
                    SelectedUsbDevice = device.CommunicationIdent;
                    break;
            }
            CurrentPage = connectionPage;
        }

        private DeviceDetailViewModel(DevicesRootViewModel root, DeviceDetailStateEnum state, Action cancel)
            : base(cancel)
        {
            this.root = root;
            this.state = state;
            newGroupName = StrLocal.FixMainDeviceGroupName;

            typePage = new TypePnl() { DataContext = this };
            connectionPage = new ConnectionPnl() { DataContext = this };
            usbPage = new USBPnl() { DataContext = this };
            serialPage = new SerialPortPnl() { DataContext = this };
            tcpIpPage = new TcpIpPnl() { DataContext = this };
            groupsPage = new GroupsPnl() { DataContext = this };

            CurrentPage = typePage;
        }

        #endregion

        #region Methods

        public override void NextPage()
        {
            if (CurrentPage == typePage)
                CurrentPage = connectionPage;
            else if (CurrentPage == connectionPage)
            {
                if (isUsbConnection)
                    RefreshUsbDevices();
                CurrentPage = isUsbConnection ? usbPage : (isSerialConnection ? serialPage : tcpIpPage);
            }
            else
                CurrentPage = groupsPage;
        }

        public override void BackPage()
        {
            if (CurrentPage == groupsPage)
                CurrentPage = isUsbConnection ? usbPage : (isSerialConnection ? serialPage : tcpIpPage);
            else if (CurrentPage == connectionPage)
                CurrentPage = typePage;
            else if (CurrentPage != typePage)
                CurrentPage = connectionPage;
        }

        /// <summary>
        /// Fills USBPnl's list with the devices that the service finds, the device picked staying
        /// picked; where the service can't answer, the list stays empty and the user is told why.
        /// </summary>
        private void RefreshUsbDevices()
        {
            UsbDevices.Clear();
            try
            {
                CommServiceClient client = new CommServiceClient();
                client.Open();
                foreach (DeviceIdent device in client.GetUSBDevices())
                    UsbDevices.Add(device);
                client.Close();
            }
            catch (Exception e)
            {
                ExcExplorer exception = new ExcExplorer(e);
                FileLog.Instance.Append(LogTypeEnum.Error, StrLocal.FixMainLoggingGetDeviceErrorInRefreshUSBDevices + exception.FullDebug);
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, StrLocal.FixMainTabHeaderAddDevice, StrLocal.ErrorGetUSBDevs + exception.UserMessage);
            }
            SelectedUsbDevice = UsbDevices.FirstOrDefault(d => selectedUsbDevice != null && d.ConnIdent.EqualsConn(selectedUsbDevice.ConnIdent));
        }

        /// <summary>
        /// The idents of the devices to add: the devices picked in the TCP/IP list, else the address
        /// typed; the port and address of a serial line; the device picked in the USB list.
        /// </summary>
        private List<DeviceIdent> GetDeviceIdents()
        {
            List<DeviceIdent> idents = new List<DeviceIdent>();
            if (isTcpIpConnection)
            {
                if (connTcpIpSelectItemList.Count > 0)
                    idents.AddRange(connTcpIpSelectItemList.Select(s => s.DeviceIdent));
                else if (!string.IsNullOrWhiteSpace(address))
                    idents.Add(new DeviceIdent() { ConnIdent = new ConnectionIdentTCPIP() { Address = address.Trim(), Port = port } });
            }
            else if (isSerialConnection && !string.IsNullOrEmpty(comPort))
                idents.Add(new DeviceIdent() { ConnIdent = new ConnectionIdentSerial() { ComPort = comPort, Address = serialAddress } });
            else if (isUsbConnection && selectedUsbDevice != null)
                idents.Add(new DeviceIdent() { ConnIdent = selectedUsbDevice.ConnIdent, SerialNumber = selectedUsbDevice.SerialNumber });
            return idents;
        }

        /// <summary>
        /// Adds the devices to the root, the group picked or a new group, writes the tree's devices
        /// to the settings, closes the wizard and selects the (last) device added. Editing moves the
        /// device to the connection (it is pinged there), writes the tree and closes the wizard.
        /// </summary>
        public override void Finish()
        {
            List<DeviceIdent> idents = GetDeviceIdents();
            if (idents.Count == 0 || deviceType == null)
                return;

            if (state == DeviceDetailStateEnum.Edit)
            {
                editedDevice.ChangeConnection(idents[0].ConnIdent);
                ManageDeviceViewModelContainer.Instance.Devices.SaveOptions();
                editedDevice.RemoveTabItem(DesktopItemTypeEnum.EditDevice);
                return;
            }

            RootViewModel target = root;
            if (state == DeviceDetailStateEnum.New)
            {
                if (deviceToGroup == DeviceToGroupEnum.Select && selectedGroup != null)
                    target = selectedGroup;
                else if (deviceToGroup == DeviceToGroupEnum.New)
                {
                    DevicesGroupViewModel group = new DevicesGroupViewModel() { Title = newGroupName };
                    root.AddItemVM(group);
                    target = group;
                }
            }

            DeviceViewModel device = null;
            foreach (DeviceIdent ident in idents)
            {
                ident.DevType = deviceType.Value;
                device = DevicesRootViewModel.CreateDeviceViewModel(ident);
                DeviceModel found = connTcpIpSelectItemList.FirstOrDefault(f => f.DeviceIdent == ident);
                device.Desc = string.IsNullOrEmpty(description) && found != null ? found.Description : description;
                device.SerialNumber = ident.SerialNumber;
                target.AddItemVM(device);
            }

            ManageDeviceViewModelContainer.Instance.Devices.SaveOptions();

            root.RemoveTabItem(DesktopItemTypeEnum.AddDevice);
            target.IsExpanded = true;
            device.IsSelected = true;
        }

        #endregion
    }
}
