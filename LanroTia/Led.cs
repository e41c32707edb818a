using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroTia
{
    /// <summary>
    /// A status lamp: a disc in the status colour with Icon drawn over it at IconSize, centred at
    /// the top, and Title below. While Blink is set and the status is not Off, the lamp goes dark
    /// and lit again every BlinkDuration milliseconds.
    /// </summary>
    public class Led : Control
    {
        private LedStatus status = LedStatus.Off;
        private bool blink;
        private bool blinkDark;
        private Image icon;
        private Size iconSize = new Size(32, 32);
        private string title = string.Empty;
        private Timer blinkTimer = new Timer();

        public Led()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor, true);
            blinkTimer.Interval = 500;
            blinkTimer.Tick += blinkTimer_Tick;
        }

        [DefaultValue(LedStatus.Off)]
        public LedStatus Status
        {
            get { return status; }
            set
            {
                if (status == value)
                    return;
                status = value;
                UpdateBlinking();
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool Blink
        {
            get { return blink; }
            set
            {
                if (blink == value)
                    return;
                blink = value;
                UpdateBlinking();
                Invalidate();
            }
        }

        /// <summary>
        /// Milliseconds the lamp stays lit, and then dark, while blinking.
        /// </summary>
        [DefaultValue(500)]
        public int BlinkDuration
        {
            get { return blinkTimer.Interval; }
            set { blinkTimer.Interval = value; }
        }

        [DefaultValue(null)]
        public Image Icon
        {
            get { return icon; }
            set { icon = value; Invalidate(); }
        }

        public Size IconSize
        {
            get { return iconSize; }
            set { iconSize = value; Invalidate(); }
        }

        [DefaultValue("")]
        public string Title
        {
            get { return title; }
            set { title = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// The status the lamp shows now: Off during the dark half of a blink.
        /// </summary>
        private LedStatus ShownStatus
        {
            get { return blinkDark ? LedStatus.Off : status; }
        }

        private void UpdateBlinking()
        {
            blinkDark = false;
            blinkTimer.Enabled = blink && status != LedStatus.Off;
        }

        private void blinkTimer_Tick(object sender, EventArgs e)
        {
            blinkDark = !blinkDark;
            Invalidate();
        }

        private static Color GetColor(LedStatus shown)
        {
            switch (shown)
            {
                case LedStatus.Red:
                    return Color.Red;
                case LedStatus.Green:
                    return Color.Lime;
                default:
                    return Color.DimGray;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle iconBounds = new Rectangle((Width - iconSize.Width) / 2, 0, iconSize.Width, iconSize.Height);
            // The disc sits inside the icon's area so the icon's rim frames it.
            Rectangle disc = iconBounds;
            disc.Inflate(-iconSize.Width / 5, -iconSize.Height / 5);
            using (SolidBrush brush = new SolidBrush(GetColor(ShownStatus)))
                g.FillEllipse(brush, disc);

            if (icon != null)
                g.DrawImage(icon, iconBounds);

            if (title.Length > 0)
                TextRenderer.DrawText(g, title, Font,
                    new Rectangle(0, iconBounds.Bottom, Width, Math.Max(0, Height - iconBounds.Bottom)),
                    ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.Top);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                blinkTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
