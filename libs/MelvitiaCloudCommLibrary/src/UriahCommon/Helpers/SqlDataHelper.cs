using UriahCommon.Enums;

namespace UriahCommon.Helpers
{
    /// <summary>
    /// The cloud's ids of its enumerations.
    /// </summary>
    public static class SqlDataHelper
    {
        #region Methods

        /// <summary>
        /// The cloud's id of a device series: its series are numbered from 1 in the enumeration's
        /// order.
        /// </summary>
        public static int EnumToSerieId(DeviceSerieEnum serie)
        {
            return (int)serie + 1;
        }

        #endregion
    }
}
