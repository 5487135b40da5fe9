/*
 * Drives SettingsViewModel through its apply and close commands. Only an applied edit is written
 * to the shared device settings and the common display settings, and each command raises its own
 * event once.
 */
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels;
using Melvitia.Types;
using Xunit;

namespace MelvitiaTurtle.Tests.Display
{
    public class SettingsViewModelTests
    {
        [Fact]
        public void AppliedSettingsReachTheDeviceAndClosedOnesDoNot()
        {
            var shared = new SharedDeviceDisplaySettingsModel(10);
            var settings = new CommonDisplaySettingsModel(shared, DevType.ULogger, 3600, null);
            var settingsVM = new SettingsViewModel(settings);
            int applied = 0, closed = 0;
            settingsVM.ApplySettingsEvent += (s, e) => applied++;
            settingsVM.CloseSettingsEvent += (s, e) => closed++;

            settingsVM.RefreshInterval = 30;
            settingsVM.GraphRange = 600;
            settingsVM.ApplyCommand.Execute(null);
            Assert.Equal((ushort)30, shared.Refresh);
            Assert.Equal(600, settings.GraphRange);
            Assert.Equal(1, applied);

            // An edit followed by Close is dropped: the shared refresh stays at 30 and the view
            // model's own value reverts to it.
            settingsVM.RefreshInterval = 60;
            settingsVM.CloseCommand.Execute(null);
            Assert.Equal((ushort)30, shared.Refresh);
            Assert.Equal((ushort)30, settingsVM.RefreshInterval);
            Assert.Equal(1, closed);
        }
    }
}
