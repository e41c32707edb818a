using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroTia
{
    /// <summary>
    /// A bar filled from the left up to Value, each stretch in the colour of the range it lies in:
    /// Color1 below CriticalPoints[0], Color2 up to CriticalPoints[1], Color3 up to
    /// CriticalPoints[2], the last point being the full scale. The part up to SecondaryValue is
    /// hatched over with HatchStyle.
    /// </summary>
    public class MultiColorProgressBar : UserControl
    {
        private int value;
        private int secondaryValue;
        private Color color1 = Color.Lime;
        private Color color2 = Color.Yellow;
        private Color color3 = Color.Red;
        private int[] criticalPoints = new int[] { 70, 90, 100 };
        private HatchStyle hatchStyle = HatchStyle.Weave;

        public MultiColorProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        [DefaultValue(0)]
        public int Value
        {
            get { return value; }
            set { this.value = value; Invalidate(); }
        }

        [DefaultValue(0)]
        public int SecondaryValue
        {
            get { return secondaryValue; }
            set { secondaryValue = value; Invalidate(); }
        }

        [DefaultValue(typeof(Color), "Lime")]
        public Color Color1
        {
            get { return color1; }
            set { color1 = value; Invalidate(); }
        }

        [DefaultValue(typeof(Color), "Yellow")]
        public Color Color2
        {
            get { return color2; }
            set { color2 = value; Invalidate(); }
        }

        [DefaultValue(typeof(Color), "Red")]
        public Color Color3
        {
            get { return color3; }
            set { color3 = value; Invalidate(); }
        }

        public int[] CriticalPoints
        {
            get { return criticalPoints; }
            set { criticalPoints = value; Invalidate(); }
        }

        [DefaultValue(HatchStyle.Weave)]
        public HatchStyle HatchStyle
        {
            get { return hatchStyle; }
            set { hatchStyle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle area = ClientRectangle;
            float scale = criticalPoints[criticalPoints.Length - 1];
            Color[] colors = new Color[] { color1, color2, color3 };

            // Example: Value 95 on {70, 90, 100} fills 0-70 with Color1, 70-90 with Color2 and
            // 90-95 with Color3.
            int from = 0;
            for (int i = 0; i < criticalPoints.Length && from < value; i++)
            {
                int to = Math.Min(value, criticalPoints[i]);
                using (SolidBrush brush = new SolidBrush(colors[Math.Min(i, colors.Length - 1)]))
                    g.FillRectangle(brush, area.Left + area.Width * from / scale, area.Top,
                        area.Width * (to - from) / scale, area.Height);
                from = to;
            }

            if (secondaryValue > 0)
                using (HatchBrush hatch = new HatchBrush(hatchStyle, Color.FromArgb(160, Color.Black), Color.Transparent))
                    g.FillRectangle(hatch, area.Left, area.Top,
                        area.Width * Math.Min(secondaryValue, scale) / scale, area.Height);

            base.OnPaint(e);
        }
    }
}
