/*
 * Models a two-line device screen as configuration data. Each DeviceScreenLine stores a channel ID
 * and a display mode in the base class's byte member table through Setter. DeviceScreen owns a top
 * line and a bottom line, and both are built with the same parent configuration.
 */
namespace Melvitia.Configuration.Types.ULogger
{
    public class DeviceScreenLine : OnConfigurationModelBase
    {
        public byte ChannelID
        {
            get { return byteMembers["ChannelID"]; }
            set { Setter("ChannelID", value); }
        }

        public ScreenLineMode Mode
        {
            // Mode is stored as a byte, so the getter casts it back. A byte with no matching
            // ScreenLineMode member is still returned as that raw number.
            get { return (ScreenLineMode)byteMembers["Mode"]; }
            set { Setter("Mode", (byte)value); }
        }

        private void InitializeMembers()
        {
            byteMembers.Add("ChannelID", 0);
            byteMembers.Add("Mode", (byte)ScreenLineMode.ScreenLineMode_NONE);
        }

        public DeviceScreenLine(Configuration aParentConf) : base(aParentConf)
        {
            InitializeMembers();
        }
    }

    public class DeviceScreen : OnConfigurationModelBase
    {
        public DeviceScreenLine LineTop { get; set; }
        public DeviceScreenLine LineBottom { get; set; }

        private void InitializeMembers()
        {
            LineTop = new DeviceScreenLine(parentConfiguration);
            LineBottom = new DeviceScreenLine(parentConfiguration);
        }

        public DeviceScreen(Configuration aParentConf): base(aParentConf)
        {
            InitializeMembers();
        }
    }
}
