using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DaldaRa;
using LanroTia;
using Xunit;

namespace AudioLogger.Tests.Controls
{
    public class PlayerTests : IDisposable
    {
        private const int Rate = 22050;
        /// <summary>
        /// A unique name per test instance. Dispose deletes the file after each test.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "lanrotia-" + Guid.NewGuid().ToString("N") + ".wav");

        public PlayerTests()
        {
            // Two seconds of a 440 Hz tone, 16-bit mono.
            int samples = Rate * 2;
            using (var file = new BinaryWriter(File.Create(path)))
            {
                // 44100 samples of 16-bit mono give 88200 bytes of data, the size both chunk
                // headers are given.
                file.Write(WaveHelper.CreateRiffAndFormatChunks(samples * 2, 0, Rate, 1, 16));
                file.Write(WaveHelper.CreateDataChunkPreamble(samples * 2));
                for (int i = 0; i < samples; i++)
                    file.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / Rate)));
            }
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        private static T Find<T>(Control player, string name) where T : Control
        {
            // Searches nested controls too. It throws if no control has the name.
            return (T)player.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Pumps messages so the player's UI updates run. It returns quietly on timeout and leaves
        /// the check to the caller's asserts.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        [Fact]
        public void PlayerPlaysAWavFileWithItsBarAndElapsedTimeFollowingThePosition()
        {
            using (var form = new Form())
            using (var player = new LanroTia.Player())
            {
                form.Controls.Add(player);
                form.Show(); // Load initialises the player on the first output channel
                var bar = Find<ColorProgressBar>(player, "cpbPlaying");
                var elapsed = Find<TimeViewer>(player, "tmvElapsed");

                player.SetSoundItem(path);
                // Waits until the bar has passed one second of samples (22050).
                PumpUntil(() => bar.Value >= Rate, 4000);

                Assert.Equal(AudioUnitStatus.Playing, player.InternalPlayer.Status);
                // The bar's maximum is the item's sample count: 2 s × 22050 = 44100.
                Assert.Equal((uint)(Rate * 2), bar.MaxValue);
                Assert.InRange(bar.Value, (uint)Rate, (uint)(Rate * 2));
                // The elapsed view rounds up to whole seconds.
                Assert.Equal(TimeSpan.FromSeconds(Math.Ceiling((double)bar.Value / Rate)), elapsed.Duration);
                // The player is uninitialised before the form and player are disposed.
                player.Uninitialize();
            }
        }

        [Fact]
        public void MarksSetInEditModeBoundWhatPlaysInApplyMode()
        {
            using (var form = new Form())
            using (var player = new LanroTia.Player())
            {
                form.Controls.Add(player);
                form.Show();
                var bar = Find<ColorProgressBar>(player, "cpbPlaying");

                player.MarkInOutMode = PlayerMarkInOutMode.EditMode;
                player.SetSoundItem(path);
                // The marks are set only after the item is loaded and the bar knows its length.
                PumpUntil(() => player.HasMedia && bar.MaxValue == Rate * 2, 2000);
                player.MarkIn = TimeSpan.FromSeconds(0.5);
                player.MarkOut = TimeSpan.FromSeconds(1.0);

                player.MarkInOutMode = PlayerMarkInOutMode.ApplyMode;
                player.SetSoundItem(path, player.MarkIn, player.MarkOut);
                uint lowest = uint.MaxValue, highest = 0;
                var watch = Stopwatch.StartNew();
                PumpUntil(() =>
                {
                    if (player.InternalPlayer.Status == AudioUnitStatus.Playing)
                    {
                        uint position = player.InternalPlayer.GetSamplePosition();
                        lowest = Math.Min(lowest, position);
                        highest = Math.Max(highest, position);
                    }
                    // Stops waiting only after play was seen and has ended, so a player that never
                    // started cannot pass.
                    return highest > 0 && player.InternalPlayer.Status == AudioUnitStatus.Stopped;
                }, 4000);

                // Play starts at the mark-in and ends at the mark-out, long before the item's end.
                Assert.Equal(AudioUnitStatus.Stopped, player.InternalPlayer.Status);
                // 0.5 s lies between the marks. The 1.5 s limit is below the item's 2 s, so
                // playing to the end fails the test.
                Assert.True(watch.ElapsedMilliseconds < 1500, "played past the mark-out");
                // The mark-in is 0.5 × 22050 = 11025 samples, and the mark-out is 22050.
                Assert.InRange(lowest, (uint)(Rate * 0.5), (uint)Rate);
                Assert.InRange(highest, lowest, (uint)Rate);
                Assert.Equal((uint)(Rate * 0.5), player.InternalPlayer.CurrentPlayingItem.MarkInSamplePos);
                Assert.Equal((uint)Rate, player.InternalPlayer.CurrentPlayingItem.MarkOutSamplePos);
                player.Uninitialize();
            }
        }
    }
}
