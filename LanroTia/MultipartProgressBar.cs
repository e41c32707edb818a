using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

namespace LanroTia
{
    public class MultipartProgressBar : UserControl
    {
        protected class ProgressSectionMetaData
        {
            /// <summary>
            /// A public field rather than a property, so CalculatePaintInfo can assign Bound.X and
            /// Bound.Width in place on the stored struct.
            /// </summary>
            public RectangleF Bound;
        }

        private GraphicsPath clipPath;

        private bool allowUserClick;
        private uint value;
        private PathGradientBrush pathGBrush;
        private float yOffsetFactor = 0.4f;
        private int xOffset = 50;
        private Color borderColor = Color.Black;
        private int borderWidth = 1;
        private ColorBlend blend;
        private RectangleF rect = new RectangleF(0f, 0f, 1f, 1f);
        /// <summary>
        /// Index 0 is the colour at the path boundary and stays transparent, so the bar fades out
        /// at its rim. Indexes 1 and 2 are overwritten with a section colour before every fill.
        /// </summary>
        private Color[] colorsForBlend = new Color[] { Color.Transparent, Color.Empty, Color.Empty };
        protected Dictionary<ProgressSection, ProgressSectionMetaData> ProgressSections =
                new Dictionary<ProgressSection, ProgressSectionMetaData>();
        private Pen borderDrawPen;
        private float smallMargin;
        private float totalValidWidth;

        /// <summary>
        /// One instance is reused for every MouseMoveOnProgress event, so a handler that keeps it
        /// will see its Value overwritten by the next move.
        /// </summary>
        private MouseMoveOnProgressEventArgs mouseMovedOnProgress
               = new MouseMoveOnProgressEventArgs();

        private IContainer components;

        public MultipartProgressBar()
        {
            InitializeComponent();
            ProgressSections.Add(new ProgressSection() { Color = Color.Green, From = 0, ProgressColor = Color.Red, To = 100 }, new ProgressSectionMetaData());
            blend = new ColorBlend();
            // For a path gradient, position 0 is the boundary and 1 is the centre. The colour
            // ramps in from transparent over 90% of the way and is flat for the last 10%.
            blend.Positions = new float[3] { 0.0f, 0.9f, 1.0f };
            blend.Colors = colorsForBlend;
            UpdateBorderDrawPen();
        }

        private void UpdateBorderDrawPen()
        {
            // The old pen is disposed before it is replaced, so each colour change releases the
            // previous GDI+ pen.
            if (borderDrawPen != null)
                borderDrawPen.Dispose();
            borderDrawPen = new Pen(borderColor, borderWidth);
            borderDrawPen.Alignment = PenAlignment.Inset;
        }

        /// <summary>
        /// Maps a pixel column to a value using the margin and width stored by the last
        /// CalculateFullValueRectangle call. With width 583 and XOffset 50, x = 291.5 gives (291.5
        /// - 5.6) / 571.8 * 100 = 50.
        /// </summary>
        private uint CalculateValue(float x)
        {
            return MinValue + (uint)Math.Max(0f, (x - smallMargin / 2f) / totalValidWidth * (MaxValue - MinValue));
        }

        private void PropertyChangedActions(bool recalculetePaintInfo)
        {
            if (recalculetePaintInfo)
                CalculatePaintInfo();

            Invalidate();
        }

        /// <summary>
        /// Rebuilds the outline, gradient brush and section bounds. It must run after any change to
        /// size, XOffset, YOffsetFactor or the value range.
        /// </summary>
        protected virtual void CalculatePaintInfo()
        {
            clipPath = new GraphicsPath();
            Matrix transformation = new Matrix();
            int w = this.Width;
            int h = this.Height - 1;

            //Math to calculate x and y ratio, to make a concave progress bar
            float ratioX, ratioY;
            // Scaling about the centre shrinks the width by XOffset in total and the height to 1 -
            // YOffsetFactor of itself. With width 583 and XOffset 50, ratioX is 533 / 583, about
            // 0.914, so each end moves in 25 pixels.
            ratioX = (float)(w - xOffset) / w;
            ratioY = 1f - YOffsetFactor;

            Point[] basePoints = new Point[4]
            {
                new Point(0,0),
                new Point(w,0),
                new Point(w,h),
                new Point(0,h)
            };
            Point[] transformedPointsBackup = new Point[4]
            {
                new Point(0,0),
                new Point(w,0),
                new Point(w, h),
                new Point(0, h)
            };
            Point[] transformedPoints = new Point[4]
            {
                new Point(0,0),
                new Point(w,0),
                new Point(w, h),
                new Point(0, h)
            };

            transformation.Translate(-w / 2, -h / 2);
            transformation.Scale(ratioX, ratioY, MatrixOrder.Append);
            transformation.Translate(w / 2, h / 2, MatrixOrder.Append);

            transformation.TransformPoints(transformedPoints);

            // Applying the transform twice insets these copies further. They serve as Bézier
            // control points that pull the top and bottom edges inward.
            transformation.TransformPoints(transformedPointsBackup);
            transformation.TransformPoints(transformedPointsBackup);

            // The side curves use the unscaled corners as control points, so the left and right
            // ends bulge out toward the control's edges.
            clipPath.AddBezier(transformedPoints[3], basePoints[3], basePoints[0], transformedPoints[0]);

            clipPath.AddBezier(transformedPoints[0], transformedPointsBackup[0],
                                transformedPointsBackup[1], transformedPoints[1]);

            clipPath.AddBezier(transformedPoints[1], basePoints[1], basePoints[2], transformedPoints[2]);
            clipPath.AddBezier(transformedPoints[2], transformedPointsBackup[2],
                                transformedPointsBackup[3], transformedPoints[3]);

            if (pathGBrush != null)
                pathGBrush.Dispose();
            pathGBrush = new PathGradientBrush(clipPath);
            pathGBrush.CenterPoint = new PointF(pathGBrush.CenterPoint.X, pathGBrush.CenterPoint.Y - 1f);

            RectangleF FullValueRectangle = CalculateFullValueRectangle();

            //Calculate each rectangle in which each section will be drawn
            float nextSectionLeft = FullValueRectangle.Left;
            // Sections are laid left to right in key enumeration order, which must follow the From
            // order that SetSections sorted. Each width is the section's share of the range, so
            // 0–25 in a 0–100 range takes a quarter of the rectangle.
            foreach (ProgressSection p in ProgressSections.Keys)
            {
                ProgressSections[p].Bound = FullValueRectangle;
                ProgressSections[p].Bound.X = nextSectionLeft;
                ProgressSections[p].Bound.Width = FullValueRectangle.Width * ((p.To - p.From) / (float)(MaxValue - MinValue));

                nextSectionLeft += ProgressSections[p].Bound.Width;
            }
        }

        [DefaultValue(false)]
        public bool AllowUserClick
        {
            get { return allowUserClick; }
            set
            {
                allowUserClick = value;
            }
        }

        [DefaultValue(1)]
        public int BorderWidth
        {
            get { return borderWidth; }
            set
            {
                borderWidth = value;
                borderDrawPen.Width = borderWidth;

                PropertyChangedActions(false);
            }
        }

        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                UpdateBorderDrawPen();

                PropertyChangedActions(false);
            }
        }

        [DefaultValue(0)]
        public uint Value
        {
            get { return value; }
            set
            {
                // Clamps to [MinValue, MaxValue]. An unchanged value returns without a repaint.
                // Section bounds do not depend on Value, so only Invalidate is needed.
                uint ret = value;
                if (ret < MinValue)
                    ret = MinValue;
                if (ret > MaxValue)
                    ret = MaxValue;

                if (this.value == ret)
                    return;
                this.value = ret;

                PropertyChangedActions(false);
            }
        }

        //Recalculate in every change
        [DefaultValue(100)]
        public uint MaxValue
        {
            // The range lives in the sections: MaxValue is the last section's To and MinValue the
            // first section's From, so both throw when there are no sections.
            get { return (from sec in ProgressSections.Keys select sec).Last().To; }
            set
            {
                if (MaxValue == value)
                    return;

                ProgressSection lastSection = (from sec in ProgressSections.Keys select sec).Last();
                // A value equal to the last section's From is accepted and leaves that section
                // zero width.
                if (lastSection.From > value)
                    throw new ArgumentException("Maxvalue conflicts with last section's Min value.", "value");

                lastSection.To = value;

                // Every section's width is its share of the whole range, so all bounds are
                // recomputed.
                PropertyChangedActions(true);
            }
        }

        //Recalculate in every change
        [DefaultValue(0)]
        public uint MinValue
        {
            get { return (from sec in ProgressSections.Keys select sec).First().From; }
            set
            {
                if (MinValue == value)
                    return;

                (from sec in ProgressSections.Keys select sec).First().From = value;

                PropertyChangedActions(true);
            }
        }

        [DefaultValue(50)]
        public int XOffset
        {
            get { return xOffset; }
            set
            {
                if (xOffset == value)
                    return;
                xOffset = value;

                PropertyChangedActions(true);
            }
        }

        [DefaultValue(0.4f)]
        public float YOffsetFactor
        {
            get { return yOffsetFactor; }
            set
            {
                if (yOffsetFactor == value)
                    return;
                yOffsetFactor = value;

                PropertyChangedActions(true);
            }
        }

        [DefaultValue(false)]
        public bool UserClickGeneratesRequest { get; set; }

        private void ColorProgressBar_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // The flat centre area of the gradient is set to 25 pixels less than the control's
            // width and 30 pixels less than its height, as fractions of its size.
            pathGBrush.FocusScales = new PointF((this.Width - 25) / (float)this.Width, (this.Height - 30) / (float)this.Height);

            RectangleF FullValueRectangle = CalculateFullValueRectangle();
            // At Value 50 of 0–100 on a 571.8-pixel rectangle, the current value lies 285.9 pixels
            // from its left edge.
            float currentValueRightMargin = FullValueRectangle.Width * (float)(((double)value - MinValue) / (MaxValue - MinValue));
            float currentValueRight = FullValueRectangle.Left + currentValueRightMargin;
            //These values are constant, so they are calculated before loop
            //Each loop, we save current clipping region and the intended rectangle per
            //secion is intersected with the outer clipping, to have a correct clipping
            foreach (ProgressSection p in ProgressSections.Keys)
            {
                // The clip is reset to the paint area before each intersect, so one section's clip
                // never narrows the next.
                e.Graphics.SetClip(e.ClipRectangle, CombineMode.Replace);
                e.Graphics.SetClip(ProgressSections[p].Bound, CombineMode.Intersect);

                //If the current section has not been drawn yet
                if (ProgressSections[p].Bound.Left >= currentValueRight)
                    blend.Colors[1] = p.Color;
                //If the current section should be half drawn
                else if (ProgressSections[p].Bound.Left <= currentValueRight &&
                        ProgressSections[p].Bound.Right > currentValueRight)
                {
                    //Save the backup region information
                    rect = ProgressSections[p].Bound;
                    // Width must shrink before X moves, because both use rect.Left. In the other
                    // order the second step would subtract zero.
                    rect.Width -= currentValueRight - rect.Left;
                    rect.X += currentValueRight - rect.Left;

                    //Prepare drawing of non-progress part of the section
                    e.Graphics.SetClip(rect, CombineMode.Replace);
                    this.blend.Colors[1] = this.blend.Colors[2] = p.Color;
                    // Reassigned after every edit of blend.Colors so the brush picks up the new
                    // colours.
                    pathGBrush.InterpolationColors = blend;

                    //Draw non-progress part of the section
                    FillSection(e.Graphics);

                    //For drawing progress part, restore backup
                    rect = ProgressSections[p].Bound;
                    // The part up to the current value then gets the progress colour in the common
                    // fill below.
                    rect.Width = currentValueRight - rect.Left;

                    e.Graphics.SetClip(rect, CombineMode.Replace);
                    this.blend.Colors[1] = p.ProgressColor;
                }
                //Else Current section should be progressed
                else
                    blend.Colors[1] = p.ProgressColor;

                // Index 2 follows index 1 so the centre band has no colour step.
                this.blend.Colors[2] = this.blend.Colors[1]; //The end of color blend should be invisible
                pathGBrush.InterpolationColors = blend;
                FillSection(e.Graphics);
            }
            // The border is drawn after all sections, with the clip reset, so no section bound
            // cuts it. The inset pen keeps the stroke inside the outline.
            if (borderWidth != 0)
            {
                e.Graphics.SetClip(e.ClipRectangle, CombineMode.Replace);
                e.Graphics.DrawPath(borderDrawPen, clipPath);
            }
        }

        private static readonly bool runsOnMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Mono's GDI+ paints a path gradient only as a dot at its centre, so there the section is
        /// filled with its plain colour.
        /// </summary>
        private void FillSection(Graphics g)
        {
            if (!runsOnMono)
            {
                g.FillPath(pathGBrush, clipPath);
                return;
            }
            using (SolidBrush brush = new SolidBrush(blend.Colors[1]))
                g.FillPath(brush, clipPath);
        }

        private void ColorProgressBar_Resize(object sender, EventArgs e)
        {
            CalculatePaintInfo();
        }

        private void ColorProgressBar_Load(object sender, EventArgs e)
        {
            CalculatePaintInfo();
            // Paint info is computed first because Paint uses the brush and the clip path.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        private void ColorProgressBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (!allowUserClick || e.Button != MouseButtons.Left)
                return;

            uint newValue = CalculateValue(e.X);

            // In request mode the value is left unchanged, and the handlers decide whether to
            // apply NewValue.
            if (UserClickGeneratesRequest)
            {
                OnValueChangeRequested(new ValueChangeRequestedEventArgs(newValue));
                return;
            }

            // ValueChanged is raised on every accepted click, even when the clamped value equals
            // the current one.
            Value = newValue;
            OnValueChanged();
        }

        public event EventHandler ValueChanged;
        public event EventHandler<ValueChangeRequestedEventArgs> ValueChangeRequested;
        public event EventHandler<MouseMoveOnProgressEventArgs> MouseMoveOnProgress;

        /// <summary>
        /// Left empty so MouseEnter is raised only from OnMouseMove, once the pointer is inside the
        /// curved outline rather than the rectangle.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
        }

        bool raisedMouseEnter;

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leave is forwarded only after a matching enter was raised.
            if (raisedMouseEnter)
            {
                raisedMouseEnter = false;
                base.OnMouseLeave(e);
            }
        }

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        protected virtual void OnMouseMoveOnProgress(MouseMoveOnProgressEventArgs e)
        {
            if (MouseMoveOnProgress != null)
                MouseMoveOnProgress(this, e);
        }

        protected virtual void OnValueChangeRequested(ValueChangeRequestedEventArgs e)
        {
            if (ValueChangeRequested == null)
                return;

            // Handlers run one at a time. The first that sets Cancel stops the rest from being
            // called.
            foreach (EventHandler<ValueChangeRequestedEventArgs> del in ValueChangeRequested.GetInvocationList())
            {
                del(this, e);
                if (e.Cancel)
                    break;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The hit test uses the curved outline. Moves outside it raise neither MouseMove nor
            // MouseMoveOnProgress.
            bool mouseInside = clipPath.IsVisible(e.X, e.Y);

            if (!raisedMouseEnter && mouseInside)
            {
                raisedMouseEnter = true;
                base.OnMouseEnter(EventArgs.Empty);
            }
            if (raisedMouseEnter && !mouseInside)
            {
                raisedMouseEnter = false;
                base.OnMouseLeave(EventArgs.Empty);
            }

            if (mouseInside)
            {
                base.OnMouseMove(e);

                mouseMovedOnProgress.Value = CalculateValue(e.X);
                OnMouseMoveOnProgress(mouseMovedOnProgress);
            }
        }

        /// <summary>
        /// Also stores smallMargin and totalValidWidth, which CalculateValue reads. With XOffset 50
        /// the margin is 50 / (150/800 + 5.25) + 2 ≈ 11.2, half on each side. XOffset 0 gives 2.
        /// </summary>
        private RectangleF CalculateFullValueRectangle()
        {
            //smallMargin & totalValidWidth: 
            //when xOffset is 0, then it should have zero margin
            //when xOffset is 800, then total width is 200 pixels
            //linear algorithm is used
            smallMargin = xOffset / (((3 * xOffset) / 800f) + 5.25f) + 2;
            totalValidWidth = this.Width - smallMargin;
            return new RectangleF(smallMargin / 2f, 0f, totalValidWidth, this.Height);
        }

        public virtual void SetSections(params ProgressSection[] sections)
        {
            //Check parameters
            if (sections.Any(p => p.From >= p.To))
                throw new ArgumentException("An invalid item found in progress sections. From must be less than To.");

            // Sorts the caller's array in place. The contiguity check below depends on this order.
            Array.Sort(sections, delegate(ProgressSection a, ProgressSection b) { return (a.From.CompareTo(b.From)); });

            // Each section must start exactly where the previous one ends, or this throws. An
            // empty array passes every check.
            for (int i = 0; i < sections.Length - 1; i++)
                if (sections[i].To != sections[i + 1].From)
                    throw new ArgumentException("Invalid section range. " +
                        "each section in a MultipartProgressbar start from the the previous one.");

            //Reset Sections
            foreach (ProgressSection p in ProgressSections.Keys)
                p.RequestInvalidate -= v_RequestInvalidate;
            // Handlers were detached above, so replaced sections no longer repaint this bar.
            ProgressSections.Clear();

            ProgressSections = sections.ToDictionary(ProgressSection => ProgressSection,
                                                        ProgressSection => new ProgressSectionMetaData());

            // Only sections passed here are subscribed, so colour changes on them repaint the bar.
            foreach (ProgressSection p in ProgressSections.Keys)
                p.RequestInvalidate += v_RequestInvalidate;

            //Calculate clip path and ranges and invalidate
            CalculatePaintInfo();
            Invalidate();
        }

        void v_RequestInvalidate(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Name = "ColorProgressBar";
            this.Size = new Size(583, 12);
            this.Load += new EventHandler(this.ColorProgressBar_Load);
            this.Resize += new EventHandler(this.ColorProgressBar_Resize);
            this.Paint += new PaintEventHandler(this.ColorProgressBar_Paint);
            this.MouseUp += new MouseEventHandler(this.ColorProgressBar_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
