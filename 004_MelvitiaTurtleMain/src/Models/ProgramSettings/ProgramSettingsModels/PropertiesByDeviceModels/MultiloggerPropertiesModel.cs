/*
 * Holds a Multilogger's settings: the base device properties plus a display-settings model. Clone
 * and CopyFrom run the base version first, then handle the display settings so that they are
 * neither shared nor left out.
 */
using System;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels
{
    /// <summary>
    /// Model with the properties to configure a Multilogger: its display settings.
    /// </summary>
    [Serializable]
    public class MultiloggerPropertiesModel : DevicePropertiesModel
    {
        public DeviceDisplaySettingsModel DisplaySettingsModel { get; set; }

        public MultiloggerPropertiesModel()
        {
            DisplaySettingsModel = new DeviceDisplaySettingsModel();
        }

        /// <summary>
        /// The cast needs base.Clone to return an object of this runtime type; the display settings
        /// are then cloned separately, so the two objects don't share them.
        /// </summary>
        public override Object Clone()
        {
            MultiloggerPropertiesModel clone = (MultiloggerPropertiesModel)base.Clone();
            clone.DisplaySettingsModel = (DeviceDisplaySettingsModel)DisplaySettingsModel.Clone();
            return clone;
        }

        /// <summary>
        /// The argument must be a MultiloggerPropertiesModel; otherwise the cast throws
        /// InvalidCastException after the base part has already been copied.
        /// </summary>
        internal override void CopyFrom(DevicePropertiesModel devicePropertiesModel)
        {
            base.CopyFrom(devicePropertiesModel);
            DisplaySettingsModel.CopyFrom(((MultiloggerPropertiesModel)devicePropertiesModel).DisplaySettingsModel);
        }
    }
}
