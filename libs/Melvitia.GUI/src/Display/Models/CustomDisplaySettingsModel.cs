using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// Settings of a custom display: its name and the devices whose channels it shows.
    /// </summary>
    public class CustomDisplaySettingsModel : DisplaySettingsModel
    {
        #region Variables
        private string name;
        #endregion

        #region Properties
        /// <summary>The name of the display.</summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>The devices shown, each with its channels.</summary>
        public List<DeviceDisplaySettingsModel> Devices { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A custom display of no device yet, with the graph range graphRange.
        /// </summary>
        public CustomDisplaySettingsModel(int graphRange) : base(graphRange)
        {
            Devices = new List<DeviceDisplaySettingsModel>();
        }
        #endregion

        #region Methods
        /// <summary>Adds a device with its channels.</summary>
        public void AddDeviceCustomDisplaySettingsModel(DeviceDisplaySettingsModel deviceSettings)
        {
            Devices.Add(deviceSettings);
        }

        /// <summary>Removes a device.</summary>
        public void RemoveDeviceCustomDisplaySettingsModel(DeviceDisplaySettingsModel deviceSettings)
        {
            Devices.Remove(deviceSettings);
        }

        /// <summary>
        /// The device of the serial number (the decimal value of its BCD serial number), or null.
        /// </summary>
        public DeviceDisplaySettingsModel GetDeviceDisplaySettingsModel(int serialNumber)
        {
            return Devices.FirstOrDefault(d => d.Configuration != null && d.Configuration.SerialNumber.ToBCDInt() == serialNumber);
        }

        /// <summary>Tells the display that its devices or channels changed.</summary>
        public void InvokeChangeSettingsEvent()
        {
            ChangeSettingsEvent?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Events
        /// <summary>The devices or channels of the display changed.</summary>
        public event EventHandler ChangeSettingsEvent;
        #endregion
    }
}
