/*
 * Tests how program settings are stored as XML and how the settings editor applies its changes.
 * Save and Load copy the app's file steps but go through a string, with the password converted
 * just before serializing and converted back just after deserializing. NewSettingsFile gives the
 * round-trip tests values that differ from the defaults, plus typed connection points to compare
 * after reading back. The class is in the TurtleConsts collection, so xUnit runs it one test at a
 * time with the others there, because the editor test replaces the static
 * ProgramSettingsContainer.ProgramSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Xml.Serialization;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Types;
using Melvitia.MelvitiaDatabase;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models.ProgramSettings;
using Melvitia.Turtle.Main.Models.ProgramSettings.ProgramSettingsModels.PropertiesByDeviceModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Melvitia.Types;
using Xunit;
using static Melvitia.Turtle.Main.Models.ProgramSettings.ListSettingsModel.DevicePointSettingsModel;

namespace MelvitiaTurtle.Tests.TurtleMain
{
    [Collection(TurtleConstsCollection.NAME)]
    public class ProgramSettingsTests
    {
        // As App.SavePOToFile and App.LoadFromFile do it, through a string instead of the file.
        private static string Save(ProgramSettingsToFile programSett)
        {
            // Must run before Serialize: it puts the password into the form written to the file,
            // and the first test checks that the plain text is absent from the XML.
            programSett.DecodeDBPassword();
            var serializer = new XmlSerializer(typeof(ProgramSettingsToFile));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, programSett);
                return writer.ToString();
            }
        }

        private static ProgramSettingsToFile Load(string xml)
        {
            var serializer = new XmlSerializer(typeof(ProgramSettingsToFile));
            using (var reader = new StringReader(xml))
            {
                var programSett = (ProgramSettingsToFile)serializer.Deserialize(reader);
                // Runs after Deserialize and turns the stored password back into plain text. If
                // the stored value cannot be read, the password becomes an empty string, as the
                // last test shows.
                programSett.EncodeDBPasswowrd();
                return programSett;
            }
        }

        /// <summary>
        /// Starts from the defaults set by SetDefaultCollectionData and then changes several values
        /// away from them, so a matching read-back proves each value was written and not just
        /// defaulted again. The group holds one Ethernet point, so nested connection points of a
        /// derived type are serialized too.
        /// </summary>
        private static ProgramSettingsToFile NewSettingsFile()
        {
            var settings = new ProgramSettingsModel();
            settings.SetDefaultCollectionData();
            settings.ShortcutViewSeconds = 12;
            settings.LogType = LogTypeUserEnum.basic;
            settings.SubFolderNamedBy = SubFolderNamedByEnum.serialnumber;
            settings.DBConnPars.ServerType = ServerTypeEnum.PostgreSQL;
            settings.DBConnPars.Server = "localhost";
            settings.DBConnPars.User = "turtle";
            settings.DBConnPars.Password = "pa55 wörd+/";
            settings.PropertiesByDeviceModel.UloggerProperties.HasSimpleConfModel.ConfModeSettings = ConfModeEnum.Simple;
            settings.PropertiesByDeviceModel.LoraSensorProperties.ConnectionSettingsModel.HowLongHoldConnectionTime = TimeSpan.FromSeconds(120);
            settings.PropertiesByDeviceModel.MultiloggerProperties.DisplaySettingsModel.DefaultGraphRange = 600;

            var group = new GroupConnectionPoint { Name = "Hall", DeviceDesc = "Hall" };
            group.Connections.Add(new EthernetConnectionPoint { Address = "127.0.0.1", Port = 10002, DeviceSerialNumber = 17 });
            // Ticks is saved in the file, and the last test shows that decrypting the password
            // depends on it.
            return new ProgramSettingsToFile
            {
                Version = ProgramSettingsConst.VERSION,
                Ticks = 638000000000000000,
                ProgramSettings = settings,
                Connections = new List<ConnectionPoint> { new SerialConnectionPoint { ComPort = "COM3", Parity = Parity.Even }, group }
            };
        }

        [Fact]
        public void SettingsWrittenToXmlReadBackTheSameWithThePasswordOnlyEncryptedInTheFile()
        {
            string xml = Save(NewSettingsFile());

            // The plain password, or even its first part, must not appear anywhere in the
            // serialized XML.
            Assert.DoesNotContain("pa55", xml);
            var read = Load(xml);
            var settings = read.ProgramSettings;

            Assert.Equal("pa55 wörd+/", settings.DBConnPars.Password);
            Assert.Equal(ServerTypeEnum.PostgreSQL, settings.DBConnPars.ServerType);
            Assert.Equal("turtle", settings.DBConnPars.User);
            Assert.Equal(12, settings.ShortcutViewSeconds);
            Assert.Equal(LogTypeUserEnum.basic, settings.LogType);
            Assert.Equal(SubFolderNamedByEnum.serialnumber, settings.SubFolderNamedBy);
            // These values were never set in NewSettingsFile and come back at their defaults: the
            // record-note dialog is on, RSlogger and Commeter each have one DewPoint quantity,
            // Ulogger has none, and the navigation panel is on the left.
            Assert.True(settings.RecordNoteDialogEnabled);
            Assert.Equal(ComputedQuantitiesEnum.DewPoint, Assert.Single(settings.PropertiesByDeviceModel.RSloggerProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities));
            Assert.Equal(ComputedQuantitiesEnum.DewPoint, Assert.Single(settings.PropertiesByDeviceModel.CommeterProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities));
            Assert.Empty(settings.PropertiesByDeviceModel.UloggerProperties.DeviceTempUnitAndCompQuantitySettModel.ComputedQuantities);
            // ConfModeEnum.Simple was saved, so IsAdvancedMode reads false after loading.
            Assert.False(settings.PropertiesByDeviceModel.UloggerProperties.HasSimpleConfModel.IsAdvancedMode);
            Assert.Equal(TimeSpan.FromSeconds(120), settings.PropertiesByDeviceModel.LoraSensorProperties.ConnectionSettingsModel.HowLongHoldConnectionTime);
            Assert.Equal(600, settings.PropertiesByDeviceModel.MultiloggerProperties.DisplaySettingsModel.DefaultGraphRange);
            Assert.True(settings.DesignModel.IsNavigationPnlOnLeftSide);

            // XmlSerializer keeps both the order and the concrete type of each connection. Index 0
            // is still serial, with its parity and PointType serial, and index 1 is still a group
            // holding its one Ethernet point.
            var serial = Assert.IsType<SerialConnectionPoint>(read.Connections[0]);
            Assert.Equal("COM3", serial.ComPort);
            Assert.Equal(Parity.Even, serial.Parity);
            Assert.Equal(ConnectionPointType.serial, serial.PointType);
            var group = Assert.IsType<GroupConnectionPoint>(read.Connections[1]);
            var ethernet = Assert.IsType<EthernetConnectionPoint>(Assert.Single(group.Connections));
            Assert.Equal(10002, ethernet.Port);
            Assert.Equal(17, ethernet.DeviceSerialNumber);
        }

        /// <summary>
        /// The tree's devices on a serial line and on USB, saved as DevicesRootViewModel saves them
        /// (a point of each one's connection), come back at their connections.
        /// </summary>
        [Fact]
        public void TheSavedTreeKeepsASerialAndAUsbDevice()
        {
            var devices = new ConnectionIdent[]
            {
                new ConnectionIdentSerial { ComPort = "COM7", Address = 2 },
                new ConnectionIdentUSB { VendorID = "0403", ProductID = "6001", SerialNumber = "MV17960023" }
            };
            ProgramSettingsToFile file = NewSettingsFile();
            // Removes the two points made by NewSettingsFile, so the read-back count and indexes
            // match the devices array only.
            file.Connections.Clear();
            foreach (ConnectionIdent connection in devices)
            {
                // FromConnIdent picks the point class for each connection ident. DeviceType is set
                // afterwards so the test can check that it survives the round trip as well.
                ConnectionPoint point = ConnectionPoint.FromConnIdent(connection);
                point.DeviceType = DevType.RSLogger;
                file.Connections.Add(point);
            }

            var read = Load(Save(file));

            Assert.Equal(2, read.Connections.Count);
            for (int i = 0; i < devices.Length; i++)
            {
                // The rebuilt ident is compared to the original through EqualsConn, and the
                // original's ToString names the one that failed.
                Assert.True(devices[i].EqualsConn(read.Connections[i].ToConnIdent()), devices[i].ToString());
                Assert.Equal(DevType.RSLogger, read.Connections[i].DeviceType);
            }
        }

        [Fact]
        public void AValidEditGoesIntoTheProgramsOwnSettingsObjectsAndKeepsTheCloudsSetting()
        {
            var program = new ProgramSettingsModel();
            // The model becomes the process-wide settings. The editor takes a copy of it in
            // UpdateDataSource, so edits made through vm.ProgramSettings do not reach program
            // until ApplyToProgram succeeds.
            ProgramSettingsContainer.ProgramSettings = program;
            // These references to nested objects are taken before editing, so the test can check
            // later that applying copies values into the same objects rather than replacing them.
            var designModel = program.DesignModel;
            var uloggerConnection = program.PropertiesByDeviceModel.UloggerProperties.ConnectionSettingsModel;
            var vm = new ProgramSettingsMainVM();
            vm.UpdateDataSource();

            vm.ProgramSettings.DesignModel.IsNavigationPnlOnLeftSide = false;
            vm.ProgramSettings.PropertiesByDeviceModel.UloggerProperties.ConnectionSettingsModel.IsControlledConnection = true;
            program.MelvitiaCloudDepend = true;     // the cloud's page sets it at once
            // A value of 0 seconds is rejected: ApplyToProgram returns false and program keeps its
            // default of 7.
            vm.ProgramSettings.ShortcutViewSeconds = 0;
            Assert.False(vm.ApplyToProgram());
            Assert.Equal(7, program.ShortcutViewSeconds);

            vm.ProgramSettings.ShortcutViewSeconds = 20;
            Assert.True(vm.ApplyToProgram());

            // After a valid apply, the container, the design model and the Ulogger connection
            // settings are the same objects as before. They carry the edited values, and the cloud
            // flag that was set directly on program is kept.
            Assert.Same(program, ProgramSettingsContainer.ProgramSettings);
            Assert.Same(designModel, program.DesignModel);
            Assert.Same(uloggerConnection, program.PropertiesByDeviceModel.UloggerProperties.ConnectionSettingsModel);
            Assert.Equal(20, program.ShortcutViewSeconds);
            Assert.False(program.DesignModel.IsNavigationPnlOnLeftSide);
            Assert.True(uloggerConnection.IsControlledConnection);
            Assert.True(program.MelvitiaCloudDepend);
        }

        [Fact]
        public void APasswordThatCannotBeDecryptedComesBackEmpty()
        {
            string xml = Save(NewSettingsFile());

            // Ticks is part of the key: a changed value no longer decrypts the password.
            var read = Load(xml.Replace("<Ticks>638000000000000000</Ticks>", "<Ticks>638000000000000001</Ticks>"));

            // A password that cannot be decrypted loads as an empty string instead of failing the
            // load, and the other connection fields such as User still load.
            Assert.Equal("", read.ProgramSettings.DBConnPars.Password);
            Assert.Equal("turtle", read.ProgramSettings.DBConnPars.User);
        }
    }
}
