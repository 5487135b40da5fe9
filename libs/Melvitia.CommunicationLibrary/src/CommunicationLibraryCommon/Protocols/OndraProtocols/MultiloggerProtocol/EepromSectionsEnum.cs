namespace Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol
{
    /// <summary>
    /// Ranges of a multilogger's EEPROM an operation reads or writes. The EEPROM holds 64 pages of
    /// 1 KB; a section is 8 pages.
    /// </summary>
    public enum EepromSectionsEnum
    {
        /// <summary>Pages 1 to 4.</summary>
        page1_4,
        /// <summary>Sections 1 to 4.</summary>
        section14,
        /// <summary>Sections 1 to 6.</summary>
        section1_6
    }
}
