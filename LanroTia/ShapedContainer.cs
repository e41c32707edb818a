using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroTia
{
    /// <summary>
    /// A panel drawn as a rounded shape: ShapePadding gives how far in from each side the corners
    /// curve, and the pincushion values bow the edges in (positive) or out (negative) by that many
    /// pixels. The shape is filled with BackColor and outlined with BorderColor; around it the
    /// parent's colour shows. An empty BackColor leaves the shape unfilled and stays Empty when
    /// read back.
    /// </summary>
    public class ShapedContainer : Panel
    {
        private Color backColor = Color.Empty;
        private Color borderColor = Color.Black;
        private float borderWidth = 1f;
        private float horizontalPincushion;
        private float verticalPincushion;
        private Padding shapePadding = new Padding(5);
        private bool verboseAntiAliase;

        public ShapedContainer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public override Color BackColor
        {
            get { return backColor; }
            set
            {
                if (backColor == value)
                    return;
                backColor = value;
                OnBackColorChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        [DefaultValue(1f)]
        public float BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; Invalidate(); }
        }

        [DefaultValue(0f)]
        public float HorizontalPincushion
        {
            get { return horizontalPincushion; }
            set { horizontalPincushion = value; Invalidate(); }
        }

        [DefaultValue(0f)]
        public float VerticalPincushion
        {
            get { return verticalPincushion; }
            set { verticalPincushion = value; Invalidate(); }
        }

        public Padding ShapePadding
        {
            get { return shapePadding; }
            set { shapePadding = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool VerboseAntiAliase
        {
            get { return verboseAntiAliase; }
            set { verboseAntiAliase = value; Invalidate(); }
        }

        /// <summary>
        /// The outline in client coordinates. The rectangle is inset by half the border and by any
        /// outward bow so the whole stroke stays inside the control.
        /// </summary>
        protected virtual GraphicsPath CreateShapePath()
        {
            float inset = borderWidth / 2f;
            RectangleF r = new RectangleF(inset, inset, Width - 1 - borderWidth, Height - 1 - borderWidth);
            r.Inflate(Math.Min(0f, verticalPincushion), Math.Min(0f, horizontalPincushion));

            float left = Math.Min(shapePadding.Left, r.Width / 2), right = Math.Min(shapePadding.Right, r.Width / 2);
            float top = Math.Min(shapePadding.Top, r.Height / 2), bottom = Math.Min(shapePadding.Bottom, r.Height / 2);
            // A cubic's middle moves 3/4 of its control points' offset, so 4/3 of the pincushion
            // bows each edge by exactly that many pixels.
            float h = horizontalPincushion * 4f / 3f, v = verticalPincushion * 4f / 3f;

            GraphicsPath path = new GraphicsPath();
            AddCorner(path, r.Left, r.Top, left, top, 180);
            AddEdge(path, new PointF(r.Left + left, r.Top), new PointF(r.Right - right, r.Top), 0, h);
            AddCorner(path, r.Right - 2 * right, r.Top, right, top, 270);
            AddEdge(path, new PointF(r.Right, r.Top + top), new PointF(r.Right, r.Bottom - bottom), -v, 0);
            AddCorner(path, r.Right - 2 * right, r.Bottom - 2 * bottom, right, bottom, 0);
            AddEdge(path, new PointF(r.Right - right, r.Bottom), new PointF(r.Left + left, r.Bottom), 0, -h);
            AddCorner(path, r.Left, r.Bottom - 2 * bottom, left, bottom, 90);
            AddEdge(path, new PointF(r.Left, r.Bottom - bottom), new PointF(r.Left, r.Top + top), v, 0);
            path.CloseFigure();
            return path;
        }

        private static void AddCorner(GraphicsPath path, float x, float y, float rx, float ry, float startAngle)
        {
            if (rx > 0 && ry > 0)
                path.AddArc(x, y, 2 * rx, 2 * ry, startAngle, 90);
        }

        private static void AddEdge(GraphicsPath path, PointF from, PointF to, float dx, float dy)
        {
            if (dx == 0 && dy == 0)
            {
                path.AddLine(from, to);
                return;
            }
            path.AddBezier(from,
                new PointF(from.X + (to.X - from.X) / 3 + dx, from.Y + (to.Y - from.Y) / 3 + dy),
                new PointF(from.X + (to.X - from.X) * 2 / 3 + dx, from.Y + (to.Y - from.Y) * 2 / 3 + dy),
                to);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color around = Parent != null ? Parent.BackColor : SystemColors.Control;
            using (SolidBrush brush = new SolidBrush(around))
                e.Graphics.FillRectangle(brush, ClientRectangle);

            if (Width < 2 || Height < 2)
                return;

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            if (verboseAntiAliase)
            {
                e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            }

            using (GraphicsPath path = CreateShapePath())
            {
                if (!backColor.IsEmpty)
                    using (SolidBrush brush = new SolidBrush(backColor))
                        e.Graphics.FillPath(brush, path);
                if (borderWidth > 0)
                    using (Pen pen = new Pen(borderColor, borderWidth))
                        e.Graphics.DrawPath(pen, path);
            }
        }
    }
}
