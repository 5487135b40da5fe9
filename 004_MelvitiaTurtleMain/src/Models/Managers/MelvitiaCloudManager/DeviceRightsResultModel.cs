using UriahCommon.Enums;

namespace Melvitia.Turtle.Main.Models.Managers.MelvitiaCloudManager
{
    /// <summary>
    /// The result of asking the cloud for the signed-in account's rights on a device.
    /// </summary>
    public class DeviceRightsResultModel : CloudResultModel
    {
        #region Properties

        /// <summary>
        /// The device's id in the cloud (none when the cloud doesn't know it for the account).
        /// </summary>
        public int? DeviceId { get; set; }

        /// <summary>
        /// The account's rights on the device.
        /// </summary>
        public DeviceRightsEnum DeviceRights { get; set; }

        #endregion
    }
}
