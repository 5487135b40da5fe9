using UriahCommon.Enums;

namespace UriahCommon.VM
{
    /// <summary>
    /// The answer to a device's rights: the device's id in the cloud (none when the cloud doesn't
    /// know it for the account) and the account's rights on it.
    /// </summary>
    public class DeviceRightsVM
    {
        #region Properties

        /// <summary>
        /// The device's id in the cloud.
        /// </summary>
        public int? DeviceId { get; set; }

        /// <summary>
        /// The account's rights on the device.
        /// </summary>
        public DeviceRightsEnum DeviceRights { get; set; }

        #endregion
    }
}
