using System;
using System.Data.Common;
using System.Linq;
using Melvitia.MelvitiaDatabase;
using Melvitia.RecordCodecs;
using Melvitia.Types;

namespace Melvitia.MelvitiaDatabaseStorers
{
    /// <summary>
    /// Stores decoded records in a database of exported records.
    /// </summary>
    public static class CdbDataStorer
    {
        #region Events
        /// <summary>
        /// Tells how far a store has come.
        /// </summary>
        public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

        /// <summary>
        /// How far a store has come.
        /// </summary>
        public class ProgressEventArgs : EventArgs
        {
            /// <summary>
            /// Per cent of the records stored.
            /// </summary>
            public int Progress { get; }

            /// <summary>
            /// Arguments of progress per cent.
            /// </summary>
            public ProgressEventArgs(int progress)
            {
                Progress = progress;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the devices, channels and records of a file in one transaction, creating the
        /// tables where the database has none; progress gets the per cent stored as it grows.
        /// </summary>
        public static void FullStore(Cdb cdb, RecordData data, DevType devType, string fileName, ProgressEventHandler progress)
        {
            int total = data.Devices.SelectMany(d => d.Channels).Sum(c => c.Records.Count), stored = 0, reported = -1;
            using (DbConnection conn = cdb.Open(false))
            {
                cdb.CreateTables(conn);
                using (DbTransaction tx = conn.BeginTransaction())
                {
                    foreach (RecordDataDevice device in data.Devices)
                    {
                        long deviceId = Insert(cdb, conn, tx, "devices (file_name, dev_type, serial_number, description)", fileName, devType.ToString(), device.SerialNumber, device.Description);
                        foreach (RecordDataChannel channel in device.Channels)
                        {
                            long channelId = Insert(cdb, conn, tx, "channels (device_id, name, unit)", deviceId, channel.Name, channel.Unit);
                            using (DbCommand cmd = Cdb.Command(conn, tx, "INSERT INTO records (channel_id, rec_time, value) VALUES (@p0, @p1, @p2)", channelId, DateTime.MinValue, 0.0))
                            {
                                foreach (RecordDataItem record in channel.Records)
                                {
                                    cmd.Parameters[1].Value = record.Time;
                                    cmd.Parameters[2].Value = record.Value;
                                    cmd.ExecuteNonQuery();
                                    int percent = ++stored * 100 / total;
                                    if (percent != reported)
                                        progress?.Invoke(null, new ProgressEventArgs(reported = percent));
                                }
                            }
                        }
                    }
                    tx.Commit();
                }
            }
            if (reported != 100)
                progress?.Invoke(null, new ProgressEventArgs(100));
        }

        /// <summary>
        /// Inserts a row of values into table (with its columns) and returns its id.
        /// </summary>
        private static long Insert(Cdb cdb, DbConnection conn, DbTransaction tx, string table, params object[] values)
        {
            string pars = string.Join(", ", values.Select((v, i) => "@p" + i));
            string sql = cdb.IsPostgreSql ? "INSERT INTO " + table + " VALUES (" + pars + ") RETURNING id"
                : "INSERT INTO " + table + " OUTPUT INSERTED.id VALUES (" + pars + ")";
            using (DbCommand cmd = Cdb.Command(conn, tx, sql, values))
            {
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }
        #endregion
    }
}
