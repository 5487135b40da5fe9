using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
using Melvitia.Turtle.Main.Models.DeviceDetailModels;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    public class DeviceModelTests
    {
        // A device found on the network at two addresses: picking the other address in the
        // add-device wizard makes it the device's connection.
        [Fact]
        public void SelectingAnotherEndpointMakesItTheDeviceConnection()
        {
            var ident = new DeviceIdent(DevType.Plc, new ConnectionIdentTCPIP { Address = "192.0.2.10", Port = 10001 }, 17940001);
            var model = new DeviceModel(ident, 0);
            int changes = 0;
            model.ChangeConnIdentEvent = () => changes++;

            var second = new MyEndpoint { Address = "198.51.100.7", Port = 10001 };
            model.Endpoints.Add(second);
            Assert.True(model.IsMoreEndpoints);
            Assert.Equal("192.0.2.10", ((ConnectionIdentTCPIP)model.DeviceIdent.ConnIdent).Address);

            second.IsSelected = true;

            Assert.Same(second, model.DeviceIdent.ConnIdent);
            Assert.Equal(1, changes);

            // Unselecting leaves the connection as it is.
            second.IsSelected = false;
            Assert.Same(second, model.DeviceIdent.ConnIdent);
            Assert.Equal(1, changes);
        }
    }
}
