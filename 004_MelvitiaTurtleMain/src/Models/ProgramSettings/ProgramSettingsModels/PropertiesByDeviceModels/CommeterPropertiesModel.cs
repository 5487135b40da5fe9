using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with all the necessary properties to configure a <see cref="Device.CommeterDevice"/>.
    /// </summary>
    [Serializable]
    public class CommeterPropertiesModel : DevicePropertiesModel
    {
        /// <summary>
        /// Gets the properties to config temperature units and computed quantities.
        /// </summary>
        public DeviceTempUnitAndCompQuantitySettModel DeviceTempUnitAndCompQuantitySettModel { get; set; }

        /// <summary>Initializes a new instance of the <see cref="CommeterPropertiesModel"/>.</summary>
        public CommeterPropertiesModel()
        {
            DeviceTempUnitAndCompQuantitySettModel = new DeviceTempUnitAndCompQuantitySettModel();
        }

        /// <summary>Clone this object.</summary>
        /// <returns>Returns deep copy of this object.</returns>
        public override Object Clone()
        {
            // The base clone already deep-copies the connection settings. Only the nested
            // temperature model still needs its own clone here.
            CommeterPropertiesModel clone = (CommeterPropertiesModel)base.Clone();
            clone.DeviceTempUnitAndCompQuantitySettModel = (DeviceTempUnitAndCompQuantitySettModel)this.DeviceTempUnitAndCompQuantitySettModel.Clone();
            return clone;
        }

        /// <summary>
        /// The source must be a CommeterPropertiesModel. Any other type yields null from the cast
        /// and fails at the next line.
        /// </summary>
        internal override void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            base.CopyFrom(devicePropertiesModel);
            CommeterPropertiesModel commeterPropertiesModel = (devicePropertiesModel as CommeterPropertiesModel);
            // The existing nested instance is filled in place rather than replaced, so references
            // to it held elsewhere stay valid.
            DeviceTempUnitAndCompQuantitySettModel.CopyFrom(commeterPropertiesModel.DeviceTempUnitAndCompQuantitySettModel);
        }
    }
}
