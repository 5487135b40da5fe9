using System.Linq;
using Melvitia.CommunicationLibraryCommon.Protocols.OndraProtocols.MultiloggerProtocol;
using Melvitia.Configuration.Builder;
using Melvitia.Configuration.Builder.Multilogger;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Decodes a multilogger's records: a value for each channel of its configuration (pages 1 to
    /// 4 of its EEPROM). A configuration whose serial number is not the factory configuration's
    /// (sections 3 and 4) came from another logger: deviceIdNotMatch, the records decoded.
    /// </summary>
    public class CodecMultilogger : Codec
    {
        #region Methods
        protected override RecordDataDevice DecodeDevice(byte[] confData)
        {
            var conf = new ConfigurationMultiLogger();
            RecordDataDevice device = Device(conf, new ConfigurationBuilderMultilogger().Decode(confData, 0, conf, EepromSectionsEnum.page1_4, out var error), error);
            if (device == null)
                return null;
            device.Channels.AddRange(conf.Channels.Select(c => new RecordDataChannel(c.Description, "")));
            int factory = ConfigurationBuilderMultilogger.ConfigurationLength;
            if (confData.Length >= factory + 4 && ConfigurationMemory.IsSerialNumber(confData, factory)
                && ConfigurationMemory.GetSerialNumber(confData, factory).ToBCDInt() != device.SerialNumber)
                Report(ErrorCodes.deviceIdNotMatch, "the factory configuration is of " + ConfigurationMemory.GetSerialNumber(confData, factory).ToBCDInt());
            return device;
        }
        #endregion
    }
}
