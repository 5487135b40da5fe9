namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// What is connected to an input of a multilogger.
    /// </summary>
    public enum DeviceInputTypeEnum : byte
    {
        /// <summary>An analog signal.</summary>
        Analog,
        /// <summary>A binary (two-state) signal.</summary>
        Binary,
        /// <summary>A digital probe (DigiSond) on the MiniDin connector.</summary>
        MiniDin
    }

    /// <summary>
    /// An input of a multilogger that is set: its number (0 to 3), what is connected to it and
    /// its description.
    /// </summary>
    public class DeviceInput : OnConfigurationModelBase
    {
        #region Constants
        private const string NUMBER = "Number";
        private const string INPUT_TYPE = "InputType";
        private const string DESCRIPTION = "Description";
        #endregion

        #region Properties
        public byte Number { get { return byteMembers[NUMBER]; } set { Setter(NUMBER, value); } }
        public DeviceInputTypeEnum InputType { get { return (DeviceInputTypeEnum)byteMembers[INPUT_TYPE]; } set { Setter(INPUT_TYPE, (byte)value); } }
        public string Description { get { return stringMembers[DESCRIPTION]; } set { Setter(DESCRIPTION, value); } }

        /// <summary>
        /// True when a digital probe is connected, the only kind of input the service adjusts.
        /// </summary>
        public bool IsInputTypeMiniDin
        {
            get { return InputType == DeviceInputTypeEnum.MiniDin; }
        }
        #endregion

        #region Constructors
        public DeviceInput(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            byteMembers.Add(NUMBER, 0);
            byteMembers.Add(INPUT_TYPE, (byte)DeviceInputTypeEnum.Analog);
            stringMembers.Add(DESCRIPTION, "");
        }
        #endregion
    }
}
