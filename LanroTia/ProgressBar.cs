/*
 * Owner-drawn progress bar that fills a horizontal band in ForeColor in proportion to Value
 * between Minimum and Maximum, over an optional DarkBackColor. In Blocks style, drawing is clipped
 * to a row of BlockCount rectangles with 2-pixel gaps, and the fill snaps to whole blocks. The
 * block geometry is cached in rects and path. Resizing only marks it dirty, and it is rebuilt
 * lazily on the next paint or range and value change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroTia
{
	public class ProgressBar : UserControl
	{
		private int blockCount = 20;
		private int maximum = 100;
		private const int blockDistance = 2;
		private SolidBrush darkBrush = new SolidBrush(Color.Transparent);
		private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Defined
		private ProgressStyle style;
		private int value;
		private int minimum;
		private float blockWidth;
		private SolidBrush brush;
		private RectangleF[] rects;
		bool rectanglesAreDirty;
		GraphicsPath path;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "ProgressBar";
            this.Size = new System.Drawing.Size(150, 16);
            this.Resize += new System.EventHandler(this.ProgressBar_Resize);
            this.ForeColorChanged += new System.EventHandler(this.ProgressBar_ForeColorChanged);
            this.ResumeLayout(false);

        }
		#endregion

		[DefaultValue(typeof(Color), "Transparent")]
		public Color DarkBackColor
		{
			get { return darkBrush.Color; }
			set
			{
				if (value == darkBrush.Color)
					return;

				darkBrush = new SolidBrush(value);
				Invalidate();
			}
		}

		[DefaultValue(100)]
		public int Maximum
		{
			get { return maximum; }
			set
			{ 
				// A pending resize is applied here as well as in OnPaint, so the cached geometry
				// is current before the value changes.
				if(rectanglesAreDirty)
					UpdateRectangles();
				if (value == maximum)
					return;

				maximum = value;
				Invalidate();
			}
		}
		
		[DefaultValue(0)]
		public int Minimum
		{
			get { return minimum; }
			set
			{
				if (rectanglesAreDirty)
					UpdateRectangles();
				if (value == minimum)
					return;

				minimum = value;
				Invalidate();
			}
		}

		public int Value
		{
			get { return value; }
			set
			{
				if (rectanglesAreDirty)
					UpdateRectangles();
				if (value == this.value)
					return;

				this.value = value;
				Invalidate();
			}
		}

		public int BlockCount
		{
			get { return blockCount; }
			set
			{
				if (blockCount == value)
					return;

				blockCount = value;
				UpdateRectangles();
				Invalidate();
			}
		}

		public ProgressStyle Style
		{
			get { return style; }
			set
			{
				style = value;
				Invalidate();
			}
		}

		public ProgressBar()
		{
			InitializeComponent();

			brush = new SolidBrush(ForeColor);
            
            UpdateRectangles();
		}

		private void UpdateRectangles()
		{
			// Example: the default Width of 150 with 20 blocks gives blockWidth 7.5.
			blockWidth = (float)Width / blockCount;

			path = new GraphicsPath();
			rects = new RectangleF[blockCount];

            for (int i = 0; i < blockCount; i++)
            {
                // Each rectangle is blockDistance narrower than its step, so with blockWidth 7.5 a
                // block is 5.5 wide, followed by a 2-pixel gap.
                rects[i] = new RectangleF(i * blockWidth, 0, blockWidth - blockDistance, Height);
            }

			path.AddRectangles(rects);

			rectanglesAreDirty = false;
		}

        protected override void OnPaint(PaintEventArgs e)
        {
			Graphics g = e.Graphics;

			if (rectanglesAreDirty)
				UpdateRectangles();
			if (style == ProgressStyle.Blocks)
				g.SetClip(path);
            // In Blocks style the clip set above limits this fill to the blocks, leaving the gaps
            // unpainted.
            if (darkBrush.Color != Color.Transparent)
                g.FillRectangle(darkBrush, e.ClipRectangle);

            // Example: Value 33 in 0..100 at Width 150 gives 0.33 * 150 = 49.5 pixels.
            float val = (float)(value - minimum) / (maximum - minimum) * Width;
            // Snapping down to a multiple of blockWidth turns 49.5 into 49.5 - 4.5 = 45, so six
            // whole blocks of 7.5 are filled.
            if (style == ProgressStyle.Blocks)
				val -= val % blockWidth;

			// When Maximum equals Minimum the division above yields a non-finite val, and this
			// check skips drawing it.
			if (maximum - minimum != 0)
            g.FillRectangle(brush, 0, 0, val, Height);
        }

        private void ProgressBar_ForeColorChanged(object sender, EventArgs e)
        {
            brush = new SolidBrush(ForeColor);
        }

		private void ProgressBar_Resize(object sender, EventArgs e)
		{
			// Rebuilding is deferred until the next paint or property set, since Width and Height
			// may change several times in a row.
			rectanglesAreDirty = true;
		}
	}
}
