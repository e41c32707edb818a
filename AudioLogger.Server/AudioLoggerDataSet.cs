using System;
using System.Data;
using System.Data.Common;
using SqlClient;

namespace AudioLogger.Server
{
    /// <summary>
    /// The programme schedule of the radios (table WitnessSchedules) as the server reads and writes
    /// it: one typed table, filled and saved by AudioLoggerDataSetTableAdapters.WitnessSchedulesTableAdapter.
    /// </summary>
    public class AudioLoggerDataSet : DataSet
    {
        public class WitnessSchedulesDataTable : TypedTableBase<WitnessSchedulesRow>
        {
            public WitnessSchedulesDataTable()
            {
                TableName = "WitnessSchedules";
                Columns.Add("ID", typeof(int));
                Columns.Add("RadioID", typeof(int));
                Columns.Add("Title", typeof(string));
                Columns.Add("StartDate", typeof(DateTime));
                Columns.Add("EndDate", typeof(DateTime));
                Columns.Add("OriginalProgramID", typeof(long));
                Columns.Add("ExportMP3", typeof(bool));
                Columns.Add("ExportWav", typeof(bool));
                Columns.Add("SampleRate", typeof(int));
                Columns.Add("BitsPerSample", typeof(int));
                Columns.Add("Mp3Bitrate", typeof(int));
                // New rows default to not exported, so GetItemsForAutoExport picks them up.
                Columns.Add("AutoExported", typeof(bool)).DefaultValue = false;
                Columns.Add("LastAutoExportPath", typeof(string));
            }

            public WitnessSchedulesRow NewWitnessSchedulesRow()
            {
                // NewRow builds through NewRowFromBuilder, so the cast always holds.
                return (WitnessSchedulesRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new WitnessSchedulesRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(WitnessSchedulesRow);
            }
        }

        public class WitnessSchedulesRow : DataRow
        {
            internal WitnessSchedulesRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// These getters cast the stored value. A column holding DBNull throws
            /// InvalidCastException, so check the matching Is...Null method first where one exists.
            /// </summary>
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public int RadioID { get { return (int)this["RadioID"]; } set { this["RadioID"] = value; } }
            public string Title { get { return (string)this["Title"]; } set { this["Title"] = value; } }
            public DateTime StartDate { get { return (DateTime)this["StartDate"]; } set { this["StartDate"] = value; } }
            public DateTime EndDate { get { return (DateTime)this["EndDate"]; } set { this["EndDate"] = value; } }
            public long OriginalProgramID { get { return (long)this["OriginalProgramID"]; } set { this["OriginalProgramID"] = value; } }
            public bool ExportMP3 { get { return (bool)this["ExportMP3"]; } set { this["ExportMP3"] = value; } }
            public bool ExportWav { get { return (bool)this["ExportWav"]; } set { this["ExportWav"] = value; } }
            public int SampleRate { get { return (int)this["SampleRate"]; } set { this["SampleRate"] = value; } }
            public int BitsPerSample { get { return (int)this["BitsPerSample"]; } set { this["BitsPerSample"] = value; } }
            public int Mp3Bitrate { get { return (int)this["Mp3Bitrate"]; } set { this["Mp3Bitrate"] = value; } }
            public bool AutoExported { get { return (bool)this["AutoExported"]; } set { this["AutoExported"] = value; } }
            public string LastAutoExportPath { get { return (string)this["LastAutoExportPath"]; } set { this["LastAutoExportPath"] = value; } }

            public bool IsTitleNull() { return IsNull("Title"); }
            public bool IsExportMP3Null() { return IsNull("ExportMP3"); }
            public bool IsExportWavNull() { return IsNull("ExportWav"); }
            public bool IsSampleRateNull() { return IsNull("SampleRate"); }
            public bool IsBitsPerSampleNull() { return IsNull("BitsPerSample"); }
            public bool IsMp3BitrateNull() { return IsNull("Mp3Bitrate"); }
            public bool IsLastAutoExportPathNull() { return IsNull("LastAutoExportPath"); }
        }
    }
}

namespace AudioLogger.Server.AudioLoggerDataSetTableAdapters
{
    /// <summary>
    /// Reads and writes table WitnessSchedules through Connection, opened for each call.
    /// </summary>
    public class WitnessSchedulesTableAdapter
    {
        /// <summary>
        /// Order matters. Insert drops the first four characters ("ID, ") to leave the columns it
        /// supplies, so ID must stay first, and its values must follow this order.
        /// </summary>
        private const string Columns = "ID, RadioID, Title, StartDate, EndDate, OriginalProgramID, ExportMP3, ExportWav, SampleRate, BitsPerSample, Mp3Bitrate, AutoExported, LastAutoExportPath";

        public WitnessSchedulesTableAdapter()
        {
            Connection = SqlClientFactory.Instance.CreateConnection();
        }

        public DbConnection Connection { get; set; }

        /// <summary>
        /// The radio's programmes starting from startDate up to (not including) endDate.
        /// </summary>
        public AudioLoggerDataSet.WitnessSchedulesDataTable GetDataByDateRange(DateTime startDate, DateTime endDate, int radioID)
        {
            // The range is half-open and tests StartDate only. A programme that starts before
            // startDate but is still running at that point is not returned.
            return Fill("SELECT " + Columns + " FROM WitnessSchedules WHERE RadioID=@RadioID AND StartDate>=@StartDate AND StartDate<@EndDate ORDER BY StartDate",
                "@RadioID", radioID, "@StartDate", startDate, "@EndDate", endDate);
        }

        /// <summary>
        /// The radio's programmes not auto-exported yet.
        /// </summary>
        public AudioLoggerDataSet.WitnessSchedulesDataTable GetItemsForAutoExport(int radioID)
        {
            return Fill("SELECT " + Columns + " FROM WitnessSchedules WHERE RadioID=@RadioID AND AutoExported=0 ORDER BY StartDate", "@RadioID", radioID);
        }

        /// <summary>
        /// Inserts the row, a new one, and gives it the ID the table made. Returns the rows inserted.
        /// </summary>
        public int Insert(AudioLoggerDataSet.WitnessSchedulesRow row)
        {
            object[] values = new object[] { "@RadioID", row["RadioID"], "@Title", row["Title"], "@StartDate", row["StartDate"], "@EndDate", row["EndDate"],
                "@OriginalProgramID", row["OriginalProgramID"], "@ExportMP3", row["ExportMP3"], "@ExportWav", row["ExportWav"], "@SampleRate", row["SampleRate"],
                "@BitsPerSample", row["BitsPerSample"], "@Mp3Bitrate", row["Mp3Bitrate"], "@AutoExported", row["AutoExported"], "@LastAutoExportPath", row["LastAutoExportPath"] };
            // The generated ID is read in the same command as the insert, because the connection
            // closes after every call.
            object id = Execute(command => command.ExecuteScalar(),
                "INSERT INTO WitnessSchedules (" + Columns.Substring(4) + ") VALUES (@RadioID, @Title, @StartDate, @EndDate, @OriginalProgramID, @ExportMP3, @ExportWav, @SampleRate, @BitsPerSample, @Mp3Bitrate, @AutoExported, @LastAutoExportPath);" +
                " SELECT LAST_INSERT_ID()", values);
            // Convert rather than a cast, since the boxed numeric type of the scalar is up to the
            // provider.
            row.ID = Convert.ToInt32(id);
            // The row is marked unchanged so it no longer counts as a pending insert.
            row.AcceptChanges();
            // Always 1; the affected count is not read back.
            return 1;
        }

        /// <summary>
        /// Returns the rows affected, which is 0 when no row has the ID. RadioID, OriginalProgramID
        /// and LastAutoExportPath stay as they are.
        /// </summary>
        public int UpdateSchedule(string title, DateTime startDate, DateTime endDate, int sampleRate, int bitsPerSample, bool exportMP3, bool exportWav, int mp3Bitrate, bool autoExported, int id)
        {
            return (int)Execute(command => command.ExecuteNonQuery(),
                "UPDATE WitnessSchedules SET Title=@Title, StartDate=@StartDate, EndDate=@EndDate, SampleRate=@SampleRate, BitsPerSample=@BitsPerSample, ExportMP3=@ExportMP3, ExportWav=@ExportWav, Mp3Bitrate=@Mp3Bitrate, AutoExported=@AutoExported WHERE ID=@ID",
                "@Title", title, "@StartDate", startDate, "@EndDate", endDate, "@SampleRate", sampleRate, "@BitsPerSample", bitsPerSample,
                "@ExportMP3", exportMP3, "@ExportWav", exportWav, "@Mp3Bitrate", mp3Bitrate, "@AutoExported", autoExported, "@ID", id);
        }

        public int Delete(int id)
        {
            return (int)Execute(command => command.ExecuteNonQuery(), "DELETE FROM WitnessSchedules WHERE ID=@ID", "@ID", id);
        }

        /// <summary>
        /// Marks the programme auto-exported to the file path (relative, without extension), or
        /// skipped when path is null.
        /// </summary>
        public int RegisterAutoExport(string path, int id)
        {
            // A null path is stored as NULL, and the row is still marked exported.
            return (int)Execute(command => command.ExecuteNonQuery(), "UPDATE WitnessSchedules SET AutoExported=1, LastAutoExportPath=@Path WHERE ID=@ID", "@Path", path, "@ID", id);
        }

        /// <summary>
        /// Copies reader columns into the row by name, so each selected column must exist in the
        /// table. DBNull values are kept as they are, for the Is...Null methods.
        /// </summary>
        private AudioLoggerDataSet.WitnessSchedulesDataTable Fill(string sql, params object[] parameters)
        {
            return (AudioLoggerDataSet.WitnessSchedulesDataTable)Execute(command =>
            {
                AudioLoggerDataSet.WitnessSchedulesDataTable table = new AudioLoggerDataSet.WitnessSchedulesDataTable();
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        AudioLoggerDataSet.WitnessSchedulesRow row = table.NewWitnessSchedulesRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.GetValue(i);
                        table.Rows.Add(row);
                    }
                }
                // The fetched rows are marked unchanged, so the table reports no pending changes.
                table.AcceptChanges();
                return table;
            }, sql, parameters);
        }

        /// <summary>
        /// Runs the SQL with the parameters, given as name and value in turn (null is NULL).
        /// </summary>
        private object Execute(Func<DbCommand, object> run, string sql, params object[] parameters)
        {
            try
            {
                Connection.Open();
                DbCommand command = Connection.CreateCommand();
                command.CommandText = sql;
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = (string)parameters[i];
                    // ADO.NET needs DBNull.Value to send SQL NULL.
                    parameter.Value = parameters[i + 1] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                return run(command);
            }
            finally
            {
                Connection.Close();
            }
        }
    }
}
