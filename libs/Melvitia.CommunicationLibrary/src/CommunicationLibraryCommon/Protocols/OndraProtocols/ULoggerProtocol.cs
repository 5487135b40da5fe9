using System;

namespace Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols
{
    /// <summary>
    /// Protocol of the ULogger family.
    /// </summary>
    public static class ULoggerProtocol
    {
        /// <summary>
        /// Parts of a ULogger's memory an operation reads or writes, combined as flags.
        /// </summary>
        [Flags]
        public enum MemSectionsEnum
        {
            /// <summary>Device information (type, firmware, serial number).</summary>
            DEVINFO = 0x01,
            /// <summary>The configuration.</summary>
            Cfg = 0x02,
            /// <summary>The factory backup of the configuration.</summary>
            ConfigurationBackup = 0x04,
            /// <summary>The configuration in 256-byte sections.</summary>
            Sect256 = 0x08,
            /// <summary>All sections below the saved-record area.</summary>
            All_Below_SavedRecord = 0x7E,
            /// <summary>All sections below the record area.</summary>
            All_BelowRecord = 0xFE
        }
    }
}
