/*
 * Holds an SgxSensor's settings: the base device properties plus a model that chooses simple or
 * advanced configuration. Clone and CopyFrom extend the base versions, so a clone owns its own
 * copy of that model.
 */
using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the properties to configure an SgxSensor: simple or advanced configuration.
    /// </summary>
    [Serializable]
    public class SgxSensorPropertiesModel : DevicePropertiesModel
    {
        public HasSimpleConfigurationModel HasSimpleConfModel { get; set; }

        public SgxSensorPropertiesModel()
        {
            HasSimpleConfModel = new HasSimpleConfigurationModel();
        }

        /// <summary>
        /// base.Clone must return this runtime type for the cast to work; the configuration model
        /// is then cloned separately, so it isn't shared.
        /// </summary>
        public override Object Clone()
        {
            SgxSensorPropertiesModel clone = (SgxSensorPropertiesModel)base.Clone();
            clone.HasSimpleConfModel = (HasSimpleConfigurationModel)HasSimpleConfModel.Clone();
            return clone;
        }

        /// <summary>
        /// A model of another type throws InvalidCastException at the cast, after the base part has
        /// already been copied.
        /// </summary>
        internal override void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            base.CopyFrom(devicePropertiesModel);
            HasSimpleConfModel.CopyFrom(((SgxSensorPropertiesModel)devicePropertiesModel).HasSimpleConfModel);
        }
    }
}
