using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using LanroTia;
using Xunit;

namespace AudioLogger.Tests.Controls
{
    public class WidgetTests
    {
        /// <summary>
        /// Draws the control into a bitmap of its own size, so the colours can be read back.
        /// </summary>
        private static Bitmap Render(Control control)
        {
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        private static Color At(Bitmap bitmap, double xFraction, int y)
        {
            // The x position is the given fraction of the width, truncated.
            return bitmap.GetPixel((int)(bitmap.Width * xFraction), y);
        }

        [Fact]
        public void MultiColorProgressBarPaintsEachRangeInItsColourUpToValue()
        {
            using (var form = new Form { BackColor = Color.White })
            using (var bar = new MultiColorProgressBar { Size = new Size(200, 10), BackColor = Color.White })
            {
                form.Controls.Add(bar);
                bar.Color1 = Color.Lime;
                bar.Color2 = Color.Yellow;
                bar.Color3 = Color.Red;
                // With value 95, the bar shows Color1 up to 70, Color2 up to 90 and Color3 up to
                // 95. The samples at 0.50, 0.80, 0.925 and 0.98 of the width fall at 50, 80, 92.5
                // and 98 on that scale.
                bar.CriticalPoints = new[] { 70, 90, 100 };
                bar.Value = 95;

                using (var bitmap = Render(bar))
                {
                    Assert.Equal(Color.Lime.ToArgb(), At(bitmap, 0.50, 5).ToArgb());
                    Assert.Equal(Color.Yellow.ToArgb(), At(bitmap, 0.80, 5).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), At(bitmap, 0.925, 5).ToArgb());
                    // 98 lies past the value of 95, so that part shows the back colour.
                    Assert.Equal(Color.White.ToArgb(), At(bitmap, 0.98, 5).ToArgb());
                }
            }
        }

        [Fact]
        public void LedBlinksBetweenItsStatusAndDark()
        {
            using (var form = new Form())
            using (var led = new Led { Size = new Size(31, 49), IconSize = new Size(31, 31) })
            {
                form.Controls.Add(led);
                form.Show();
                led.Status = LedStatus.Green;
                // A short blink duration, so both phases show well within the 3 s loop.
                led.BlinkDuration = 30;
                // (15, 15) is the centre of the 31 × 31 icon.
                Func<int> centre = () => { using (var b = Render(led)) return b.GetPixel(15, 15).ToArgb(); };
                int lit = centre();
                led.Status = LedStatus.Red;
                Assert.NotEqual(lit, centre());

                led.Blink = true;
                bool sawDark = false, sawRedAgain = false;
                int red = centre();
                var watch = Stopwatch.StartNew();
                while (!(sawDark && sawRedAgain) && watch.ElapsedMilliseconds < 3000)
                {
                    Application.DoEvents();
                    int now = centre();
                    // Any colour other than red counts as dark. Red seen after dark completes one
                    // blink cycle.
                    if (now != red)
                        sawDark = true;
                    else if (sawDark)
                        sawRedAgain = true;
                }
                Assert.True(sawDark && sawRedAgain);
                form.Close();
            }
        }

        [Fact]
        public void TimeViewerLightsTheSegmentsOfEachDigit()
        {
            using (var form = new Form())
            using (var viewer = new TimeViewer { TimeFormat = TimeFormats.NoHours, DigitHeight = 81, BackColor = Color.Black, ForeColor = Color.Lime })
            {
                form.Controls.Add(viewer);
                viewer.Size = new Size(340, 90);
                // In NoHours format, the four digit slots show 0, 1, 0 and 8. Slot 3 holds the 8.
                viewer.Duration = TimeSpan.FromSeconds(68); // "01:08"

                using (var bitmap = Render(viewer))
                {
                    // The middle bar (segment 6) is at about (27, 40) in each 61-unit digit slot.
                    Func<int, Color> middle = slot => bitmap.GetPixel(27 + (int)(slot * 61.032f + (slot > 1 ? 22 : 0)), 40);
                    int lit = Color.Lime.ToArgb();
                    Assert.NotEqual(lit, middle(0).ToArgb());              // 0: middle off
                    Assert.NotEqual(Color.Black.ToArgb(), middle(0).ToArgb()); // but drawn faded
                    Assert.NotEqual(lit, middle(1).ToArgb());              // 1: middle off
                    Assert.Equal(lit, middle(3).ToArgb());                 // 8: middle on
                    // (48, 20) lies in the first digit, whose upper right bar is lit for 0.
                    Assert.Equal(lit, bitmap.GetPixel(48, 20).ToArgb());   // 0 and 1 light the upper right bar
                }
            }
        }
    }
}
