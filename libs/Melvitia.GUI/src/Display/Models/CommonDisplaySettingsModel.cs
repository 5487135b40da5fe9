using System.Collections.Generic;
using Melvitia.Types;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// Settings of a device's own display, which shows all its channels.
    /// </summary>
    public class CommonDisplaySettingsModel : DisplaySettingsModel
    {
        #region Properties
        /// <summary>
        /// The device shown.
        /// </summary>
        public DeviceDisplaySettingsModel DeviceDisplaySettingsModel { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The own display of a device of devType with its shared settings and configuration.
        /// </summary>
        public CommonDisplaySettingsModel(SharedDeviceDisplaySettingsModel sharedSettings, DevType devType, int graphRange,
            Configuration.Types.Configuration configuration) : base(graphRange)
        {
            DeviceDisplaySettingsModel = new DeviceDisplaySettingsModel(sharedSettings, devType, configuration, new List<byte>());
        }
        #endregion
    }
}
