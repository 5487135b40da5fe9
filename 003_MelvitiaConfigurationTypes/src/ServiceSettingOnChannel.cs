/*
 * Holds the six values of a channel's two-point adjustment as floats in the base's dictionary, set
 * through the base Setter like every configuration part. K and Q are stored like the points, and
 * nothing here derives them from the points, so whoever changes a point must set K and Q to match.
 */
namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Two-point adjustment of a channel: the raw ADC reading and the true value at points A and
    /// B, and the line value = K * raw + Q drawn through them.
    /// </summary>
    public class ServiceSettingOnChannel : OnConfigurationModelBase
    {
        #region Constants
        private const string POINT_A_ADC = "PointAADC";
        private const string POINT_B_ADC = "PointBADC";
        private const string POINT_A_VALUE = "PointAValue";
        private const string POINT_B_VALUE = "PointBValue";
        private const string CALIB_CONST_K = "CalibConstK";
        private const string CALIB_CONST_Q = "CalibConstQ";
        #endregion

        #region Properties
        public float PointAADC { get { return floatMembers[POINT_A_ADC]; } set { Setter(POINT_A_ADC, value); } }
        public float PointBADC { get { return floatMembers[POINT_B_ADC]; } set { Setter(POINT_B_ADC, value); } }
        public float PointAValue { get { return floatMembers[POINT_A_VALUE]; } set { Setter(POINT_A_VALUE, value); } }
        public float PointBValue { get { return floatMembers[POINT_B_VALUE]; } set { Setter(POINT_B_VALUE, value); } }
        /// <summary>
        /// For A at raw 100 with value 0 and B at raw 1100 with value 50, the line gives K = 50 /
        /// 1000 = 0.05 and Q = 0 - 0.05 * 100 = -5.
        /// </summary>
        public float CalibConstK { get { return floatMembers[CALIB_CONST_K]; } set { Setter(CALIB_CONST_K, value); } }
        public float CalibConstQ { get { return floatMembers[CALIB_CONST_Q]; } set { Setter(CALIB_CONST_Q, value); } }
        #endregion

        #region Constructors
        public ServiceSettingOnChannel(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            // All six start at 0, so until they are set, K and Q map every raw reading to 0.
            floatMembers.Add(POINT_A_ADC, 0);
            floatMembers.Add(POINT_B_ADC, 0);
            floatMembers.Add(POINT_A_VALUE, 0);
            floatMembers.Add(POINT_B_VALUE, 0);
            floatMembers.Add(CALIB_CONST_K, 0);
            floatMembers.Add(CALIB_CONST_Q, 0);
        }
        #endregion
    }
}
