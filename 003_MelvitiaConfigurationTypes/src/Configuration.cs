using System;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Base of every device configuration. Its sub-objects store their changes only while it is
    /// in edit mode, and each stored change stamps TimeOfLastPropertyChanged.
    /// </summary>
    public abstract class Configuration : ModelBase
    {
        #region Properties
        /// <summary>
        /// Firmware version of the device the configuration belongs to.
        /// </summary>
        public FirmwareMelvitiaType Firmware { get; set; }

        /// <summary>
        /// Serial number of the device.
        /// </summary>
        public SerialNumberType SerialNumber { get; set; }

        /// <summary>
        /// Device kind, the model within its family.
        /// </summary>
        public int Kind { get; set; }

        /// <summary>
        /// The user's name for the device.
        /// </summary>
        public string DeviceDescription { get; set; }

        /// <summary>
        /// The device's clock when the configuration was read.
        /// </summary>
        public DateTime TimeClock { get; set; }

        /// <summary>
        /// The computer's clock at the moment TimeClock was read.
        /// </summary>
        public DateTime RelatedSystemTimeClock { get; set; }

        /// <summary>
        /// When a sub-object last stored a changed value.
        /// </summary>
        public DateTime TimeOfLastPropertyChanged { get; set; }

        /// <summary>
        /// True (the default) while changes may be stored; false shows the configuration
        /// read-only.
        /// </summary>
        public bool IsEditMode { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// An empty configuration in edit mode.
        /// </summary>
        protected Configuration()
        {
            Firmware = new FirmwareMelvitiaType();
            SerialNumber = new SerialNumberType();
            IsEditMode = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs edit in edit mode, readOnly otherwise.
        /// </summary>
        public void FuncIsEditMode(Action edit, Action readOnly)
        {
            if (IsEditMode)
                edit();
            else
                readOnly();
        }

        /// <summary>
        /// Whether writing conf in place of this configuration needs the device's records erased.
        /// </summary>
        public virtual bool IsNeedEraseRecord(Configuration conf)
        {
            return false;
        }
        #endregion
    }
}
