using System.IO;
using Melvitia.AutodownloaderConf;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.Vision
{
    public class AutodownloaderConfigurationTests
    {
        [Fact]
        public void SavedConfigurationLoadsBackTheSameDevices()
        {
            var conf = new AutodownloaderConfiguration();
            conf.DeviceConfs.Add(new DeviceConf(new DeviceIdent(DevType.ULogger,
                new ConnectionIdentTCPIP { Address = "localhost", Port = 10001 }, 17250123)) { RecordDesc = "hall", DeleteRecordAfterAutodownload = true });
            conf.DeviceConfs.Add(new DeviceConf(new DeviceIdent(DevType.LoraSensor,
                new ConnectionIdentTCPIP { Address = "localhost", Port = 10002 }, null)));
            string file = Path.GetTempFileName();
            try
            {
                conf.SaveConf(file);
                AutodownloaderConfiguration loaded = AutodownloaderConfiguration.LoadConf(file);
                loaded.SetAllNotAssignedToDefault();

                Assert.Equal(2, loaded.DeviceConfs.Count);
                for (int i = 0; i < 2; i++)
                {
                    DeviceIdent expected = conf.DeviceConfs[i].DevIdent, actual = loaded.DeviceConfs[i].DevIdent;
                    Assert.Equal(expected.DevType, actual.DevType);
                    Assert.Equal(expected.SerialNumber, actual.SerialNumber);
                    Assert.True(expected.ConnIdent.EqualsConn(actual.ConnIdent));
                    Assert.Equal(conf.DeviceConfs[i].RecordDesc, loaded.DeviceConfs[i].RecordDesc);
                    Assert.Equal(conf.DeviceConfs[i].DeleteRecordAfterAutodownload, loaded.DeviceConfs[i].DeleteRecordAfterAutodownload);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
