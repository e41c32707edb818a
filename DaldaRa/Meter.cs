using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DaldaRa
{
    /// <summary>
    /// A vertical level meter in dBFS for one <see cref="MeterOutput"/>. The bar shows the RMS
    /// level and rises at once; it falls with growing speed (Acceleration, in bar heights per
    /// tick²). A line in PickDelayColor holds the peak for a second. The scale runs from 0 dB at
    /// the top to Range dB at the bottom, above CriticalRange in CriticalRangeColor.
    /// </summary>
    public class Meter : Control
    {
        private const int TickInterval = 50;
        private const int PeakHoldTicks = 1000 / TickInterval;
        private const int ScaleWidth = 18;

        private MeterOutput meterOutput;
        private Timer timer;

        private float level;
        private float levelSpeed;
        private float peak;
        private float peakSpeed;
        private int peakHold;

        private float acceleration = 0.01f;
        private int range = -48;
        private int criticalRange = -18;
        private Color criticalRangeColor = Color.Red;
        private Color normalRangeColor = Color.Lime;
        private Color pickDelayColor = Color.Yellow;
        private int tickCount = 8;
        private bool tickOnLeft;
        private int scaleNumberPositionOffset;

        public Meter()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            timer = new Timer();
            timer.Interval = TickInterval;
            timer.Tick += new EventHandler(timer_Tick);
        }

        #region Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MeterOutput MeterOutput
        {
            get { return meterOutput; }
        }

        [DefaultValue(0.01f)]
        public float Acceleration
        {
            get { return acceleration; }
            set { acceleration = value; }
        }

        /// <summary>
        /// The dB at the bottom of the scale; a negative number.
        /// </summary>
        [DefaultValue(-48)]
        public int Range
        {
            get { return range; }
            set { range = value; Invalidate(); }
        }

        /// <summary>
        /// The dB above which the bar is drawn in CriticalRangeColor.
        /// </summary>
        [DefaultValue(-18)]
        public int CriticalRange
        {
            get { return criticalRange; }
            set { criticalRange = value; Invalidate(); }
        }

        public Color CriticalRangeColor
        {
            get { return criticalRangeColor; }
            set { criticalRangeColor = value; Invalidate(); }
        }

        public Color NormalRangeColor
        {
            get { return normalRangeColor; }
            set { normalRangeColor = value; Invalidate(); }
        }

        public Color PickDelayColor
        {
            get { return pickDelayColor; }
            set { pickDelayColor = value; Invalidate(); }
        }

        [DefaultValue(8)]
        public int TickCount
        {
            get { return tickCount; }
            set { tickCount = Math.Max(1, value); Invalidate(); }
        }

        [DefaultValue(false)]
        public bool TickOnLeft
        {
            get { return tickOnLeft; }
            set { tickOnLeft = value; Invalidate(); }
        }

        /// <summary>
        /// Moves the scale numbers sideways by this many pixels.
        /// </summary>
        [DefaultValue(0)]
        public int ScaleNumberPositionOffset
        {
            get { return scaleNumberPositionOffset; }
            set { scaleNumberPositionOffset = value; Invalidate(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts showing the given meter output.
        /// </summary>
        public void Initialize(MeterOutput meterOutput)
        {
            this.meterOutput = meterOutput;
            timer.Enabled = meterOutput != null;
        }

        /// <summary>
        /// Stops showing the meter output and clears the bar.
        /// </summary>
        public void UnInitialize()
        {
            timer.Enabled = false;
            meterOutput = null;
            level = levelSpeed = peak = peakSpeed = 0;
            Invalidate();
        }

        /// <summary>
        /// Turns a sample magnitude into its height on the scale, 0 at Range dB and 1 at 0 dB.
        /// </summary>
        private float ToHeight(int value)
        {
            if (value <= 0)
            {
                return 0;
            }
            double fullScale = Math.Pow(2, 8 * meterOutput.BytesPerSample - 1);
            double db = 20 * Math.Log10(value / fullScale);
            return (float)Math.Max(0, Math.Min(1, 1 - db / range));
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            float rms = 0, max = 0;
            if (meterOutput != null && Enabled && meterOutput.BytesPerSample > 0)
            {
                rms = ToHeight(meterOutput.GetRmsValue());
                max = ToHeight(meterOutput.GetMaxPeak());
            }

            if (rms >= level)
            {
                level = rms;
                levelSpeed = 0;
            }
            else
            {
                levelSpeed += acceleration;
                level = Math.Max(rms, level - levelSpeed);
            }

            if (max >= peak)
            {
                peak = max;
                peakSpeed = 0;
                peakHold = PeakHoldTicks;
            }
            else if (peakHold > 0)
            {
                peakHold--;
            }
            else
            {
                peakSpeed += acceleration;
                peak = Math.Max(level, peak - peakSpeed);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bar = new Rectangle(tickOnLeft ? ScaleWidth : 0, 4,
                Math.Max(1, Width - ScaleWidth - 1), Math.Max(1, Height - 9));

            // Scale: a tick and a number every 1/TickCount of the range.
            using (Pen pen = new Pen(ForeColor))
            using (Brush brush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = tickOnLeft ? StringAlignment.Far : StringAlignment.Near;
                for (int i = 0; i <= tickCount; i++)
                {
                    int y = bar.Top + bar.Height * i / tickCount;
                    int x = tickOnLeft ? bar.Left - 3 : bar.Right;
                    g.DrawLine(pen, x, y, x + 3, y);
                    float numberX = (tickOnLeft ? bar.Left - 3 : bar.Right + 3) + scaleNumberPositionOffset;
                    g.DrawString((range * i / tickCount).ToString(), Font, brush, numberX, y, format);
                }
                g.DrawRectangle(pen, bar);
            }

            // The bar, in the critical color above the critical range.
            int top = bar.Bottom - (int)(bar.Height * level);
            int critical = bar.Bottom - (int)(bar.Height * (1 - (float)criticalRange / range));
            using (Brush normal = new SolidBrush(normalRangeColor))
            using (Brush danger = new SolidBrush(criticalRangeColor))
            {
                g.FillRectangle(normal, bar.Left + 1, Math.Max(top, critical), bar.Width - 1, bar.Bottom - Math.Max(top, critical));
                if (top < critical)
                {
                    g.FillRectangle(danger, bar.Left + 1, top, bar.Width - 1, critical - top);
                }
            }

            if (peak > 0)
            {
                int y = bar.Bottom - (int)(bar.Height * peak);
                using (Pen pen = new Pen(pickDelayColor, 2))
                {
                    g.DrawLine(pen, bar.Left + 1, y, bar.Right - 1, y);
                }
            }
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
