/*
 * Tests the autodownloader configuration: saving and reloading the configurator singleton's file,
 * recovering from a damaged file, and cloning and editing schedules and device entries. The first
 * test works on the real file in the app data folder, so it keeps the file's bytes first and
 * restores or deletes the file in finally. It then discards what the singleton loaded. The class
 * is in the TurtleConsts collection because the file path comes from that shared singleton.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Melvitia.AutodownloaderConf;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.DateTimeUtils;
using Melvitia.MelvitiaDatabase;
using Melvitia.Turtle.Main;
using Melvitia.Turtle.Main.Autodownloader;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.AutodownloaderConfViewModels;
using Melvitia.Types;
using MelvitiaTurtle.Tests.TurtleMain;
using Xunit;

namespace MelvitiaTurtle.Tests.Vision
{
    /// <summary>
    /// The configurator's file is the machine's own: the test keeps what was there and puts it back.
    /// </summary>
    [Collection(TurtleConstsCollection.NAME)]
    public class AutodownloaderConfigurationTests
    {
        [Fact]
        public void SavedConfigurationLoadsBackAndADamagedFileGivesTheDefaults()
        {
            AutodownloaderConfigurator configurator = AutodownloaderConfigurator.Instance;
            string file = Path.Combine(TurtleConsts.Instance.AppDataFolder, "AutodownloaderConfiguration.xml");
            // Null means there was no file, so finally deletes the test's file instead of
            // restoring one.
            byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                File.Delete(file);
                // Even with no file, LoadWithRecover returns true and gives a configuration that
                // can be filled in.
                Assert.True(configurator.LoadWithRecover());
                AutodownloaderConfiguration conf = configurator.Conf;
                // The first entry sets every per-device field, including its own schedule for
                // Monday and Friday at 16:30.
                conf.DeviceConfs.Add(new DeviceConf(new DeviceIdent(DevType.ULogger, new ConnectionIdentTCPIP { Address = "localhost", Port = 10001 }, 17250123))
                {
                    RecordDesc = "hall",
                    DeleteRecordAfterAutodownload = true,
                    ScheduleConf = new ScheduleConf { Days = DayOfWeekFlaggedEnum.Monday | DayOfWeekFlaggedEnum.Friday, Times = { new TimeSpan(16, 30, 0) } }
                });
                // The second entry has a null serial number and no ScheduleConf, to check that
                // missing values load back as missing.
                conf.DeviceConfs.Add(new DeviceConf(new DeviceIdent(DevType.LoraSensor, new ConnectionIdentTCPIP { Address = "localhost", Port = 10002 }, null)));
                conf.DefaultScheduleConf.Days = DayOfWeekFlaggedEnum.Sunday;
                conf.FileStorerConf.DestFolder = "/tmp/records";
                conf.FileStorerConf.SubfolderBy = FileStorerSubfolderByEnum.Description;
                conf.ConnPars.ServerType = ServerTypeEnum.PostgreSQL;
                conf.ConnPars.Database = "turtle";
                configurator.Save();

                // Drops the in-memory configuration so that the next LoadWithRecover reads the
                // file that was just saved.
                configurator.DiscardLoaded();
                Assert.True(configurator.LoadWithRecover());
                AutodownloaderConfiguration loaded = configurator.Conf;
                // After loading, the working Conf and the one GetOrigConf returns are separate
                // objects.
                Assert.NotSame(loaded, configurator.GetOrigConf());
                Assert.Equal(2, loaded.DeviceConfs.Count);
                for (int i = 0; i < 2; i++)
                {
                    // Loaded idents are new objects, so they are compared field by field, and
                    // their connections are compared with EqualsConn.
                    DeviceIdent expected = conf.DeviceConfs[i].DevIdent, actual = loaded.DeviceConfs[i].DevIdent;
                    Assert.Equal(expected.DevType, actual.DevType);
                    Assert.Equal(expected.SerialNumber, actual.SerialNumber);
                    Assert.True(expected.ConnIdent.EqualsConn(actual.ConnIdent));
                    Assert.Equal(conf.DeviceConfs[i].RecordDesc, loaded.DeviceConfs[i].RecordDesc);
                    Assert.Equal(conf.DeviceConfs[i].DeleteRecordAfterAutodownload, loaded.DeviceConfs[i].DeleteRecordAfterAutodownload);
                }
                // Schedules are compared through ToInfoString, which lists both days and times.
                Assert.Equal(conf.DeviceConfs[0].ScheduleConf.ToInfoString(), loaded.DeviceConfs[0].ScheduleConf.ToInfoString());
                Assert.Null(loaded.DeviceConfs[1].ScheduleConf);
                Assert.Equal(DayOfWeekFlaggedEnum.Sunday, loaded.DefaultScheduleConf.Days);
                Assert.Equal("/tmp/records", loaded.FileStorerConf.DestFolder);
                Assert.Equal(FileStorerSubfolderByEnum.Description, loaded.FileStorerConf.SubfolderBy);
                Assert.Equal(ServerTypeEnum.PostgreSQL, loaded.ConnPars.ServerType);
                Assert.Equal("turtle", loaded.ConnPars.Database);

                // A truncated file makes LoadWithRecover return false and replace Conf with
                // defaults: no devices, no server type, no destination folder, and a default
                // schedule.
                File.WriteAllText(file, "<AutodownloaderConfiguration><DeviceConfs>");
                Assert.False(configurator.LoadWithRecover());
                Assert.Empty(configurator.Conf.DeviceConfs);
                Assert.Equal(ServerTypeEnum.None, configurator.Conf.ConnPars.ServerType);
                Assert.Null(configurator.Conf.FileStorerConf.DestFolder);
                Assert.Equal(new ScheduleConf().ToInfoString(), configurator.Conf.DefaultScheduleConf.ToInfoString());
            }
            finally
            {
                if (kept == null)
                    File.Delete(file);
                else
                    File.WriteAllBytes(file, kept);
                // Discards the test's configuration so that later users of the singleton do not
                // see it.
                configurator.DiscardLoaded();
            }
        }

        [Fact]
        public void AScheduleShowsItsFlaggedDaysFromMondayAndItsCloneSharesNothing()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The thread culture is set to invariant so the expected day names and time format
            // stay fixed. The finally block restores the original culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // A new ScheduleConf starts with every day and one time of 00:00, as the second
                // assert shows. Setting Days replaces the days, while the 00:00 time stays and
                // 16:30 is added after it. Days are listed Monday first, so Sunday comes last:
                // "Mon, Fri, Sun".
                var schedule = new ScheduleConf { Days = DayOfWeekFlaggedEnum.Sunday | DayOfWeekFlaggedEnum.Monday | DayOfWeekFlaggedEnum.Friday };
                schedule.Times.Add(new TimeSpan(16, 30, 0));
                // The clone must have its own Times list. Clearing the clone's times and changing
                // its days leaves the original unchanged, and a schedule with no times prints as
                // "Tue: ".
                ScheduleConf clone = schedule.Clone();
                clone.Days = DayOfWeekFlaggedEnum.Tuesday;
                clone.Times.Clear();

                Assert.Equal("Mon, Fri, Sun: 00:00, 16:30", schedule.ToInfoString());
                Assert.Equal("Mon, Tue, Wed, Thu, Fri, Sat, Sun: 00:00", new ScheduleConf().ToInfoString());
                Assert.Equal("Tue: ", clone.ToInfoString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheScheduleEditorChangesTheScheduleItEdits()
        {
            var schedule = new ScheduleConf();
            var vm = new ScheduleConfViewModel(schedule);
            // Days[0] is Monday and Days[6] is Sunday, as the expected flags show. Unchecking
            // Sunday a second time still leaves it off.
            vm.Days[0].IsChecked = false;
            vm.Days[6].IsChecked = false;
            vm.Days[6].IsChecked = false;
            vm.NewTime = "16:30";
            vm.AddTimeCmd.Execute(null);
            // After "24:00" is tried and TimeSpan.Zero is removed, only 16:30 is left in the list,
            // so neither of those survives.
            vm.NewTime = "24:00";
            vm.AddTimeCmd.Execute(null);
            vm.RemoveTimeCmd.Execute(TimeSpan.Zero);

            // The view model writes its changes straight into the ScheduleConf it was given.
            Assert.Equal(DayOfWeekFlaggedEnum.Tuesday | DayOfWeekFlaggedEnum.Wednesday | DayOfWeekFlaggedEnum.Thursday
                | DayOfWeekFlaggedEnum.Friday | DayOfWeekFlaggedEnum.Saturday, schedule.Days);
            Assert.Equal(new[] { new TimeSpan(16, 30, 0) }, schedule.Times);
        }

        [Fact]
        public void ADeviceConfKeepsACopyOfTheDevicesIdentAndItsCloneSharesNothing()
        {
            var connection = new ConnectionIdentTCPIP { Address = "localhost", Port = 10001 };
            var ident = new DeviceIdent(DevType.ULogger, connection, 17250123);
            var conf = new DeviceConf(ident) { ScheduleConf = new ScheduleConf() };
            // DeviceConf keeps its own copy of the ident. Changing the caller's port and serial
            // number afterwards does not reach conf.DevIdent.
            connection.Port = 10002;
            ident.SerialNumber = 1;
            // Changing the clone's schedule and description leaves the original's schedule at the
            // default days and its RecordDesc null.
            DeviceConf clone = conf.Clone();
            clone.ScheduleConf.Days = DayOfWeekFlaggedEnum.None;
            clone.RecordDesc = "hall";

            Assert.Equal(17250123, conf.DevIdent.SerialNumber);
            Assert.Equal(10001, ((ConnectionIdentTCPIP)conf.DevIdent.ConnIdent).Port);
            Assert.Equal(new ScheduleConf().Days, conf.ScheduleConf.Days);
            Assert.Null(conf.RecordDesc);
        }
    }
}
