/*
 * Holds an RS logger's settings: the base device properties plus one model for temperature unit
 * and computed quantities. Clone and CopyFrom extend the base versions to cover that model, so a
 * clone owns its own copy and CopyFrom keeps the existing instance.
 */
using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the properties to configure an RS logger: temperature unit and computed
    /// quantities.
    /// </summary>
    [Serializable]
    public class RSloggerPropertiesModel : DevicePropertiesModel
    {
        public DeviceTempUnitAndCompQuantitySettModel DeviceTempUnitAndCompQuantitySettModel { get; set; }

        public RSloggerPropertiesModel()
        {
            DeviceTempUnitAndCompQuantitySettModel = new DeviceTempUnitAndCompQuantitySettModel();
        }

        /// <summary>
        /// The cast needs base.Clone to return this runtime type; the temperature and quantity
        /// model is then cloned separately, so it isn't shared.
        /// </summary>
        public override Object Clone()
        {
            RSloggerPropertiesModel clone = (RSloggerPropertiesModel)base.Clone();
            clone.DeviceTempUnitAndCompQuantitySettModel = (DeviceTempUnitAndCompQuantitySettModel)DeviceTempUnitAndCompQuantitySettModel.Clone();
            return clone;
        }

        /// <summary>
        /// A model of any other type makes the cast throw InvalidCastException, but only after
        /// base.CopyFrom has already changed this object.
        /// </summary>
        internal override void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            base.CopyFrom(devicePropertiesModel);
            DeviceTempUnitAndCompQuantitySettModel.CopyFrom(((RSloggerPropertiesModel)devicePropertiesModel).DeviceTempUnitAndCompQuantitySettModel);
        }
    }
}
