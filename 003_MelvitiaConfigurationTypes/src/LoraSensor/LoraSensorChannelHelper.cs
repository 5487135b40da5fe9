using System;
using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.Types.LoraSensor
{
    /// <summary>
    /// Lookups on the LoRa sensors' kinds. The LoRa sensors are built on the sensor models of the
    /// SGX sensors, so a kind is one of SgxSensorDevices.
    /// </summary>
    public static class LoraSensorChannelHelper
    {
        #region Methods
        /// <summary>
        /// True when the kind names a sensor model this program knows the channels of.
        /// </summary>
        public static bool IsKnownKind(int kind)
        {
            return Enum.IsDefined(typeof(SgxSensorDevices), kind);
        }
        #endregion
    }
}
