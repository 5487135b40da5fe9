using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>Model with all the necessary properties to configure a device.</summary>
    [Serializable]
    public class DevicePropertiesModel : SerializedValidationModelBase
    {
        /// <summary>
        /// Gets the properties to config connection of <see cref="Device.CommeterDevice"/>.
        /// </summary>
        public DeviceConnectionSettingsModel ConnectionSettingsModel { get; set; }

        /// <summary>Initializes a new instance of the <see cref="DevicePropertiesModel"/>.</summary>
        public DevicePropertiesModel()
        {
            ConnectionSettingsModel = new DeviceConnectionSettingsModel();
        }

        /// <summary>Clone this object.</summary>
        /// <returns>Returns deep copy of this object.</returns>
        public override Object Clone()
        {
            // The memberwise copy would share the connection model, so it is cloned separately.
            DevicePropertiesModel clone = (DevicePropertiesModel)MemberwiseClone();
            clone.ConnectionSettingsModel = (DeviceConnectionSettingsModel)ConnectionSettingsModel.Clone();
            return clone;
        }

        /// <summary>
        /// Derived models override this, call the base first, then copy their own parts.
        /// </summary>
        internal virtual void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            ConnectionSettingsModel.CopyFrom(devicePropertiesModel.ConnectionSettingsModel);
        }
    }
}
