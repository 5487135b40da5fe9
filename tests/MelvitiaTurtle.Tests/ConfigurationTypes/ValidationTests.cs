/*
 * Checks the Validate methods of several configuration parts, plus the indexer that returns the
 * error text for one property. Validate fills ValidationError.ErrorList with one "Property: text"
 * entry per failing property. Values are set just inside and just past each limit. xUnit makes a
 * new instance for each test, so each test gets its own conf as owner.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Configuration.Types.ULogger;
using Xunit;

namespace MelvitiaTurtle.Tests.ConfigurationTypes
{
    public class ValidationTests
    {
        private readonly ConfigurationSgxSensor conf = new ConfigurationSgxSensor();

        [Fact]
        public void DataLinkIntervalMustFitTheRecordDownloadIntervalAndTextsTheirLimits()
        {
            var dataLink = new DataLinkMultilogger(conf) { RecordDownloadInterval = 5, Interval = 300 };
            Assert.True(dataLink.Validate());

            // One step past the limit fails both properties of the pair, each with its own entry.
            dataLink.Interval = 301;
            Assert.False(dataLink.Validate());
            Assert.Equal(new[] { "Interval: StopTaskMode", "RecordDownloadInterval: StopTaskTime" }, dataLink.ValidationError.ErrorList);

            // A zero download interval drops the interval tie, so the 301 interval now passes and
            // 59 address characters are accepted.
            dataLink.RecordDownloadInterval = 0;
            dataLink.Address = new string('a', 59);
            Assert.True(dataLink.Validate());

            // Sixty address characters and a 46-character key each add one error.
            dataLink.Address = new string('a', 60);
            dataLink.DatabaseKey = new string('k', 46);
            Assert.False(dataLink.Validate());
            Assert.Equal(2, dataLink.ValidationError.ErrorList.Count);
            Assert.NotNull(dataLink["Address"]);
        }

        [Fact]
        public void EmailChecksItsLengthsAndTheSyntaxOfFrom()
        {
            // An empty From is accepted, so its syntax is checked only when it is not empty.
            var email = new EmailMultilogger(conf) { From = "", Password = new string('p', 40) };
            Assert.True(email.Validate());

            email.From = "logger@example.com";
            Assert.True(email.Validate());

            email.From = "logger.example.com";
            Assert.False(email.Validate());
            Assert.StartsWith("From: ", Assert.Single(email.ValidationError.ErrorList));

            // The From syntax is correct here; the lengthened From and the 33-character user name
            // each fail a length check.
            email.From = new string('a', 21) + "@example.com";
            email.UserName = new string('u', 33);
            Assert.False(email.Validate());
            Assert.Equal(2, email.ValidationError.ErrorList.Count);
        }

        [Fact]
        public void XPortChecksDnsSnmpAndItsNestedParts()
        {
            var xport = new XPortMultilogger(conf);
            Assert.True(xport.Validate());

            // 256 is outside an octet, and 17 read-community characters are too many while 16
            // still pass. The nested Email error is listed with an "Email: " prefix, which makes
            // three entries.
            xport.DNS = "192.168.1.256";
            xport.SNMPReadCommunity = new string('r', 17);
            xport.SNMPWriteCommunity = new string('w', 16);
            xport.Email.From = "no address";
            Assert.False(xport.Validate());
            Assert.Equal(3, xport.ValidationError.ErrorList.Count);
            Assert.Contains("DNS: Invalid dns address.", xport.ValidationError.ErrorList);
            Assert.Contains(xport.ValidationError.ErrorList, e => e.StartsWith("Email: From: "));

            xport.DNS = "192.168.1.255";
            xport.SNMPReadCommunity = "public";
            xport.Email.From = "";
            Assert.True(xport.Validate());
        }

        [Fact]
        public void ModemChecksItsSmsLimitsAndPin()
        {
            // 1000 SMS a day and 0 with battery are the accepted edges; 1001 and -1 each fail.
            var modem = new UModem(conf) { SMSSendingMaxPerDay = 1000, SMSSendingMaxPerDayWithBattery = 0, SIMPin = "9999" };
            Assert.True(modem.Validate());

            modem.SMSSendingMaxPerDay = 1001;
            modem.SMSSendingMaxPerDayWithBattery = -1;
            Assert.False(modem.Validate());
            Assert.Equal(2, modem.ValidationError.ErrorList.Count);

            // A pin containing a letter gets the range text, while a five-character pin gets a
            // different text.
            modem.SIMPin = "12a4";
            Assert.Equal("<0;9999>", modem["SIMPin"]);
            modem.SIMPin = "12a45";
            Assert.Equal("RestartTaskTime", modem["SIMPin"]);
        }

        [Fact]
        public void SensorChannelCableResistanceNeedsRangeAndOneDecimal()
        {
            // 12.8 is out of range and -12.7 passes; 1.25 is rejected for having two decimals.
            var channel = new ChannelSgxSensor { CableResistance = 12.8f };
            Assert.False(channel.Validate());
            Assert.Equal("CableResistance: Invalid cable resistance (range?)", Assert.Single(channel.ValidationError.ErrorList));

            channel.CableResistance = 1.25f;
            Assert.NotNull(channel["CableResistance"]);

            channel.CableResistance = -12.7f;
            Assert.True(channel.Validate());
        }
    }
}
