using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using AudioLogger.Common;
using AudioLogger.Server;
using AudioLogger.Tests.Server;
using DaldaRa;
using Galrovel.Common.Remoting;
using Xunit;

namespace AudioLogger.Tests.ServerAudio
{
    /// <summary>
    /// A radio (added through RadiosService, as the licence keeps the client from adding one) with
    /// recorded 24-bit 48 kHz wave files made in the recorder's layout
    /// (&lt;dir&gt;\yyyy-MM-dd\HH\name-mm-ss.wav) and the recorder's rinf file naming that folder.
    /// </summary>
    public class Recordings : IDisposable
    {
        public static readonly DateTime Start = new DateTime(2024, 3, 5, 10, 0, 0);
        public readonly string Directory = Path.Combine(Path.GetTempPath(), "audiologger-" + Guid.NewGuid().ToString("N"));
        public readonly Radio Radio;
        private readonly string rinfFile;

        public Recordings(bool withRecorder, RecordFormat format = RecordFormat.NativeWav)
        {
            RadiosService radios = new RadiosService();
            string title = "audio test " + Guid.NewGuid().ToString("N");
            radios.AddRadio(new Radio { ID = -1, Title = title, RecordFormat = format, Mp3Settings = new Mp3Settings { Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate128 } });
            Radio = radios.GetAllRadios().Single(r => r.Title == title);
            if (!withRecorder)
                return;

            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RecorderInfo");
            System.IO.Directory.CreateDirectory(folder);
            rinfFile = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".rinf.xml");
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<RecorderInfo Username=\"\" Password=\"\"><Recorders><Recorder Priority=\"0\"><ID>" + Radio.ID +
                "</ID><IsStereo>false</IsStereo><DestinationDirectory /></Recorder></Recorders></RecorderInfo>");
            doc.SelectSingleNode("//DestinationDirectory").InnerText = Directory;
            doc.Save(rinfFile);
        }

        /// <summary>
        /// A mono file from the given second of Start, of the given seconds: a 440 Hz tone whose
        /// samples are told apart by the file's number.
        /// </summary>
        public void Record(int fromSecond, int seconds, int number)
        {
            byte[] samples = Samples(seconds, number);
            using (FileStream file = Create(fromSecond, "wav"))
            {
                byte[] riff = WaveHelper.CreateRiffAndFormatChunks(samples.Length, 0, 48000, 1, 24);
                byte[] data = WaveHelper.CreateDataChunkPreamble(samples.Length);
                file.Write(riff, 0, riff.Length);
                file.Write(data, 0, data.Length);
                file.Write(samples, 0, samples.Length);
            }
        }

        /// <summary>
        /// An MP3 file (128 kbps) as the recorder encodes, of a 440 Hz tone.
        /// </summary>
        public void RecordMp3(int fromSecond, int seconds)
        {
            byte[] samples = Samples(seconds, 0);
            using (Stream mp3 = new WavToMp3StreamWriter(new WaveFormat(1, 24, 48000), new Mp3ConversionSettings(), Create(fromSecond, "mp3")))
                mp3.Write(samples, 0, samples.Length);
        }

        private FileStream Create(int fromSecond, string extension)
        {
            DateTime start = Start.AddSeconds(fromSecond);
            string dir = Path.Combine(Directory, start.ToString("yyyy-MM-dd", CultureInfo.GetCultureInfo("en-US")), start.ToString("HH"));
            System.IO.Directory.CreateDirectory(dir);
            return File.Create(Path.Combine(dir, "radio" + start.ToString("-mm-ss") + "." + extension));
        }

        public static byte[] Samples(int seconds, int number)
        {
            byte[] samples = new byte[seconds * 48000 * 3];
            for (int i = 0; i < samples.Length / 3; i++)
            {
                int v = (int)(Math.Sin(2 * Math.PI * 440 * i / 48000) * 0x300000) + number;
                samples[i * 3] = (byte)v;
                samples[i * 3 + 1] = (byte)(v >> 8);
                samples[i * 3 + 2] = (byte)(v >> 16);
            }
            return samples;
        }

        /// <summary>
        /// The host's address of the range from Start, dates on the Persian calendar as the host reads them.
        /// </summary>
        public string Url(int port, int fromSecond, int toSecond, string extension)
        {
            PersianCalendar calendar = new PersianCalendar();
            Func<DateTime, string> format = d => string.Format("{0:0000}{1:00}{2:00}-{3:HHmmss}", calendar.GetYear(d), calendar.GetMonth(d), calendar.GetDayOfMonth(d), d);
            return string.Format("http://127.0.0.1:{0}/audiologger_{1}~{2}.{3}?RadioID={4}", port,
                format(Start.AddSeconds(fromSecond)), format(Start.AddSeconds(toSecond)), extension, Radio.ID);
        }

        public void Dispose()
        {
            new RadiosService().RemoveRadio(Radio.ID);
            if (rinfFile != null)
                File.Delete(rinfFile);
            if (System.IO.Directory.Exists(Directory))
                System.IO.Directory.Delete(Directory, true);
        }
    }

    [Collection("Server")]
    public class ServerAudioTests
    {
        private const int HttpPort = 18400;
        private readonly ServerFixture server;

        public ServerAudioTests(ServerFixture server)
        {
            this.server = server;
        }

        private static byte[] Get(string url, long from, long to)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = null;
            if (to >= 0)
                request.AddRange(from, to);
            else if (from > 0)
                request.AddRange(from);
            using (WebResponse response = request.GetResponse())
            using (MemoryStream body = new MemoryStream())
            {
                if (to >= 0 || from > 0)
                {
                    Assert.Equal(HttpStatusCode.PartialContent, ((HttpWebResponse)response).StatusCode);
                    Assert.StartsWith("bytes " + from + "-", response.Headers["Content-Range"]);
                }
                response.GetResponseStream().CopyTo(body);
                return body.ToArray();
            }
        }

        private static byte[] GetFromHost(string url, long from = 0, long to = -1)
        {
            WitnessHttpHost host = new WitnessHttpHost(HttpPort);
            host.Start();
            try
            {
                return Get(url, from, to);
            }
            finally
            {
                host.Stop();
            }
        }

        [Fact]
        public void RadioIsAddedRenamedAndRemoved()
        {
            IRadiosService radios = server.Get<IRadiosService>();
            string title = "radio " + Guid.NewGuid().ToString("N");
            radios.AddRadio(new Radio
            {
                ID = -1, Title = title, RecordFormat = RecordFormat.Mp3, Stereo = true,
                Mp3Settings = new Mp3Settings { Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate64, EncodeQuality = Mp3ConversionSettings.Mp3EncodeQuality.High, VoiceEncodeMode = true }
            });
            Radio added = radios.GetAllRadios().Single(r => r.Title == title);
            Assert.Equal(RecordFormat.Mp3, added.RecordFormat);
            Assert.True(added.Stereo);
            Assert.Equal(new Mp3Settings { Bitrate = Mp3ConversionSettings.Mp3Bitrate.Rate64, EncodeQuality = Mp3ConversionSettings.Mp3EncodeQuality.High, VoiceEncodeMode = true }, added.Mp3Settings);

            added.Title = title + " renamed";
            radios.UpdateRadio(added);
            Assert.Equal(title + " renamed", radios.GetAllRadios().Single(r => r.ID == added.ID).Title);

            radios.RemoveRadio(added.ID);
            Assert.DoesNotContain(radios.GetAllRadios(), r => r.ID == added.ID);
        }

        [Fact]
        public void SilenceBetweenTwoRecordedFilesIsReported()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                IRadiosService radios = server.Get<IRadiosService>();
                Assert.Equal(new[] { recordings.Radio.ID }, radios.GetRadiosIfAssociatedWithRecorder(new[] { recordings.Radio.ID, server.RadioIDs[0] }).Select(r => r.ID));

                SilenceDescriptor[] silences = radios.GetSilencesForTimeRange(recordings.Radio.ID, Recordings.Start, Recordings.Start.AddSeconds(7));
                Assert.Equal(new[] { 2.0, 4.0, 6.0, 7.0 }, silences.SelectMany(s => new[] { s.From.TotalSeconds, s.To.TotalSeconds }));
            }
        }

        [Fact]
        public void WaveOfARangeOverTwoFilesHasSilenceInTheGapAndRangeRequestsStartAtTheirByte()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                string url = recordings.Url(HttpPort, 0, 6, "wav");

                byte[] wave = GetFromHost(url);
                Assert.Equal(44 + 6 * 48000 * 3, wave.Length);
                byte[] expected = Recordings.Samples(2, 1).Concat(new byte[2 * 48000 * 3]).Concat(Recordings.Samples(2, 2)).ToArray();
                Assert.True(expected.SequenceEqual(wave.Skip(44)));

                Assert.True(wave.Skip(300000).SequenceEqual(GetFromHost(url, 300000)));
                Assert.True(wave.Skip(300000).Take(1000).SequenceEqual(GetFromHost(url, 300000, 300999)));
            }
        }

        [Fact]
        public void Mp3OfARangeOverTwoFilesDecodes()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                AssertDecodesToToneSilenceTone(GetFromHost(recordings.Url(HttpPort, 0, 6, "mp3")));
            }
        }

        [Fact]
        public void Mp3OfARadioRecordedInMp3JoinsItsFilesWithSilentFrames()
        {
            using (Recordings recordings = new Recordings(true, RecordFormat.Mp3))
            {
                recordings.RecordMp3(0, 2);
                recordings.RecordMp3(4, 2);
                AssertDecodesToToneSilenceTone(GetFromHost(recordings.Url(HttpPort, 0, 6, "mp3")));
            }
        }

        /// <summary>
        /// Six seconds of MP3: a tone, silence from 2 to 4 s, a tone.
        /// </summary>
        private static void AssertDecodesToToneSilenceTone(byte[] mp3)
        {
            float[] decoded = new float[6 * 48000 * 2];
            using (NLayer.MpegFile file = new NLayer.MpegFile(new MemoryStream(mp3)))
            {
                Assert.Equal(1, file.Channels);
                int count = file.ReadSamples(decoded, 0, decoded.Length);
                Assert.InRange(count / (double)file.SampleRate, 5.9, 6.1);
                Func<double, double, double> loudness = (from, to) =>
                    decoded.Skip((int)(from * file.SampleRate)).Take((int)((to - from) * file.SampleRate)).Max(v => Math.Abs(v));
                Assert.True(loudness(0.5, 1.5) > 0.1);
                Assert.True(loudness(2.5, 3.5) < 0.01);
                Assert.True(loudness(4.5, 5.5) > 0.1);
            }
        }

        /// <summary>
        /// Reads a continuous stream as the client does: away from the server's objects, through
        /// remoting.
        /// </summary>
        public class ContinuousReader : MarshalByRefObject
        {
            public byte[] Read(int radioID, int length, out int channels)
            {
                Stream stream = ActivatorHelper.GetService<IRadiosService>("tcp://127.0.0.1:{0}/RadiosService", ServerFixture.Port.ToString())
                    .GetContinuousStream(Recordings.Start, radioID, 48000, 24, out channels);
                byte[] read = new byte[length];
                for (int total = 0, n; total < read.Length; total += n)
                    n = stream.Read(read, total, Math.Min(65536, read.Length - total));
                stream.Close();
                return read;
            }
        }

        [Fact]
        public void ContinuousStreamFromAPastTimeReturnsTheRecordedSamplesInOrder()
        {
            using (Recordings recordings = new Recordings(true))
            {
                recordings.Record(0, 2, 1);
                recordings.Record(4, 2, 2);
                int channels;
                AppDomain client = AppDomain.CreateDomain("client", null, AppDomain.CurrentDomain.SetupInformation);
                byte[] read = ((ContinuousReader)client.CreateInstanceAndUnwrap(typeof(ContinuousReader).Assembly.FullName, typeof(ContinuousReader).FullName))
                    .Read(recordings.Radio.ID, 6 * 48000 * 3, out channels);
                AppDomain.Unload(client);
                Assert.Equal(1, channels);
                byte[] expected = Recordings.Samples(2, 1).Concat(new byte[2 * 48000 * 3]).Concat(Recordings.Samples(2, 2)).ToArray();
                Assert.True(expected.SequenceEqual(read));
            }
        }

        private static void AssertHostRefuses(string url, string description)
        {
            WebException error = Assert.Throws<WebException>(() => GetFromHost(url));
            HttpWebResponse response = (HttpWebResponse)error.Response;
            Assert.Equal(HttpStatusCode.NotAcceptable, response.StatusCode);
            Assert.Equal(description, response.StatusDescription);
        }

        [Fact]
        public void RangeOfARadioWithoutRecorderAnswersWithTheHostsError()
        {
            using (Recordings recordings = new Recordings(false))
                AssertHostRefuses(recordings.Url(HttpPort, 0, 6, "wav"), "No Recorder is association with the radio:" + recordings.Radio.ID + " in rinf file.");
        }

        [Fact]
        public void WaveOfARadioRecordedInMp3IsRefused()
        {
            using (Recordings recordings = new Recordings(true, RecordFormat.Mp3))
                AssertHostRefuses(recordings.Url(HttpPort, 0, 6, "wav"), "The requested radio is recorded in Mp3 format and no Wav can be provided.");
        }
    }
}
