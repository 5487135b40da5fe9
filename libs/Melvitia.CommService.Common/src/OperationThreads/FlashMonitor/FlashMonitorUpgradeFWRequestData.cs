using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.FlashMonitor
{
    /// <summary>
    /// Upgrading the firmware of a device in its flash monitor.
    /// </summary>
    [DataContract]
    public class FlashMonitorUpgradeFWRequestData : OpRequestData
    {
        /// <summary>
        /// The firmware image, as its file holds it.
        /// </summary>
        [DataMember]
        public byte[] Data { get; set; }
    }
}
