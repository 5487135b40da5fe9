/*
 * Runs the database layer against a live PostgreSQL server. It covers the serviceability check,
 * database creation and listing, the settings page's background enumeration and connection test,
 * and storing a decoded ULogger file. Setup and inspection use Npgsql directly, so the checks do
 * not rely on the code under test. Databases a test creates get random names and are dropped in
 * finally blocks, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melvitia.CommService.Stub;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.MelvitiaDatabase;
using Melvitia.MelvitiaDatabaseStorers;
using Melvitia.MSXUtils;
using Melvitia.RecordCodecs;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels;
using Melvitia.Types;
using MelvitiaTurtle.Tests.CommService;
using MelvitiaTurtle.Tests.DeviceData;
using Npgsql;
using Xunit;

namespace MelvitiaTurtle.Tests.Database
{
    /// <summary>
    /// Against the local PostgreSQL server (.ci/run starts it), named by MELVITIA_PG_HOST, _PORT,
    /// _USER, _PASSWORD and _DATABASE.
    /// </summary>
    public class CdbTests
    {
        /// <summary>
        /// Each setting comes from MELVITIA_PG_ plus its name, with the given value used when the
        /// variable is unset.
        /// </summary>
        private static string Env(string name, string value) => Environment.GetEnvironmentVariable("MELVITIA_PG_" + name) ?? value;

        private static ConnPars Pars(string database) => new ConnPars
        {
            ServerType = ServerTypeEnum.PostgreSQL,
            Server = Env("HOST", "localhost") + ":" + Env("PORT", "5432"),
            Database = database,
            User = Env("USER", "turtle"),
            Password = Env("PASSWORD", "turtle")
        };

        /// <summary>
        /// Reuses the host:port string from Pars so both paths reach the same server; Enlist=false
        /// keeps the connection out of any ambient transaction.
        /// </summary>
        private static NpgsqlConnection Connect(string database)
        {
            var conn = new NpgsqlConnection($"Host={Pars(database).Server};Database={database};Username={Env("USER", "turtle")};Password={Env("PASSWORD", "turtle")};Enlist=false");
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Drops the database while connected to the postgres database, since a database cannot be
        /// dropped from a connection to itself; WITH (FORCE) ends other sessions still open on it.
        /// </summary>
        private static void Drop(string database)
        {
            using (NpgsqlConnection conn = Connect("postgres"))
                new NpgsqlCommand($"DROP DATABASE IF EXISTS {database} WITH (FORCE)", conn).ExecuteNonQuery();
        }

        [Fact]
        public void TheCheckTellsGoodCredentialsFromAWrongPasswordAndAMissingDatabase()
        {
            // The configured test database must already exist, and a wrong password must be
            // reported as LoginFailed, not as a missing database.
            Assert.Equal(CheckServiceabilityResult.Success, new Cdb(Pars(Env("DATABASE", "turtle_test"))).CheckServiceability());
            ConnPars wrong = Pars(Env("DATABASE", "turtle_test"));
            wrong.Password += "x";
            Assert.Equal(CheckServiceabilityResult.LoginFailed, new Cdb(wrong).CheckServiceability());

            // The "N" format gives 32 hex digits with no hyphens, so the name is a valid unquoted
            // identifier and is unlikely to clash between runs.
            var cdb = new Cdb(Pars("turtle_" + Guid.NewGuid().ToString("N")));
            Assert.Equal(CheckServiceabilityResult.DatabaseNotFound, cdb.CheckServiceability());
            try
            {
                cdb.CreateDatabase();
                Assert.Contains(cdb.ConnPars.Database, cdb.GetDatabases());
                Assert.Equal(CheckServiceabilityResult.Success, cdb.CheckServiceability());
            }
            finally
            {
                Drop(cdb.ConnPars.Database);
            }
        }

        [Fact]
        public void TheDatabasePageListsTheServersDatabasesInTheBackgroundAndTellsAWrongPassword()
        {
            // Enumeration works in the background, so SpinUntil polls its progress flag for up to
            // 10 seconds and the test fails on timeout.
            var page = new DatabaseViewModel(null);
            DatabaseViewModel.EnumerateDBs(Pars("postgres"), page);
            Assert.True(SpinWait.SpinUntil(() => !page.EnumeratingDBsInProgress, 10000));
            Assert.Contains(Env("DATABASE", "turtle_test"), page.EnumeratedDBs);

            ConnPars wrong = Pars("postgres");
            wrong.Password += "x";
            // The connection test result is read straight after the call, and the message must end
            // with the check result's name.
            DatabaseViewModel.ConnectionTest(wrong, page);
            Assert.False(page.IsSuccessfulConnectionTestResult);
            Assert.EndsWith(CheckServiceabilityResult.LoginFailed.ToString(), page.ResultMessage);
        }

        [Fact]
        public void ADecodedFileIsStoredIntoADatabaseWithoutTablesAndReadsBack()
        {
            var connection = new ConnectionIdentTCPIP { Address = "ulogger.test", Port = 10001 };
            MSXEntries entries;
            using (var service = new StandInService(new SimulatedDevice(DevType.ULogger, connection, 17960011, true)))
                entries = RecordCodecTests.SaveAndLoad(service, new DeviceIdent(DevType.ULogger, connection, 17960011));
            Codec codec = Codec.Create(entries);
            // Decode returns false on failure, and the error reports become the assert message.
            Assert.True(codec.Decode(), codec.ErrorReportsToString());

            string database = "turtle_" + Guid.NewGuid().ToString("N");
            // The database is created empty, so FullStore has to create its tables itself; its
            // progress must end at 100.
            using (NpgsqlConnection conn = Connect("postgres"))
                new NpgsqlCommand($"CREATE DATABASE {database}", conn).ExecuteNonQuery();
            try
            {
                var progress = new List<int>();
                CdbDataStorer.FullStore(new Cdb(Pars(database)), codec.RecordData, entries.DevType, entries.FileName, (s, e) => progress.Add(e.Progress));
                Assert.Equal(100, progress.Last());

                // Expected rows are listed channel by channel in record order. They match the
                // query's ordering by channel id and time only if channels are stored in codec
                // order and each channel's records are in time order.
                var expected = codec.RecordData.Devices[0].Channels.SelectMany(c => c.Records.Select(r => (c.Name, r.Time, r.Value))).ToList();
                var actual = new List<(string, DateTime, double)>();
                using (NpgsqlConnection conn = Connect(database))
                using (NpgsqlDataReader reader = new NpgsqlCommand("SELECT d.serial_number, d.dev_type, d.file_name, c.name, r.rec_time, r.value FROM records r " +
                    "JOIN channels c ON c.id = r.channel_id JOIN devices d ON d.id = c.device_id ORDER BY c.id, r.rec_time", conn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Every row must carry the simulated device's serial number, its type name
                        // and the file name.
                        Assert.Equal((17960011, "ULogger", entries.FileName), (reader.GetInt32(0), reader.GetString(1), reader.GetString(2)));
                        actual.Add((reader.GetString(3), reader.GetDateTime(4), reader.GetDouble(5)));
                    }
                }
                Assert.Equal(expected, actual);
            }
            finally
            {
                Drop(database);
            }
        }
    }
}
