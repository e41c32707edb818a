/*
 * A Windows Forms control that paints a weekly time table through a TimeTableDrawer it owns. The
 * constructor and the color and font overrides copy the control's appearance into the drawer's
 * Style. The font and hatch properties write straight through to that Style and then invalidate,
 * so OnPaint redraws with the new values. Assigning TimeTable may set the control's height from
 * the drawer's measurement and then raises OnTimeTableChanged. In the designer, OnLoad supplies a
 * sample table and OnPaint may swap in an empty table, chosen by DesignTimeDisplayMode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using AudioLogger.Recorder.Setting;

namespace AudioLogger.Recorder
{
    public class TimeTableUI : UserControl
    {
        public TimeTableUI()
        {
            // The drawer is created and its Style seeded from the control's current colors and
            // font; later changes to those reach it only through the On...Changed overrides below.
            this.drawer = new TimeTableDrawer();
            this.drawer.Style.BackColor = this.BackColor;
            this.drawer.Style.ForeColor = this.ForeColor;
            this.drawer.Style.NormalFont = this.Font;
            this.drawer.Style.CellFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
            this.drawer.Style.HeaderFont = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The sample table is stored in the field directly, so the setter's resize and change
            // notification do not run. It has one all-week range and one evening range on three
            // days.
            if (this.DesignMode)
            {
                this.timeTable = new TimeTable();
                this.timeTable.TwentyFourHour = false;
                this.timeTable.Items.Add(new TimeTableItem() { AllWeekDays = true, Start = TimeSpan.Parse("10:30"), End = TimeSpan.Parse("18:30") });
                this.timeTable.Items.Add(new TimeTableItem() { Start = TimeSpan.Parse("19:30"), End = TimeSpan.Parse("23:30"), Saturday = true, Monday = true, Wednesday = true });
            }
            base.OnLoad(e);
        }

        TimeTable timeTable;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeTable TimeTable
        {
            get
            {
                return this.timeTable;
            }
            set
            {
                // Assigning the same or an equal table returns early, so there is no resize and no
                // notification. Assigning null when the field is already null also stops here.
                if (this.timeTable == value || (this.timeTable != null && this.timeTable.Equals(value)))
                    return;

                this.timeTable = value;

                // Only a non-null table that is not logically twenty-four hour is measured. A null
                // or twenty-four-hour table keeps the current height.
                if (value != null && !value.IsLogicallyTwentyFourHour())
                {
                    using (Graphics g = this.CreateGraphics())
                    {
                        // The width stays as it is. Only the height is taken from the size the
                        // drawer measures for this table at the current client size.
                        // An empty measured size keeps the current height.
                        var tableSize = this.drawer.GatTableSize(value, g, this.ClientSize);
                        if (tableSize.Height > 0)
                            this.Height = (int)tableSize.Height;
                    }

                }
                // Raised for every accepted assignment, including one that sets the table to null.
                this.OnTimeTableChanged(EventArgs.Empty);
            }
        }

        TimeTableUIDesignTimeDisplayMode designTimeDisplayMode;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeTableUIDesignTimeDisplayMode DesignTimeDisplayMode
        {
            get
            {
                return this.designTimeDisplayMode;
            }
            set
            {
                if (this.designTimeDisplayMode == value)
                    return;

                this.designTimeDisplayMode = value;
                // Invalidate makes OnPaint choose the table to draw again under the new mode.
                this.Invalidate();
            }
        }

        public Font CellFont
        {
            get { return this.drawer.Style.CellFont; }
            set
            {
                if (this.drawer.Style.CellFont == value)
                    return;

                this.drawer.Style.CellFont = value;
                this.Invalidate();
            }
        }

        public Font HeaderFont
        {
            get { return this.drawer.Style.HeaderFont; }
            set
            {
                if (this.drawer.Style.HeaderFont == value)
                    return;

                this.drawer.Style.HeaderFont = value;
                this.Invalidate();
            }
        }


        /// <summary>
        /// DefaultValue only guides designer serialization and reset. The value at run time comes
        /// from whatever the drawer's Style holds.
        /// </summary>
        [DefaultValue(typeof(HatchStyle), "Percent30")]
        public HatchStyle HatchStyle
        {
            get { return this.drawer.Style.HatchStyle; }
            set
            {
                if (this.drawer.Style.HatchStyle == value)
                    return;

                this.drawer.Style.HatchStyle = value;
                this.Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "Green")]
        public Color HatchColor
        {
            get { return this.drawer.Style.HatchColor; }
            set
            {
                if (this.drawer.Style.HatchColor == value)
                    return;

                this.drawer.Style.HatchColor = value;
                this.Invalidate();
            }
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            // Style is updated before the base call raises ForeColorChanged, so handlers and
            // repaints already see the new color.
            this.drawer.Style.ForeColor = this.ForeColor;
            base.OnForeColorChanged(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            this.drawer.Style.BackColor = this.BackColor;
            base.OnBackColorChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            this.drawer.Style.NormalFont = this.Font;
            base.OnFontChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Outside the designer the stored table is drawn as is, so Draw may receive null. In
            // the designer, NoData and TwentyFourHour substitute a new empty table. Any other mode
            // keeps the table set in OnLoad.
            TimeTable drawTable = this.timeTable;
            if (this.DesignMode)
            {
                switch (this.designTimeDisplayMode)
                {
                    case TimeTableUIDesignTimeDisplayMode.NoData:
                        drawTable = new TimeTable() { TwentyFourHour = false };
                        break;
                    case TimeTableUIDesignTimeDisplayMode.TwentyFourHour:
                        drawTable = new TimeTable() { TwentyFourHour = true };
                        break;
                }
            }
            this.drawer.Draw(drawTable, e.Graphics, this.ClientRectangle);
        }

        private TimeTableDrawer drawer;

        private event EventHandler TimeTableChanged;
        protected virtual void OnTimeTableChanged(EventArgs e)
        {
            // The null check skips the call when no handler is attached.
            if (this.TimeTableChanged != null)
                this.TimeTableChanged(this, e);
        }


        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the control starts at 178 by 56. AutoScaleMode None keeps that size
        /// from being scaled to the form's font or DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // TimeTableUI
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "TimeTableUI";
            this.Size = new System.Drawing.Size(178, 56);
            this.ResumeLayout(false);

        }
    }
}
