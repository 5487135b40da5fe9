/*
 * Holds device terminal settings for a configuration: LCD and keypad switches, button actions, LCD
 * activity and intensity, and a list of screens. The scalar settings live in the base class's
 * named dictionaries, with reads going straight to them and writes going through Setter.
 * ScreenPreferences is an ordinary property holding its own collection.
 */
using System.Collections.ObjectModel;

namespace Melvitia.Configuration.Types.ULogger
{
    public class DeviceTerminal : OnConfigurationModelBase
    {
        public bool LCDEnabled { get { return boolMembers["LCDEnabled"]; } set { Setter("LCDEnabled", value); } }
        public bool KeypadEnabled { get { return boolMembers["KeypadEnabled"]; } set { Setter("KeypadEnabled", value); } }
        public bool LCDAuto { get { return boolMembers["LCDAuto"]; } set { Setter("LCDAuto", value); } }
        public bool ShowMinMaxWhenLCDAuto { get { return boolMembers["ShowMinMaxWhenLCDAuto"]; } set { Setter("ShowMinMaxWhenLCDAuto", value); } }
        public bool SwitchOnDeviceByButton { get { return boolMembers["SwitchOnDeviceByButton"]; } set { Setter("SwitchOnDeviceByButton", value); } }
        public bool SwitchOffDeviceByButton { get { return boolMembers["SwitchOffDeviceByButton"]; } set { Setter("SwitchOffDeviceByButton", value); } }
        public bool MinMaxResetByButton { get { return boolMembers["MinMaxResetByButton"]; } set { Setter("MinMaxResetByButton", value); } }
        /// <summary>
        /// Both enums are stored as raw bytes and cast on each read and write.
        /// </summary>
        public LCDActivityEnum LCDActivity { get { return (LCDActivityEnum)byteMembers["LCDActivity"]; } set { Setter("LCDActivity", (byte)value); } }
        public LCDIntensityEnum LCDIntensity { get { return (LCDIntensityEnum)byteMembers["LCDIntensity"]; } set { Setter("LCDIntensity", (byte)value); } }
        /// <summary>
        /// This property is not kept in the member dictionaries, so replacing the collection
        /// bypasses Setter.
        /// </summary>
        public ObservableCollection<DeviceScreen> ScreenPreferences { get; set; }

        #region Constructor
        /// <summary>
        /// Calls InitializeMembers so every key exists before any property getter looks it up.
        /// </summary>
        public DeviceTerminal(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            InitializeMembers();
        }
        #endregion
        #region private function
        private void InitializeMembers()
        {
            // Every on/off terminal switch defaults to enabled.
            boolMembers.Add("LCDEnabled", true);
            boolMembers.Add("KeypadEnabled", true);
            boolMembers.Add("LCDAuto", true);
            boolMembers.Add("ShowMinMaxWhenLCDAuto", true);
            boolMembers.Add("SwitchOnDeviceByButton", true);
            boolMembers.Add("SwitchOffDeviceByButton", true);
            boolMembers.Add("MinMaxResetByButton", true);

            // These raw byte defaults are read back through the enum casts in LCDActivity and
            // LCDIntensity.
            byteMembers.Add("LCDActivity", 1);
            byteMembers.Add("LCDIntensity", 8);

            // The screen list starts out empty.
            ScreenPreferences = new ObservableCollection<DeviceScreen>();
        }
        #endregion
    }
}
