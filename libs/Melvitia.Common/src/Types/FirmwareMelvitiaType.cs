namespace Melvitia.Types
{
    /// <summary>
    /// A device's firmware: its two version bytes, hardware ident and communication API version.
    /// </summary>
    public class FirmwareMelvitiaType : FourBytesType
    {
        #region Constructors
        public FirmwareMelvitiaType()
        {
        }

        public FirmwareMelvitiaType(byte version0, byte version1, byte hwId, byte swApi)
        {
            Data[0] = version0;
            Data[1] = version1;
            Data[2] = hwId;
            Data[3] = swApi;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Hardware ident of the device (Data[2]).
        /// </summary>
        public byte HWId
        {
            get { return Data[2]; }
            set { Data[2] = value; }
        }

        /// <summary>
        /// Version of the device's communication API (Data[3]).
        /// </summary>
        public byte SWApi
        {
            get { return Data[3]; }
        }
        #endregion
    }
}
