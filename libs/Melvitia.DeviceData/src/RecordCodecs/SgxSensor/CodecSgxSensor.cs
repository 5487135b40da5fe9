using System.Linq;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.RecordCodecs.SgxSensor
{
    /// <summary>
    /// Decodes an SGX sensor's file: its channels; the sensor keeps no records, so a file
    /// holds none unless a records block comes with it.
    /// </summary>
    public class CodecSgxSensor : Codec
    {
        #region Methods
        protected override RecordDataDevice DecodeDevice(byte[] confData)
        {
            var conf = new ConfigurationSgxSensor();
            RecordDataDevice device = Device(conf, new ConfigurationBuilderSgxSensor(null).Decode(confData, 0, conf, null, out var error), error);
            device?.Channels.AddRange(conf.Channels.Select(c => new RecordDataChannel(c.Description, c.PhysicalUnit)));
            return device;
        }
        #endregion
    }
}
