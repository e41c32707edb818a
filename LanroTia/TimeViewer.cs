/*
 * Draws a TimeSpan as seven-segment digits built from vector paths, with unlit segments painted in
 * a faded color. A static constructor turns segment path data into one lit and one unlit path per
 * digit 0 to 9, plus a colon; all instances share these paths. TimeViewerInfo places copies of
 * them for the chosen TimeFormat and DigitHeight. On each Duration change it rebuilds only the
 * characters whose text changed, so only their area is repainted. Changing the format or height
 * discards the TimeViewerInfo and builds a new one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using ZenvoLix;

namespace LanroTia
{
    [Designer("System.Windows.Forms.Design.LabelDesigner")]
    public class TimeViewer : UserControl
    {
        /// <summary>
        /// Value holds the character last shown and starts as '\0', so the first update rebuilds
        /// every slot. The two paths are the slot's lit and unlit segments, already placed.
        /// TransformToOriginal maps the unscaled glyph into the slot, and Bounds is the slot before
        /// padding.
        /// </summary>
        private class DigitInfo
        {
			public char Value;
            public GraphicsPath PathForValue;
            public GraphicsPath PathForBack;
            public Matrix TransformToOriginal;
            public RectangleF Bounds;
        }

        /// <summary>
        /// Layout for one format and digit height, owning the placed paths. It is replaced, never
        /// adjusted, when either of those changes.
        /// </summary>
        private class TimeViewerInfo : IDisposable
        {
            private DigitInfo[] digitInfos;
            private GraphicsPath disabledPath;
            private TimeFormats timeFormat;
            private int digitHeight;

            public TimeFormats TimeFormat { get { return timeFormat; } }

            public DigitInfo[] DigitInfos { get { return digitInfos; } }

            public TimeViewerInfo(int digitWidth, TimeFormats format)
            {
                timeFormat = format;
                digitHeight = digitWidth;

                CalculateDigitInfos();
            }

            public GraphicsPath DisabledPath { get { return disabledPath; } }

            private void CalculateDigitInfos()
            {
                String timeString;

                switch(timeFormat)
                {
                    case TimeFormats.NoHours:
                        timeString = "00:00";
                        break;
                    case TimeFormats.OneHourDigit:
                        timeString = "0:00:00";
                        break;
                    case TimeFormats.TwoHourDigit:
                        timeString = "00:00:00";
                        break;
                    case TimeFormats.ThreeMinuteDigit:
                        timeString = "000:00";
                        break;
                    default: 
                        // For an unknown format, digitInfos and disabledPath stay null.
                        return;
                }

                // digitHeight is an int divided by a float, so the scale is fractional: a height
                // of 30 gives about 30 / 81.02 = 0.37.
                float scaleFactor = digitHeight / originalDigitSize.Height;

                Matrix transform = new Matrix();
                transform.Scale(scaleFactor, scaleFactor);

                digitInfos = new DigitInfo[timeString.Length];
                
                disabledPath = new GraphicsPath();

                for (int i = 0; i < digitInfos.Length; i++ )
                {
                    DigitInfo digitInfo = new DigitInfo();

                    Char c = timeString[i];
                    // A colon slot takes originalCloneWidth (22) units in all: 22 / 2 - 5.5 = 5.5
                    // before the glyph and 22 / 2 + 5.5 = 16.5 after it.
                    if (c== ':')
                        transform.Translate(originalCloneWidth / 2 - 5.5F, 0);

                    // The clone freezes this slot's placement before the advance below moves the
                    // transform. Bounds takes its corner from the clone's offsets, which are
                    // already scaled, and uses a digit's scaled size even for a colon.
                    digitInfo.TransformToOriginal = transform.Clone();
                    digitInfo.Bounds = new RectangleF(digitInfo.TransformToOriginal.OffsetX,
                        digitInfo.TransformToOriginal.OffsetY,
                        originalDigitSize.Width * scaleFactor, originalDigitSize.Height * scaleFactor);

                    digitInfos[i] = digitInfo;

                    GraphicsPath path;
                    if (c == ':')
                    {
						path = (GraphicsPath)originalColon.Clone();
						transform.Translate(originalCloneWidth / 2 + 5.5F, 0);
                    }
					else
					{
						// Digit 8 lights every segment, so the disabled path shows the full
						// outline of every digit position.
						path = (GraphicsPath)originalDigits[8].Clone();
						// Matrix.Translate prepends by default, so advances are in unscaled units
						// and get scaled: 55.012 + 6.02 = 61.032 units per digit, about 22.6
						// pixels at height 30.
						transform.Translate(originalDistanceBetweenDigits + originalDigitSize.Width, 0);
                    }

                    path.Transform(digitInfo.TransformToOriginal);
                    disabledPath.AddPath(path, false);
                }
            }
            
			/// <summary>
			/// Returns a rectangle covering the slots whose character changed. It returns an empty
			/// rectangle when nothing changed or the format is unknown.
			/// </summary>
			public RectangleF UpdateDigitValues(TimeSpan duration)
			{
				String dateString;
                switch(timeFormat)
                {
                    case TimeFormats.NoHours:
                        // Formatting through a DateTime keeps only minutes within the hour: 61 min
                        // 5 s shows 01:05. The two-digit hour format likewise wraps at 24 hours,
                        // and the one-digit hour format wraps at 10 hours.
                        dateString = (DateTime.Today + duration).ToString("mm:ss");
                        break;
                    case TimeFormats.OneHourDigit:
                        dateString = (DateTime.Today + TimeSpan.FromTicks(duration.Ticks % TimeSpan.FromHours(10).Ticks)).ToString("H:mm:ss") ;
                        break;
                    case TimeFormats.TwoHourDigit:
                        dateString = (DateTime.Today + duration).ToString("HH:mm:ss");
						break;
					case TimeFormats.ThreeMinuteDigit:
						// The custom numeric format copies ':' literally, so 75 min 5 s gives
						// 075:05, matching the six-character template; minutes wrap at 1000.
						dateString = Math.Floor(duration.TotalMinutes % 1000).ToString("000:") + duration.Seconds.ToString("00");
						break;
					default:
						return RectangleF.Empty;
				}

				RectangleF bounds = RectangleF.Empty;

				for (int i = 0; i < dateString.Length; i++)
				{
					DigitInfo digitInfo = digitInfos[i];
					// Only changed characters get new paths, which keeps the returned area, and so
					// the repaint, small.
					if (dateString[i] != digitInfo.Value)
					{
						digitInfo.Value = dateString[i];
						if (digitInfo.PathForValue != null)
							digitInfo.PathForValue.Dispose();
						// The character's digit value indexes the static tables directly, so '7'
						// picks originalDigits[7] and originalBackDigits[7]. Both clones are then
						// moved into this slot.
						digitInfo.PathForValue = (GraphicsPath)
										(dateString[i] == ':' ?
										originalColon.Clone() :
										originalDigits[int.Parse(dateString[i].ToString())].Clone());
						digitInfo.PathForValue.Transform(digitInfo.TransformToOriginal);
						digitInfo.PathForBack = (GraphicsPath)
										(dateString[i] == ':' ?
										originalColon.Clone() :
										originalBackDigits[int.Parse(dateString[i].ToString())].Clone());
						digitInfo.PathForBack.Transform(digitInfo.TransformToOriginal);

						bounds = RectangleF.Union(bounds, digitInfo.Bounds);
					}
				}
				return bounds;
			}

            public RectangleF GetBounds()
            {
                // Slots advance left to right, so the first and last slot together span the whole
                // readout.
                return RectangleF.Union(digitInfos[0].Bounds, digitInfos[digitInfos.Length - 1].Bounds);
            }

            public void Dispose()
            {
                if (digitInfos == null)
                    return;

                foreach(DigitInfo info in digitInfos)
                {
                    // CreateTimeViewerInfo calls UpdateDigitValues right after construction, so
                    // each slot has a lit path by the time it is disposed here.
                    info.PathForValue.Dispose();
                }

                digitInfos = null;
            }
        }

        #region Data

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Indexed by digit value, in unscaled glyph units; the next array holds each digit's unlit
        /// segments. The static constructor fills both once.
        /// </summary>
        private static readonly GraphicsPath[] originalDigits = new GraphicsPath[10];
        private static readonly GraphicsPath[] originalBackDigits = new GraphicsPath[10];
        private static readonly GraphicsPath originalColon;
        /// <summary>
        /// Unscaled size of one digit glyph; DigitHeight divided by its Height gives the drawing
        /// scale.
        /// </summary>
        private static readonly SizeF originalDigitSize = new SizeF(55.012F, 81.02F);
        private static readonly float originalDistanceBetweenDigits = 6.02F;
        private static readonly float originalCloneWidth = 22;
        private TimeSpan duration = TimeSpan.Zero;
        private SolidBrush brush;
        private SolidBrush fadeBrush;
        private TimeFormats timeFormat;
		private RoundingMode roundingMode;
		private TimeViewerInfo tmvInfo;
        #endregion Data

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TimeViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.Lime;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TimeViewer";
            this.Size = new System.Drawing.Size(139, 45);
            this.ResumeLayout(false);
        }

        #region DigitInfo array
        /// <summary>
        /// Runs once, before the type is first used, so every instance shares the same glyph paths.
        /// </summary>
        static TimeViewer()
        {
			#region Path Creation
			String[] digitSegmentsSVGDataArray = new String[] {
					"M10.099,4.874c0,0,0.281-2.146,1.258-3.378C12.585-0.057,14.772,0,14.772,0h35.621l-5.549,7.975H18.082L10.099,4.874z",
					"M17.56,9.565 13.982,35.033 7.959,39.02 5.592,37.986 10.001,6.612z",
					"M8.863,71.454 12.442,45.986 7.539,42 4.884,43.033 0.474,74.407z",
					"M0.082,76.146c0,0-0.32,2.146,0.309,3.378c0.794,1.553,2.994,1.496,2.994,1.496h35.624l-3.311-7.975H8.937L0.082,76.146z",
					"M46.969,42l-6.025,3.986L37.182,72.75l3.564,8.27c0,0,2.377-0.342,2.951-1.035c0.557-0.672,0.725-2.001,0.725-2.001l4.912-34.95L46.969,42z",
					"M47.387,39.02l-4.904-3.986L46.244,8.27L52.133,0c0,0,2.279,0.342,2.66,1.035c0.367,0.672,0.162,2.001,0.162,2.001l-4.912,34.95L47.387,39.02z",
					"M8.03,40.611 14.055,36.623 41.965,36.623 46.869,40.611 40.844,44.598 12.934,44.598z",
				};
			GraphicsPath[] digitSegmentsPathArray = new GraphicsPath[7];

			for (int i = 0; i < digitSegmentsSVGDataArray.Length; i++)
			{
				// Each entry becomes one segment path, indexed in the same order as the segment
				// lists below.
				digitSegmentsPathArray[i] = SVGDataPathConvertor.CreatePath(digitSegmentsSVGDataArray[i]);
			}

			// Row i lists the segment indices lit for digit i; for example, row 1 lights only
			// segments 4 and 5.
			int[][] digits = new int[][]{
					new int[]{0,1,2,3,4,5},
					new int[]{4,5},
					new int[]{0,2,3,5,6},
					new int[]{0,3,4,5,6},
					new int[]{1,4,5,6},
					new int[]{0,1,3,4,6},
					new int[]{0,1,2,3,4,6},
					new int[]{0,4,5},
					new int[]{0,1,2,3,4,5,6},
					new int[]{0,1,3,4,5,6}
				};

            for (int i = 0; i < digits.Length; i++)
            {
				GraphicsPath path = new GraphicsPath();
				GraphicsPath backPath = new GraphicsPath();

				for (int j = 0; j < 7; j++)
				{
					// Segments a digit does not list go to its back path, so a digit's two paths
					// together cover all seven segments.
					if (Array.IndexOf(digits[i], j) == -1)
					{
						backPath.AddPath(digitSegmentsPathArray[j], false);
					}
					else path.AddPath(digitSegmentsPathArray[j], false);
				}

				originalDigits[i] = path;
				originalBackDigits[i] = backPath;
            }

			originalColon = new GraphicsPath();
			originalColon.AddEllipse(3.5F, 9, 11, 11);
			originalColon.AddEllipse(-3.5F, 61.44F, 11, 11);
		}

		#endregion Path Creation
		#endregion DigitInfo array

		#region Controls Methods

		private int digitHeight = 30;
		/// <summary>
		/// UpdateBrushes runs first because CreateTimeViewerInfo must exist before anything sets
		/// Duration, which reads tmvInfo.
		/// </summary>
		public TimeViewer()
        {
            InitializeComponent();
            UpdateBrushes();
			CreateTimeViewerInfo();
		}


		[DefaultValue(typeof(RoundingMode), "ToSmallerRoundTime")]
		public RoundingMode RoundingMode
		{
			get { return roundingMode; }
			set
			{
				roundingMode = value;
            }
        }

		[DefaultValue(typeof(TimeSpan), "00:00:00")]
        public TimeSpan Duration
        {
            get { return duration; }
            set
            {
                if (value < TimeSpan.Zero)
                    throw new ArgumentException("Duration value can not be negative for TimeViewer control", "value");

				// Only whole seconds are shown: 12.4 s becomes 12 s when rounding down and 13 s
				// when rounding up. Any other RoundingMode leaves the value at zero.
				TimeSpan seconds = TimeSpan.Zero;
				switch (roundingMode)
				{
					case RoundingMode.ToSmallerRoundTime:
						seconds = TimeSpan.FromSeconds(Math.Floor(value.TotalSeconds));
						break;
					case RoundingMode.ToGreaterRoundTime:
						seconds = TimeSpan.FromSeconds(Math.Ceiling(value.TotalSeconds));
						break;
				}

				// The comparison is made after rounding, so sub-second changes that keep the same
				// shown seconds cause no repaint.
				if (duration == seconds)
                    return;

                duration = seconds;
				RectangleF bounds = tmvInfo.UpdateDigitValues(duration);
				// The changed area is widened by one pixel on each side and shifted by the padding
				// that OnPaint translates by, so it matches where the digits are drawn.
				bounds.Width += 2;
				bounds.Height += 2;
				Padding padding = Padding;
				bounds.Offset(padding.Left - 1, padding.Top - 1);
				Invalidate(Rectangle.Ceiling(bounds));
			}
        }

		[DefaultValue(typeof(TimeFormats), "NoHours")]
		public TimeFormats TimeFormat
        {
            get { return timeFormat; }
            set
            {
                if (timeFormat == value)
                    return;

                timeFormat = value;
                CreateTimeViewerInfo();
                // PerformLayout lets AutoSize pick up the new size from GetPreferredSize.
                PerformLayout();
                Invalidate();
            }
        }

		[DefaultValue(30)]
		public int DigitHeight
        {
            get { return digitHeight; }
            set
            {
                if (digitHeight == value)
                    return;

                // Zero is accepted and gives a scale of zero.
                if (value < 0)
                    throw new ArgumentException("value must be greater than 0", "value"); 

                digitHeight = value;
                CreateTimeViewerInfo();
                PerformLayout();
                Invalidate();
            }
        }

		int offSegmentAlpha = 100;
		[DefaultValue(100)]
        public int OffSegmentAlpha
        {
            get { return offSegmentAlpha; }
            set
            {
                if (offSegmentAlpha == value)
                    return;

                if (value < 0 || value > 255)
                    throw new ArgumentException("value must fall between 0-255", "value");

                offSegmentAlpha = value;
                UpdateBrushes();
                Invalidate();
            }
        }

        private bool colon = true;
		[DefaultValue(true)]
		public bool Colon
        {
            get { return colon; }
            set
            {
                if (colon == value)
                    return;

                colon = value;

                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.SmoothingMode = SmoothingMode.HighQuality;

            g.TranslateTransform(Padding.Left, Padding.Top);

            // When disabled, the full outline of every position is drawn faded, whatever Duration
            // holds.
            if (!Enabled)
            {
                g.FillPath(fadeBrush, tmvInfo.DisabledPath);
				return;
			}

			foreach (DigitInfo di in tmvInfo.DigitInfos)
			{
				if (di.Value == ':')
					g.FillPath(colon ? brush : fadeBrush, di.PathForValue);
				else
				{
					// Unlit segments go down faded first, then the lit ones on top in ForeColor.
					g.FillPath(fadeBrush, di.PathForBack);
					g.FillPath(brush, di.PathForValue);
                }
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            UpdateBrushes();
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            UpdateBrushes();
            base.OnForeColorChanged(e);
        }

        private void UpdateBrushes()
        {
            brush = new SolidBrush(ForeColor);

            // The faded color mixes ForeColor and BackColor. Brightnesses of 0.8 and 0.2 give 0.5,
            // the hue leans 9 to 2 toward ForeColor, and ForeColor's saturation is halved. Its
            // alpha comes from OffSegmentAlpha.
            HsbColor canvasHsb = HsbColor.FromArgb(ForeColor);
            HsbColor backHsb = HsbColor.FromArgb(BackColor);
            double resultBrightness = Math.Abs(canvasHsb.B + backHsb.B) / 2;
            double resultHue = Math.Abs(canvasHsb.H * 9 + backHsb.H * 2) / 11;

            canvasHsb = HsbColor.FromAhsb(offSegmentAlpha, resultHue, canvasHsb.S * .5, resultBrightness);

            fadeBrush = new SolidBrush(canvasHsb);
        }

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			PerformLayout();
			Invalidate();
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// tmvInfo is null only while the constructor runs, before CreateTimeViewerInfo.
			if (tmvInfo == null)
				return Size.Empty;

			Rectangle bounds = Rectangle.Ceiling(tmvInfo.GetBounds());

			// The extra pixel covers the fractional edge that Rectangle.Ceiling rounds up.
			return new Size(bounds.Width + Padding.Horizontal + 1, bounds.Height + Padding.Vertical + 1);
		}

		#endregion Controls Methods

		#region Digits Paths

		private void CreateTimeViewerInfo()
		{
			if (tmvInfo != null)
				tmvInfo.Dispose();
			tmvInfo = new TimeViewerInfo(digitHeight, timeFormat);
			// Filling the new layout with the current duration right away gives every slot its
			// paths before the next paint.
			tmvInfo.UpdateDigitValues(duration);
		}

		#endregion Digits Paths
    }
}
