/*
 * Checks that a configuration part writes through to its owning configuration. In edit mode a set
 * value is stored and stamps TimeOfLastPropertyChanged. Outside edit mode the value and the stamp
 * stay as they were, but PropertyChanged still fires.
 */
using System;
using System.Collections.Generic;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.SgxSensor;
using Xunit;

namespace MelvitiaTurtle.Tests.ConfigurationTypes
{
    public class ConfigurationModelTests
    {
        [Fact]
        public void ChangesAreStoredAndStampedOnlyInEditMode()
        {
            var conf = new ConfigurationSgxSensor();
            var email = new EmailMultilogger(conf);
            var changed = new List<string>();
            email.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            conf.TimeOfLastPropertyChanged = DateTime.MinValue;
            email.Address = "smtp.example.org";
            email.ChannelAlarmRepetitionEnabled = true;
            Assert.Equal("smtp.example.org", email.Address);
            // Enabling repetition fills in an interval of 600 without it being set here.
            Assert.Equal(600, email.ChannelAlarmRepetitionInterval);
            Assert.NotEqual(DateTime.MinValue, conf.TimeOfLastPropertyChanged);

            conf.IsEditMode = false;
            conf.TimeOfLastPropertyChanged = DateTime.MinValue;
            changed.Clear();
            email.Address = "ignored";
            email.KeepAliveEnabled = true;
            Assert.Equal("smtp.example.org", email.Address);
            // Outside edit mode, enabling keep-alive fills in no interval, and both attempted sets
            // still reach the changed list.
            Assert.Equal(0, email.KeepAliveRepetitionInterval);
            Assert.Equal(DateTime.MinValue, conf.TimeOfLastPropertyChanged);
            Assert.Equal(new[] { "Address", "KeepAliveEnabled" }, changed);

            // A channel built without a configuration still stores its service adjustment.
            var channel = new ChannelSgxSensor();
            channel.ServiceAdjustment.CalibConstK = 1.5f;
            Assert.Equal(1.5f, channel.ServiceAdjustment.CalibConstK);
        }
    }
}
