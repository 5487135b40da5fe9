using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Configuration of a multilogger: its inputs and the channels measured on them, the records'
    /// interval, the PIN that guards deactivating its alarms, its network module (XPort with the
    /// e-mail, SOAP and data link settings) and its service parts (service information,
    /// calibration constants).
    /// </summary>
    public class ConfigurationMultiLogger : ConfigurationWithConfNumber
    {
        #region Constants
        /// <summary>
        /// Inputs of a multilogger, numbered 0 to 3.
        /// </summary>
        public const int InputsCount = 4;
        #endregion

        #region Properties
        /// <summary>
        /// PIN that deactivating or muting the alarms takes.
        /// </summary>
        public int DeactPIN { get; set; }

        /// <summary>
        /// True when the user must enter DeactPIN before the alarms or min/max values are reset.
        /// </summary>
        public bool DeactPINProtection { get; set; }

        /// <summary>
        /// Seconds between two records.
        /// </summary>
        public int RecordInterval { get; set; }

        /// <summary>
        /// The inputs that are set; an input that is not set is missing from the list.
        /// </summary>
        public List<DeviceInput> Inputs { get; set; }

        /// <summary>
        /// The measured channels, in the order the device sends their values.
        /// </summary>
        public List<ChannelMultilogger> Channels { get; set; }

        /// <summary>
        /// The network module with its e-mail, SOAP and data link settings.
        /// </summary>
        public XPortMultilogger XPort { get; set; }

        /// <summary>
        /// Manufacturing information and the inputs' calibration points.
        /// </summary>
        public ServiceInformation ServiceInformation { get; set; }

        /// <summary>
        /// Calibration corrections and the pressure and CO2 hardware versions.
        /// </summary>
        public CalibrationConstants CalibrationConstants { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A configuration without inputs and channels, recording every minute.
        /// </summary>
        public ConfigurationMultiLogger()
        {
            DeviceDescription = "";
            RecordInterval = 60;
            Inputs = new List<DeviceInput>();
            Channels = new List<ChannelMultilogger>();
            XPort = new XPortMultilogger(this);
            ServiceInformation = new ServiceInformation(this);
            CalibrationConstants = new CalibrationConstants(this);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The records hold a value of each channel every RecordInterval, so a change of the
        /// interval or of the channels needs the records erased; so does a configuration of another
        /// family.
        /// </summary>
        public override bool IsNeedEraseRecord(Configuration conf)
        {
            ConfigurationMultiLogger other = conf as ConfigurationMultiLogger;
            return other == null || other.RecordInterval != RecordInterval
                || !other.Channels.Select(c => c.Number).SequenceEqual(Channels.Select(c => c.Number));
        }
        #endregion
    }
}
