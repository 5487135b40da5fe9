/*
 * Wraps one discovered device's identity and type id for the device-detail view. It keeps a list
 * of TCP/IP endpoints, seeded with the device's own connection when that connection is TCP/IP.
 * Selecting a MyEndpoint in that list makes it the device's connection identity, announces the
 * change through property notification and fires ChangeConnIdentEvent.
 */
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.Types;
using Melvitia.Turtle.Main.Resources;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Melvitia.Turtle.Main.Models.DeviceDetailModels
{
    public class DeviceModel : ModelBase
    {
        public Action ChangeConnIdentEvent;

        private bool _isExpanded = false;

        #region Properties

        private bool ethernetEnabled;
        public bool EthernetEnabled
        {
            get => ethernetEnabled;
            set
            {
                ethernetEnabled = value;
                OnPropertyChanged(nameof(EthernetEnabled));
            }
        }

        private string description;
        public int? DeviceSN
        {
            get => deviceSN;
            set { deviceSN = value; OnPropertyChanged(nameof(DeviceSN)); }
        }

        public string Description
        {
            get => description;
            set { description = value; OnPropertyChanged(nameof(Description)); }
        }
        private int? deviceSN;

        public ushort TypeID
        {
            get => typeID;
            set { typeID = value; OnPropertyChanged(nameof(TypeID)); }
        }
        private ushort typeID;

        /// <summary>
        /// Earth600torr reached over TCP shows as the LAN adapter label, a slash, then the type
        /// name; Plc shows only the LAN adapter label; every other device shows the type name
        /// looked up from TypeID.
        /// </summary>
        public string Type =>
            DeviceIdent.DevType == DevType.Earth600torr && DeviceIdent.ConnIdent.PhysicalLayer == PhysicalLayerEnum.TCP
                ? $"{StrLocal.FixMainDeviceDetailLanAdapter}/{TurtleConsts.Instance.DeviceTypesNames.GetName(TypeID)}"
                : (DeviceIdent.DevType == DevType.Plc ? StrLocal.FixMainDeviceDetailLanAdapter : TurtleConsts.Instance.DeviceTypesNames.GetName(TypeID));

        public ObservableCollection<ConnectionIdentTCPIP> Endpoints { get; private set; }

        /// <summary>
        /// Refreshed from Endpoints_CollectionChanged on every add or remove, so bindings see it
        /// change.
        /// </summary>
        public bool IsMoreEndpoints => Endpoints.Count > 1;


        public DeviceIdent DeviceIdent { get; private set; }




        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        #endregion

        public DeviceModel(DeviceIdent aDeviceIdent, ushort aTypeID)
        {
            DeviceIdent = aDeviceIdent;
            TypeID = aTypeID;

            // The handler is attached before the first Add, so the seeded endpoint gets its
            // selection hook too. A non-TCP/IP connection leaves the list empty.
            Endpoints = new ObservableCollection<ConnectionIdentTCPIP>();
            Endpoints.CollectionChanged += Endpoints_CollectionChanged;
            // The seeded endpoint starts selected, but IsSelected is set in the initializer before
            // the endpoint reaches the list, so no selection event fires and ConnIdent stays as
            // given.
            if (aDeviceIdent.ConnIdent is ConnectionIdentTCPIP connTCPIP)
            {
                Endpoints.Add(new MyEndpoint()
                {
                    Address = connTCPIP.Address,
                    MACAddress = connTCPIP.MACAddress,
                    DeviceSN = aDeviceIdent.SerialNumberInfo,
                    IsSelected = true
                });
            }
        }


        /// <summary>
        /// Hooks and unhooks only MyEndpoint items; any other ConnectionIdentTCPIP in the list is
        /// shown but never becomes the connection identity.
        /// </summary>
        private void Endpoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is MyEndpoint endpoint)
                    {
                        endpoint.PropertyChanged += Endpoint_PropertyChanged;
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is MyEndpoint endpoint)
                    {
                        endpoint.PropertyChanged -= Endpoint_PropertyChanged;
                    }
                }
            }

            OnPropertyChanged(nameof(IsMoreEndpoints));
        }

        /// <summary>
        /// Reacts only when an endpoint becomes selected; deselection is ignored, and other
        /// endpoints are not deselected here.
        /// </summary>
        private void Endpoint_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MyEndpoint.IsSelected))
                return;

            if(sender is MyEndpoint endpoint && endpoint.IsSelected)
            {
                if (endpoint.IsSelected)
                {
                    // DeviceIdent is changed in place, not replaced, so the property change for
                    // DeviceIdent is raised by hand.
                    DeviceIdent.ConnIdent = endpoint;
                    OnPropertyChanged(nameof(DeviceIdent));

                    ChangeConnIdentEvent?.Invoke();
                }
            }
        }


    }
}
