/*
 * Holds one settings model for each of six device families and serializes them together. The
 * constructor fills all six, so every property starts non-null. Clone and CopyFrom go through the
 * same six families in turn, each time handing the work to that family's own Clone or CopyFrom. A
 * family added here needs a line in all three places, or it is shared by clones and skipped by
 * copies.
 */
using System;
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels;

namespace Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels
{
    /// <summary>
    /// The settings of each device family.
    /// </summary>
    [Serializable]
    public class PropertiesByDeviceModel : SerializedValidationModelBase
    {
        public UloggerPropertiesModel UloggerProperties { get; set; }
        public MultiloggerPropertiesModel MultiloggerProperties { get; set; }
        public RSloggerPropertiesModel RSloggerProperties { get; set; }
        public CommeterPropertiesModel CommeterProperties { get; set; }
        public LoraSensorPropertiesModel LoraSensorProperties { get; set; }
        public SgxSensorPropertiesModel SgxSensorProperties { get; set; }

        /// <summary>
        /// Each family gets a fresh model, so Clone and CopyFrom can call into all six without
        /// checking for null; setting a property to null later makes both methods throw
        /// NullReferenceException.
        /// </summary>
        public PropertiesByDeviceModel()
        {
            UloggerProperties = new UloggerPropertiesModel();
            MultiloggerProperties = new MultiloggerPropertiesModel();
            RSloggerProperties = new RSloggerPropertiesModel();
            CommeterProperties = new CommeterPropertiesModel();
            LoraSensorProperties = new LoraSensorPropertiesModel();
            SgxSensorProperties = new SgxSensorPropertiesModel();
        }

        /// <summary>
        /// Each family's settings are cloned, so the clone shares none of them.
        /// </summary>
        public override Object Clone()
        {
            // MemberwiseClone copies every field, including the six family references; the lines
            // below replace each one, so any reference member left out of this list stays shared
            // between the original and the clone.
            PropertiesByDeviceModel clone = (PropertiesByDeviceModel)MemberwiseClone();
            clone.UloggerProperties = (UloggerPropertiesModel)UloggerProperties.Clone();
            clone.MultiloggerProperties = (MultiloggerPropertiesModel)MultiloggerProperties.Clone();
            clone.RSloggerProperties = (RSloggerPropertiesModel)RSloggerProperties.Clone();
            clone.CommeterProperties = (CommeterPropertiesModel)CommeterProperties.Clone();
            clone.LoraSensorProperties = (LoraSensorPropertiesModel)LoraSensorProperties.Clone();
            clone.SgxSensorProperties = (SgxSensorPropertiesModel)SgxSensorProperties.Clone();
            return clone;
        }

        /// <summary>
        /// Copies into the existing family settings, so references held to them stay valid.
        /// </summary>
        public void CopyFrom(PropertiesByDeviceModel aFrom)
        {
            // aFrom and all its families must be non-null. Each call runs that family's CopyFrom
            // override, which casts its argument back to its own type; passing the matching
            // property keeps every cast valid.
            UloggerProperties.CopyFrom(aFrom.UloggerProperties);
            MultiloggerProperties.CopyFrom(aFrom.MultiloggerProperties);
            RSloggerProperties.CopyFrom(aFrom.RSloggerProperties);
            CommeterProperties.CopyFrom(aFrom.CommeterProperties);
            LoraSensorProperties.CopyFrom(aFrom.LoraSensorProperties);
            SgxSensorProperties.CopyFrom(aFrom.SgxSensorProperties);
        }
    }
}
