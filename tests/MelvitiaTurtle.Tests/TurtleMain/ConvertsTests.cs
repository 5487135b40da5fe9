/*
 * Checks the mapping between configuration objects and device types in both directions. Each of
 * the three configuration classes gives its own DevType, and two of those types give back a new
 * configuration of the matching class, so a value stored by type can be rebuilt as the right
 * configuration.
 */
using Melvitia.Configuration.Types.Commeter;
using Melvitia.Configuration.Types.LoraSensor;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    public class ConvertsTests
    {
        [Fact]
        public void SavedDisplayPointsOfTheSensorsAndCommeterKeepTheirDeviceType()
        {
            Assert.Equal(DevType.LoraSensor, Converts.GetDevTypeByConfiguration(new ConfigurationLoraSensor()));
            Assert.Equal(DevType.Commeter, Converts.GetDevTypeByConfiguration(new ConfigurationCommeter()));
            Assert.Equal(DevType.Sigfox, Converts.GetDevTypeByConfiguration(new ConfigurationSgxSensor()));
            Assert.IsType<ConfigurationLoraSensor>(Converts.GetConfigurationByDevType(DevType.LoraSensor));
            Assert.IsType<ConfigurationCommeter>(Converts.GetConfigurationByDevType(DevType.Commeter));
        }
    }
}
