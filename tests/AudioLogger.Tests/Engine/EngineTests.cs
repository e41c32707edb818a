using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using DaldaRa;
using Xunit;

namespace AudioLogger.Tests.Engine
{
    /// <summary>
    /// The tests of the engine run on their own, not beside other tests: they set the virtual
    /// card's environment variables, count threads and keep time.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// The playing and recording engine on the virtual sound card (stubs/ManagedDirectX).
    /// </summary>
    [Collection("Engine")]
    public class EngineTests : IClassFixture<EngineFixture>
    {
        private readonly EngineFixture fx;

        public EngineTests(EngineFixture fx)
        {
            this.fx = fx;
        }

        private Player CreatePlayer()
        {
            // Players are created through the fixture's UI thread and bound to its form.
            return fx.OnUi(() => Player.CreatePlayer(32768, 8, DirectSoundPlayer.GetOutputChannels(true)[0], fx.Form));
        }

        /// <summary>The 16-bit samples that are not silent.</summary>
        private static IEnumerable<short> Sound(byte[] data)
        {
            // Reads little-endian 16-bit pairs, ignores an odd trailing byte and drops zero
            // samples, so silence before or after the tone does not count.
            return Enumerable.Range(0, data.Length / 2).Select(i => BitConverter.ToInt16(data, 2 * i)).Where(v => v != 0);
        }

        private static int PeakOf16Bit(byte[] data)
        {
            int peak = 0;
            for (int i = 0; i + 1 < data.Length; i += 2)
                peak = Math.Max(peak, Math.Abs((int)BitConverter.ToInt16(data, i)));
            return peak;
        }

        [Fact]
        public void Recorder_records_the_requested_format_for_the_time_recorded_and_its_meters_follow_a_tone()
        {
            // Makes the virtual card capture a 1000 Hz tone. The finally block clears it so later
            // tests do not inherit it.
            Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", "1000");
            var statuses = new List<AudioUnitStatus>();
            var recorder = new DirectSoundRecorder(98304, 8, DirectSoundRecorder.GetInputChannels(true)[1], fx.Form);
            try
            {
                recorder.StatusChanged += (s, e) => { lock (statuses) statuses.Add(e.CurrentStatus); };
                var destination = new MemoryStream();
                var format = new WaveFormat(2, 24, 48000);

                Stopwatch watch = Stopwatch.StartNew();
                recorder.BeginRecordSampleStream(destination, format);
                // The meters are enabled only after recording has begun.
                recorder.LeftMeter.Enabled = recorder.RightMeter.Enabled = true;
                Thread.Sleep(1200);
                int rms = recorder.LeftMeter.GetRmsValue();
                int peak = recorder.RightMeter.GetMaxPeak();
                recorder.Stop();
                // The time is read after Stop, so it bounds what can have been recorded.
                double seconds = watch.Elapsed.TotalSeconds;

                // The card hands over whole halves of 4096 frames, so up to two may still be on it.
                long expected = (long)(seconds * format.ByteRate);
                // Only whole frames are written: 2 channels × 3 bytes = 6 bytes. At 48000 Hz this
                // is 288000 bytes/s, and the slack is 3 × 4096 × 6 = 73728 bytes.
                Assert.Equal(0, destination.Length % format.BlockAlign);
                Assert.InRange(destination.Length, expected - 3 * 4096 * format.BlockAlign, expected);

                // A sine at half of full scale: peak 0.5 and RMS 0.35 of the meter's 16-bit scale.
                Assert.InRange(peak, 16000, 16500);
                Assert.InRange(rms, 11000, 12200);

                // The 24-bit samples hold the same tone.
                byte[] data = destination.ToArray();
                int max = 0;
                for (int i = 0; i + 2 < data.Length; i += 3)
                    max = Math.Max(max, Math.Abs((data[i] | data[i + 1] << 8 | data[i + 2] << 16) << 8 >> 8));
                Assert.InRange(max, 4100000, 4194304);

                // Status events may arrive after Stop returns, so the test waits for both.
                Assert.True(EngineFixture.WaitFor(() => { lock (statuses) return statuses.Count == 2; }, 2000));
                Assert.Equal(new[] { AudioUnitStatus.Recording, AudioUnitStatus.Stopped }, statuses.ToArray());
            }
            finally
            {
                recorder.Dispose();
                Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", null);
            }
        }

        [Fact]
        public void Player_loads_a_wave_plays_pauses_seeks_and_reaches_the_end_with_its_events_in_order()
        {
            string path = fx.WriteToneWave("tone.wav", 2, 48000, 1.0);
            var events = new List<string>();
            Player player = CreatePlayer();
            try
            {
                // Keeps the item loaded at its end and rewinds it to the start, as checked after
                // Stopped.
                player.AutoLoadAfterReachedEnd = true;
                player.StatusChanged += (s, e) => { lock (events) events.Add(e.CurrentStatus.ToString()); };
                player.StreamLoaded += (s, e) => { lock (events) events.Add("Loaded"); };
                player.Seeked += (s, e) => { lock (events) events.Add("Seeked " + e.NextSamplePosition); };

                Assert.True(player.Load(new PlayItem(new MediaURI(path))));
                Assert.Equal(48000u, player.MediaSampleCount);
                Assert.Equal(TimeSpan.FromSeconds(1), player.MediaDuration);

                player.Play();
                Thread.Sleep(300);
                player.Pause();
                // 300 ms is about 14400 samples. The range is wide to allow for timing.
                Assert.InRange(player.GetSamplePosition(), 4000u, 36000u);
                // 0.5 s × 48000 = 24000, the position the Seeked event reports.
                player.Seek(TimeSpan.FromSeconds(0.5));
                Assert.True(player.GetSamplePosition() >= 24000);
                player.Play();

                Assert.True(EngineFixture.WaitFor(() => { lock (events) return events.Count == 6; }, 3000));
                Assert.Equal(new[] { "Loaded", "Playing", "Paused", "Seeked 24000", "Playing", "Stopped" }, events);
                // Kept loaded, back at the start.
                Assert.True(player.HasMediaLoaded);
                Assert.Equal(0u, player.GetSamplePosition());
            }
            finally
            {
                player.Dispose();
            }
        }

        [Fact]
        public void Player_keeps_seeks_within_the_marks_and_ends_at_the_mark_out()
        {
            string path = fx.WriteToneWave("marks.wav", 1, 48000, 1.0);
            string played = Path.Combine(fx.Dir, "marks.raw");
            // The virtual card writes everything it plays to this file.
            Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", played);
            var seeked = new List<uint>();
            var stopped = new ManualResetEvent(false);
            Player player = CreatePlayer();
            try
            {
                player.AutoLoadAfterReachedEnd = true;
                player.Seeked += (s, e) => { lock (seeked) seeked.Add(e.NextSamplePosition); };
                player.StatusChanged += (s, e) => { if (e.CurrentStatus == AudioUnitStatus.Stopped) stopped.Set(); };

                // The marks 0.25 s and 0.5 s are samples 12000 and 24000. Loading places the
                // position at the mark-in.
                Assert.True(player.Load(new PlayItem(new MediaURI(path), TimeSpan.FromSeconds(0.25), TimeSpan.FromSeconds(0.5))));
                Assert.Equal(12000u, player.GetSamplePosition());
                // 0.9 s lies past the mark-out and is held at 24000. Sample 0 lies before the
                // mark-in and is raised to 12000. 0.375 s = 18000 lies inside.
                player.Seek(TimeSpan.FromSeconds(0.9));
                player.Seek(0u);
                player.Seek(TimeSpan.FromSeconds(0.375));

                Stopwatch watch = Stopwatch.StartNew();
                player.Play();
                Assert.True(stopped.WaitOne(10000));
                Assert.True(watch.Elapsed.TotalSeconds > 0.05);
                // 0.125 s were left before the mark out (5750 samples not silent); the rest of the
                // second (28750) was not played. A device that runs short plays again what its
                // buffer held, which adds to the count and never takes from it.
                Assert.InRange(Sound(File.ReadAllBytes(played)).Count(), 5000, 28000);
                // At the mark-out the item rewinds to the mark-in, not to 0.
                Assert.Equal(12000u, player.GetSamplePosition());
                Assert.True(EngineFixture.WaitFor(() => { lock (seeked) return seeked.Count == 3; }, 2000));
                Assert.Equal(new uint[] { 24000, 12000, 18000 }, seeked);
            }
            finally
            {
                player.Dispose();
                Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", null);
            }
        }

        [Fact]
        public void Player_that_cannot_load_an_item_reports_it_and_stays_empty()
        {
            var failed = new ManualResetEvent(false);
            Player player = CreatePlayer();
            try
            {
                player.LoadFailed += (s, e) => failed.Set();
                Assert.False(player.Load(new PlayItem(new MediaURI(Path.Combine(fx.Dir, "missing.wav")))));
                Assert.True(failed.WaitOne(2000));
                Assert.False(player.HasMediaLoaded);
                // With nothing loaded, Play leaves the player Stopped.
                player.Play();
                Assert.Equal(AudioUnitStatus.Stopped, player.Status);
                // The speed range is known before anything is loaded.
                Assert.InRange(player.MaxSpeed, 2f, 5f);
            }
            finally
            {
                player.Dispose();
            }
        }

        [Fact]
        public void Live_feed_plays_from_a_stream_and_is_unloaded_at_its_end()
        {
            string played = Path.Combine(fx.Dir, "live.raw");
            Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", played);
            // 0.6 s of 16-bit mono at 48000 Hz = 57600 bytes, more than the 16384 bytes compared
            // below.
            byte[] feed = EngineFixture.Tone(1, 16, 48000, 0.6);
            var stopped = new ManualResetEvent(false);
            Player player = CreatePlayer();
            try
            {
                // With this off, the live feed is unloaded at its end, as asserted.
                player.AutoLoadAfterReachedEnd = false;
                player.StatusChanged += (s, e) => { if (e.CurrentStatus == AudioUnitStatus.Stopped) stopped.Set(); };
                player.LoadLiveFeed(new LivePlayItem(new MemoryStream(feed), new WaveFormat(1, 16, 48000)));
                player.Play();

                Assert.True(stopped.WaitOne(3000));
                Assert.False(player.HasMediaLoaded);
            }
            finally
            {
                player.Dispose();
                Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", null);
            }
            // What the card played starts with the feed: the two halves of its buffer.
            byte[] heard = File.ReadAllBytes(played);
            // 16384 bytes = 8192 samples of 16-bit mono.
            Assert.True(heard.Length >= 16384);
            Assert.Equal(feed.Take(16384), heard.Take(16384));
        }

        [Fact]
        public void Live_feed_after_an_item_in_its_fade_in_plays_at_full_volume()
        {
            string path = fx.WriteToneWave("fadein.wav", 1, 48000, 1.0);
            Player player = CreatePlayer();
            try
            {
                var item = new PlayItem(new MediaURI(path));
                item.FadeInDuration = TimeSpan.FromSeconds(1);
                Assert.True(player.Load(item));
                // The 1 s fade-in starts the item at volume 0. Loading the live feed must bring it
                // back to 1.
                Assert.True(EngineFixture.WaitFor(() => player.LeftMeter.Volume == 0f, 2000));
                // 9600 bytes are 0.1 s of 16-bit mono at 48000 Hz.
                player.LoadLiveFeed(new LivePlayItem(new MemoryStream(new byte[9600]), new WaveFormat(1, 16, 48000)));
                Assert.True(EngineFixture.WaitFor(() => player.LeftMeter.Volume == 1f, 2000));
            }
            finally
            {
                player.Dispose();
            }
        }

        [Fact]
        public void Monitor_passes_the_input_to_the_output_while_enabled()
        {
            string played = Path.Combine(fx.Dir, "monitor.raw");
            Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", "1000");
            Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", played);
            var recorder = new DirectSoundRecorder(98304, 8, DirectSoundRecorder.GetInputChannels(true)[0], fx.Form);
            try
            {
                // The form's handle is read on the UI thread that owns the form.
                recorder.SetMonitorParameters(DirectSoundPlayer.GetOutputChannels(true)[0], 65536, fx.OnUi(() => fx.Form.Handle));
                recorder.MonitorEnabled = true;
                recorder.BeginRecordSampleStream(new MemoryStream(), new WaveFormat(1, 16, 48000));
                Thread.Sleep(800);
                recorder.MonitorEnabled = false;
                // The file length is taken when the monitor is disabled. It must not grow during
                // the next 300 ms.
                long heardWhileEnabled = new FileInfo(played).Length;
                Thread.Sleep(300);

                // The output stopped when the monitor was disabled, though recording goes on.
                Assert.Equal(heardWhileEnabled, new FileInfo(played).Length);
                Assert.Equal(AudioUnitStatus.Recording, recorder.Status);
                // The monitored tone is at half of full scale, so its peak is about 16384.
                Assert.InRange(PeakOf16Bit(File.ReadAllBytes(played)), 16000, 16400);
            }
            finally
            {
                recorder.Dispose();
                Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", null);
                Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", null);
            }
        }

        [Fact]
        public void Stop_and_Dispose_end_the_engine_threads()
        {
            string[] names = { "PlayerFill", "RecorderDrain", "VirtualDevice", "MonitorFill" };
            Func<int> engineThreads = () => EngineFixture.ThreadNames().Count(n => names.Contains(n));
            // The count taken first allows for engine threads left by other tests. At the end,
            // only a return to this count is required.
            int before = engineThreads();
            string path = fx.WriteToneWave("threads.wav", 2, 48000, 1.0);
            var recorder = new DirectSoundRecorder(98304, 8, DirectSoundRecorder.GetInputChannels(true)[0], fx.Form);
            Player player = CreatePlayer();
            recorder.SetMonitorParameters(DirectSoundPlayer.GetOutputChannels(true)[1], 65536, IntPtr.Zero);
            recorder.MonitorEnabled = true;
            recorder.BeginRecordSampleStream(new MemoryStream(), new WaveFormat(2, 16, 44100));
            player.Load(new PlayItem(new MediaURI(path)));
            player.Play();
            Thread.Sleep(300);
            // All four named threads run while recording, monitoring and playing.
            Assert.Empty(names.Except(EngineFixture.ThreadNames()));

            recorder.Stop();
            player.Stop(false);
            recorder.Dispose();
            player.Dispose();
            Assert.True(EngineFixture.WaitFor(() => engineThreads() <= before, 2000));
        }

        [Fact]
        public void Player_plays_a_wave_to_its_last_sample_before_it_stops()
        {
            string path = fx.WriteToneWave("end.wav", 2, 48000, 1.5);
            string played = Path.Combine(fx.Dir, "end.raw");
            Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", played);
            var stopped = new ManualResetEvent(false);
            Player player = CreatePlayer();
            try
            {
                player.StatusChanged += (s, e) => { if (e.CurrentStatus == AudioUnitStatus.Stopped) stopped.Set(); };
                Assert.True(player.Load(new PlayItem(new MediaURI(path))));
                player.Play();
                Assert.True(stopped.WaitOne(3000));
                // Nothing is lost and the last 0.25 s close what was played; a device that ran short
                // played silence or again what its buffer held, never less.
                short[] tone = Sound(EngineFixture.Tone(2, 16, 48000, 1.5)).ToArray(), output = Sound(File.ReadAllBytes(played)).ToArray();
                Assert.True(output.Length >= tone.Length);
                Assert.Equal(tone.Skip(tone.Length - 24000), output.Skip(output.Length - 24000));
            }
            finally
            {
                player.Dispose();
                Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", null);
            }
        }

        [Fact]
        public void WMPlayer_plays_a_wave_on_the_wave_mapper_to_its_end()
        {
            string path = fx.WriteToneWave("wm.wav", 1, 44100, 0.5);
            string played = Path.Combine(fx.Dir, "wm.raw");
            Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", played);
            var stopped = new ManualResetEvent(false);
            // The kind of channel decides which player is created; the next line checks it is a
            // WMPlayer.
            Player player = Player.CreatePlayer(32768, 8, WMPlayer.GetOutputChannels(true)[0], fx.Form);
            try
            {
                Assert.IsType<WMPlayer>(player);
                player.StatusChanged += (s, e) => { if (e.CurrentStatus == AudioUnitStatus.Stopped) stopped.Set(); };
                Assert.True(player.Load(new PlayItem(new MediaURI(path))));
                player.Play();
                Assert.True(stopped.WaitOne(3000));
            }
            finally
            {
                player.Dispose();
                Environment.SetEnvironmentVariable("DALDARA_PLAYBACK_FILE", null);
            }
            byte[] samples = EngineFixture.Tone(1, 16, 44100, 0.5);
            // The played bytes begin with exactly the tone's bytes.
            Assert.Equal(samples, File.ReadAllBytes(played).Take(samples.Length));
        }

        [Fact]
        public void Meter_shows_the_level_of_its_meter_output()
        {
            Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", "1000");
            var recorder = new DirectSoundRecorder(98304, 8, DirectSoundRecorder.GetInputChannels(true)[0], fx.Form);
            // The bar spans -48 dB to 0 dB, and above -18 dB it is drawn in the critical color.
            Meter meter = fx.OnUi(() => new Meter { Size = new System.Drawing.Size(40, 200), Range = -48, CriticalRange = -18 });
            try
            {
                recorder.BeginRecordSampleStream(new MemoryStream(), new WaveFormat(1, 16, 48000));
                recorder.RightMeter.Enabled = true;
                fx.OnUi(() => { meter.Initialize(recorder.RightMeter); return 0; });
                Thread.Sleep(600);

                // The tone's RMS is -9 dBFS: of the 191 rows of the bar, 119 are lit up to -18 dB
                // and 36 more, in the critical color, up to -9 dB.
                int[] lit = fx.OnUi(() => LitRows(meter));
                Assert.InRange(lit[0], 117, 121);
                Assert.InRange(lit[1], 32, 40);

                fx.OnUi(() => { meter.UnInitialize(); return 0; });
                lit = fx.OnUi(() => LitRows(meter));
                // Once uninitialised, the meter shows no lit rows.
                Assert.Equal(new[] { 0, 0 }, lit);
            }
            finally
            {
                recorder.Dispose();
                fx.OnUi(() => { meter.Dispose(); return 0; });
                Environment.SetEnvironmentVariable("DALDARA_CAPTURE_TONE", null);
            }
        }

        /// <summary>
        /// Rows of the bar drawn in the normal and in the critical color.
        /// </summary>
        private static int[] LitRows(Meter meter)
        {
            using (var bitmap = new System.Drawing.Bitmap(meter.Width, meter.Height))
            {
                meter.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, meter.Width, meter.Height));
                int normal = 0, critical = 0;
                for (int y = 0; y < meter.Height; y++)
                {
                    // Only one column, a third of the width in, is sampled for each row.
                    int argb = bitmap.GetPixel(meter.Width / 3, y).ToArgb();
                    if (argb == meter.NormalRangeColor.ToArgb()) normal++;
                    if (argb == meter.CriticalRangeColor.ToArgb()) critical++;
                }
                return new[] { normal, critical };
            }
        }

        [Fact]
        public void Channel_read_back_from_the_settings_equals_the_device_list_entry()
        {
            DirectSoundChannel input = DirectSoundRecorder.GetInputChannels(false)[0];
            var formatter = new BinaryFormatter();
            var stored = new MemoryStream();
            // Serialising and deserialising the channel stands for storing it in the settings and
            // reading it back.
            formatter.Serialize(stored, input);
            stored.Position = 0;
            var readBack = (Channel)formatter.Deserialize(stored);

            // Contains compares by equality, so the channel read back must equal its list entry by
            // value.
            Assert.Contains(readBack, DirectSoundRecorder.GetInputChannels(true));
            Assert.Equal(input.Description, readBack.Description);
            // Another device, or the default device as an output, is another channel.
            Assert.NotEqual(readBack, DirectSoundRecorder.GetInputChannels(true)[0]);
            Assert.NotEqual<Channel>(DirectSoundRecorder.GetInputChannels(true)[0], DirectSoundPlayer.GetOutputChannels(true)[0]);
        }
    }
}
