using System.Collections.Generic;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Types;

namespace Melvitia.Display.Models
{
    /// <summary>
    /// What a display shows of one device: the device's configuration (which tells how to read
    /// its values), its shared settings and the channels shown.
    /// </summary>
    public class DeviceDisplaySettingsModel : ModelBase
    {
        #region Properties
        /// <summary>
        /// The settings shared by every display of the device.
        /// </summary>
        public SharedDeviceDisplaySettingsModel SharedSettings { get; private set; }

        /// <summary>
        /// Type of the device.
        /// </summary>
        public DevType DevType { get; private set; }

        /// <summary>
        /// Configuration of the device, null until it is read.
        /// </summary>
        public Configuration.Types.Configuration Configuration { get; set; }

        /// <summary>
        /// Numbers of the channels shown; empty on the device's own display, which shows them all.
        /// </summary>
        public List<byte> Channels { get; set; }

        /// <summary>
        /// Numbers of the channels drawn in the graph.
        /// </summary>
        public List<byte> ChannelsIsVisibleGraph { get; set; }

        /// <summary>
        /// Numbers of the inputs shown as a dashboard.
        /// </summary>
        public List<byte> InputsAsDashBoard { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The channels of a device of devType with its shared settings and configuration.
        /// </summary>
        public DeviceDisplaySettingsModel(SharedDeviceDisplaySettingsModel sharedSettings, DevType devType,
            Configuration.Types.Configuration configuration, List<byte> channels)
        {
            SharedSettings = sharedSettings;
            DevType = devType;
            Configuration = configuration;
            Channels = channels;
            ChannelsIsVisibleGraph = new List<byte>();
            InputsAsDashBoard = new List<byte>();
        }
        #endregion
    }
}
