using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using AudioLogger.Common;
using AudioLogger.Server.Rebuild;
using DaldaRa;
using SqlClient;

namespace AudioLogger.Server
{
    /// <summary>
    /// The radios (table Radios) and what their recorders recorded: silences and playback streams.
    /// </summary>
    public class RadiosService : MarshalByRefObject, IRadiosService
    {
        DbProviderFactory factory = SqlClientFactory.Instance;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IRadiosService Members

        public IList<Radio> GetAllRadios()
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = "SELECT ID, RadioName, RecordFormat, Stereo, Mp3Bitrate, Mp3EncodeQuality, Mp3VoiceEncodeMode FROM Radios ORDER BY ID";
                DbDataReader reader = command.ExecuteReader();
                List<Radio> radios = new List<Radio>();
                while (reader.Read())
                {
                    Radio radio = new Radio();
                    radio.ID = Convert.ToInt32(reader["ID"]);
                    radio.Title = reader["RadioName"].ToString();
                    radio.RecordFormat = (RecordFormat)Convert.ToInt32(reader["RecordFormat"]);
                    radio.Stereo = Convert.ToBoolean(reader["Stereo"]);
                    radio.Mp3Settings = new Mp3Settings();
                    radio.Mp3Settings.Bitrate = (Mp3ConversionSettings.Mp3Bitrate)Convert.ToInt32(reader["Mp3Bitrate"]);
                    radio.Mp3Settings.EncodeQuality = (Mp3ConversionSettings.Mp3EncodeQuality)Convert.ToInt32(reader["Mp3EncodeQuality"]);
                    radio.Mp3Settings.VoiceEncodeMode = Convert.ToBoolean(reader["Mp3VoiceEncodeMode"]);
                    radios.Add(radio);
                }
                return radios;
            }
        }

        public void AddRadio(Radio radio)
        {
            Execute("INSERT INTO Radios (RadioName, RecordFormat, Stereo, Mp3Bitrate, Mp3EncodeQuality, Mp3VoiceEncodeMode) VALUES (@Title, @RecordFormat, @Stereo, @Mp3Bitrate, @Mp3EncodeQuality, @Mp3VoiceEncodeMode)", radio);
        }

        public void UpdateRadio(Radio radio)
        {
            Execute("UPDATE Radios SET RadioName=@Title, RecordFormat=@RecordFormat, Stereo=@Stereo, Mp3Bitrate=@Mp3Bitrate, Mp3EncodeQuality=@Mp3EncodeQuality, Mp3VoiceEncodeMode=@Mp3VoiceEncodeMode WHERE ID=@ID", radio);
        }

        public void RemoveRadio(int radioID)
        {
            Execute("DELETE FROM Radios WHERE ID=@ID", new Radio { ID = radioID });
        }

        public IList<Radio> GetRadiosIfAssociatedWithRecorder(int[] radioIDs)
        {
            return GetAllRadios().Where(r => radioIDs.Contains(r.ID) && Recorder.GetRecorder(r, false) != null).ToList();
        }

        /// <summary>
        /// The stretches of the range with nothing recorded, from the range's start; all of it when
        /// the radio has no recorder.
        /// </summary>
        public SilenceDescriptor[] GetSilencesForTimeRange(int radioID, DateTime startDate, DateTime endDate)
        {
            Radio radio = GetAllRadios().FirstOrDefault(r => r.ID == radioID);
            Recorder recorder = radio == null ? null : Recorder.GetRecorder(radio, false);
            if (recorder == null)
                return new SilenceDescriptor[] { new SilenceDescriptor(TimeSpan.Zero, endDate - startDate) };
            return TimelineCache.GetTimeLine(recorder, startDate, endDate, Helpers.GetRebuildStrategy(radio, startDate, endDate)).GetSilenceRanges();
        }

        /// <summary>
        /// What is being recorded, from LiveOffset seconds ago (baseDate) on.
        /// </summary>
        public Stream GetLiveStream(int radioID, int sampleRate, int bitsPerSample, out int channels, out DateTime baseDate)
        {
            baseDate = DateTime.Now.AddSeconds(-Properties.Settings.Default.LiveOffset);
            return GetContinuousStream(DateTime.Now, radioID, sampleRate, bitsPerSample, out channels);
        }

        /// <summary>
        /// The recorded samples from startDate on without end, silence where nothing was recorded;
        /// null when the radio has no recorder.
        /// </summary>
        public Stream GetContinuousStream(DateTime startDate, int radioID, int sampleRate, int bitsPerSample, out int channels)
        {
            channels = 0;
            Radio radio = GetAllRadios().FirstOrDefault(r => r.ID == radioID);
            Recorder recorder = radio == null ? null : Recorder.GetRecorder(radio, false);
            if (recorder == null)
                return null;

            channels = radio.Stereo ? 2 : 1;
            Stream stream = new ContinuousStream(startDate, recorder.DestinationDirectoriesAndBackups, bitsPerSample / 8, radio.Stereo);
            if (sampleRate != 48000)
                stream = new ResampledSampleStreamWrapper(new WaveFormat((short)channels, 24, 48000), new WaveFormat((short)channels, 24, sampleRate), stream);
            if (bitsPerSample == 16)
                stream = new Wav24To16SampleStreamWrapper(stream);
            return new RemoteReadStream(stream);
        }

        #endregion

        private void Execute(string sql, Radio radio)
        {
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = Program.ConnectionString;
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                Mp3Settings mp3 = radio.Mp3Settings ?? new Mp3Settings { Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate128 };
                object[] values = { radio.ID, radio.Title, (int)radio.RecordFormat, radio.Stereo, (int)mp3.Bitrate, (int)mp3.EncodeQuality, mp3.VoiceEncodeMode };
                string[] names = { "@ID", "@Title", "@RecordFormat", "@Stereo", "@Mp3Bitrate", "@Mp3EncodeQuality", "@Mp3VoiceEncodeMode" };
                for (int i = 0; i < names.Length; i++)
                {
                    DbParameter p = command.CreateParameter();
                    p.ParameterName = names[i];
                    p.Value = values[i];
                    command.Parameters.Add(p);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
