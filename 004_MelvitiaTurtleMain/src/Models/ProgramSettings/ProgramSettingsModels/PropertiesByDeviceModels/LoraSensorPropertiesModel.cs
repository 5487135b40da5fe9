using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with all the necessary properties to configure a <see cref="Configuration.CommHandling.LoraBasicDevice"/>.
    /// </summary>
    [Serializable]
    public class LoraSensorPropertiesModel : DevicePropertiesModel
    {
        /// <summary>
        /// Gets the properties to config display settings.
        /// </summary>
        public DeviceDisplaySettingsModel DisplaySettingsModel { get; set; }

        /// <summary>
        /// Gets the properties to advanced/simple configuration.
        /// </summary>
        public HasSimpleConfigurationModel HasSimpleConfModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoraSensorPropertiesModel"/>.
        /// </summary>
        public LoraSensorPropertiesModel()
        {
            DisplaySettingsModel = new DeviceDisplaySettingsModel();
            HasSimpleConfModel = new HasSimpleConfigurationModel();
        }

        /// <summary>Clone this object.</summary>
        /// <returns>Returns deep copy of this object.</returns>

        public override Object Clone()
        {
            // The base clone covers the connection settings, and both nested models are then
            // cloned so none is shared.
            LoraSensorPropertiesModel clone = (LoraSensorPropertiesModel)base.Clone();

            clone.DisplaySettingsModel = (DeviceDisplaySettingsModel)DisplaySettingsModel.Clone();

            clone.HasSimpleConfModel = (HasSimpleConfigurationModel)HasSimpleConfModel.Clone();

            return clone;
        }

        /// <summary>
        /// The source must be a LoraSensorPropertiesModel. Otherwise the cast yields null and the
        /// following copy fails.
        /// </summary>
        internal override void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            base.CopyFrom(devicePropertiesModel);
            LoraSensorPropertiesModel loraSensorPropertiesModel = (devicePropertiesModel as LoraSensorPropertiesModel);
            DisplaySettingsModel.CopyFrom(loraSensorPropertiesModel.DisplaySettingsModel);
            HasSimpleConfModel.CopyFrom(loraSensorPropertiesModel.HasSimpleConfModel);
        }
    }
}
