/*
 * Holds a U-Logger's settings: the base device properties plus two models, one for temperature
 * unit and computed quantities and one for simple or advanced configuration. Clone gives the copy
 * its own instance of each model. CopyFrom writes into the existing instances, so references held
 * to them stay valid.
 */
using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the properties to configure a U-Logger: temperature unit and computed
    /// quantities, simple or advanced configuration.
    /// </summary>
    [Serializable]
    public class UloggerPropertiesModel : DevicePropertiesModel
    {
        public DeviceTempUnitAndCompQuantitySettModel DeviceTempUnitAndCompQuantitySettModel { get; set; }
        public HasSimpleConfigurationModel HasSimpleConfModel { get; set; }

        public UloggerPropertiesModel()
        {
            DeviceTempUnitAndCompQuantitySettModel = new DeviceTempUnitAndCompQuantitySettModel();
            HasSimpleConfModel = new HasSimpleConfigurationModel();
        }

        /// <summary>
        /// The cast needs base.Clone to return this runtime type; without the two lines that
        /// follow, MemberwiseClone-style sharing would leave both objects pointing at the same
        /// nested models.
        /// </summary>
        public override Object Clone()
        {
            UloggerPropertiesModel clone = (UloggerPropertiesModel)base.Clone();
            clone.DeviceTempUnitAndCompQuantitySettModel = (DeviceTempUnitAndCompQuantitySettModel)DeviceTempUnitAndCompQuantitySettModel.Clone();
            clone.HasSimpleConfModel = (HasSimpleConfigurationModel)HasSimpleConfModel.Clone();
            return clone;
        }

        internal override void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            base.CopyFrom(devicePropertiesModel);
            // The argument is cast once and reused for both nested models; any other type throws
            // InvalidCastException here, after base.CopyFrom has already changed this object.
            UloggerPropertiesModel from = (UloggerPropertiesModel)devicePropertiesModel;
            DeviceTempUnitAndCompQuantitySettModel.CopyFrom(from.DeviceTempUnitAndCompQuantitySettModel);
            HasSimpleConfModel.CopyFrom(from.HasSimpleConfModel);
        }
    }
}
