namespace Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol
{
    /// <summary>
    /// Turns EEPROM ranges into page masks.
    /// </summary>
    public static class EepromSectionPagesHelper
    {
        #region Constants
        /// <summary>
        /// Pages in one section.
        /// </summary>
        public const int PagesPerSection = 8;
        #endregion

        #region Methods
        /// <summary>
        /// Mask of the pages in sections: bit n stands for page n + 1.
        /// </summary>
        public static ulong GetPageFlags(this EepromSectionsEnum sections)
        {
            switch (sections)
            {
                case EepromSectionsEnum.page1_4:
                    return FirstPages(4);
                case EepromSectionsEnum.section14:
                    return FirstPages(4 * PagesPerSection);
                default:
                    return FirstPages(6 * PagesPerSection);
            }
        }

        private static ulong FirstPages(int count)
        {
            return (1UL << count) - 1;
        }
        #endregion
    }
}
