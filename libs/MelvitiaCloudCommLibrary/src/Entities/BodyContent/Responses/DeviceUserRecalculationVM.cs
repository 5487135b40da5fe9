using MelvitiaCloudCommLibrary.API;

namespace MelvitiaCloudCommLibrary.Entities.BodyContent.Responses
{
    /// <summary>
    /// The user recalculation that the cloud keeps for a device (how its measured values are
    /// recalculated for the user), sent and read back as a whole.
    /// </summary>
    public class DeviceUserRecalculationVM : DeviceIdentVM
    {
        #region Properties

        /// <summary>
        /// The recalculation as the cloud keeps it.
        /// </summary>
        public string UserRecalculation { get; set; }

        #endregion
    }
}
