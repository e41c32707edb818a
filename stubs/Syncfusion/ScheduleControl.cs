// Stand-in for Syncfusion's ScheduleControl (Syncfusion.Windows.Forms.Schedule), which can't be had:
// a plain day view with a month calendar beside it. It shows the day's appointments from its data
// provider and, when the context menu is on, adds, edits, moves and deletes them through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Schedule;

namespace Syncfusion.Schedule
{
    public enum CalendarNavigationPanelPosition
    {
        Left,
        Right
    }
}

namespace Syncfusion.Windows.Forms
{
    public enum GridVisualStyles
    {
        SystemTheme,
        Office2007Blue
    }
}

namespace Syncfusion.Windows.Forms.Schedule
{
    /// <summary>
    /// Only the day view is here; Syncfusion's enum also has week and month views.
    /// </summary>
    public enum ScheduleViewType
    {
        Day
    }

    public class ScheduleAppearance
    {
        internal ScheduleAppearance()
        {
            DayItemFormat = "[starttime]-[endtime] [subject]";
            TimeFormat = "HH:mm";
            ScheduleAppointmentTipFormat = "[subject]";
            FullWeekHeaderFormat = "dddd";
            PrimeTimeEnd = 24;
            Hours24 = true;
        }

        public string DayItemFormat { get; set; }
        public string TimeFormat { get; set; }
        /// <summary>
        /// Only stored: painting never reads it, while Syncfusion's control restyles itself by it.
        /// </summary>
        public GridVisualStyles VisualStyle { get; set; }
        public string ScheduleAppointmentTipFormat { get; set; }
        public int PrimeTimeStart { get; set; }
        public int PrimeTimeEnd { get; set; }
        public bool Hours24 { get; set; }
        public string FullWeekHeaderFormat { get; set; }
    }

    public class CalendarGrid
    {
        private readonly MonthCalendar calendar;

        internal CalendarGrid(MonthCalendar calendar)
        {
            this.calendar = calendar;
        }

        public Font Font
        {
            get { return calendar.Font; }
            set { calendar.Font = value; }
        }
    }

    /// <summary>
    /// The dates selected in the navigation calendar; the day view shows the first of them.
    /// </summary>
    public class SelectedDatesCollection : ArrayList
    {
        private readonly ScheduleCalendar owner;

        internal SelectedDatesCollection(ScheduleCalendar owner)
        {
            this.owner = owner;
        }

        public override int Add(object value)
        {
            int index = base.Add(((DateTime)value).Date);
            owner.OnSelectedDatesChanged();
            return index;
        }

        public override void Clear()
        {
            base.Clear();
            owner.OnSelectedDatesChanged();
        }

        internal void SetRange(DateTime start, DateTime end)
        {
            base.Clear();
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
                base.Add(day);
            owner.OnSelectedDatesChanged();
        }
    }

    public class ScheduleCalendar
    {
        private readonly ScheduleControl owner;
        private readonly MonthCalendar calendar;
        private bool updating;

        internal ScheduleCalendar(ScheduleControl owner, MonthCalendar calendar)
        {
            this.owner = owner;
            this.calendar = calendar;
            CalenderGrid = new CalendarGrid(calendar);
            SelectedDates = new SelectedDatesCollection(this);
            calendar.DateChanged += (s, e) =>
            {
                if (!updating)
                    ((SelectedDatesCollection)SelectedDates).SetRange(e.Start, e.End);
            };
        }

        public bool ShowWeekNumbers
        {
            get { return calendar.ShowWeekNumbers; }
            set { calendar.ShowWeekNumbers = value; }
        }

        public CalendarGrid CalenderGrid { get; private set; }

        /// <summary>
        /// The month the navigation calendar opens on.
        /// </summary>
        public DateTime DateValue { get; set; }

        public ArrayList SelectedDates { get; private set; }

        internal void OnSelectedDatesChanged()
        {
            if (SelectedDates.Count == 0)
                return;
            DateTime first = (DateTime)SelectedDates[0];
            DateTime last = (DateTime)SelectedDates[SelectedDates.Count - 1];
            updating = true;
            try
            {
                calendar.MaxSelectionCount = Math.Max(calendar.MaxSelectionCount, SelectedDates.Count);
                calendar.SelectionRange = new SelectionRange(first, last);
            }
            finally
            {
                updating = false;
            }
            owner.ShowDay(first);
        }
    }

    /// <summary>An appointment about to be opened in the editor; Cancel keeps the editor shut.</summary>
    public class ShowingAppointmentFormEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ShowingAppointmentFormEventArgs(ScheduleAppointment item)
        {
            Item = item;
        }

        public ScheduleAppointment Item { get; private set; }
    }

    public class ScheduleControl : UserControl
    {
        /// <summary>Raised before an appointment is opened in the editor.</summary>
        public event EventHandler<ShowingAppointmentFormEventArgs> ShowingAppointmentForm;

        private const int HourHeight = 60;
        private const int TimeColumnWidth = 60;

        private readonly MonthCalendar monthCalendar;
        private readonly Label headerLabel;
        private readonly Panel scroller;
        private readonly DayView dayView;
        private readonly ToolTip toolTip;
        private readonly ContextMenuStrip contextMenu;
        private readonly ToolStripMenuItem mnuNew;
        private readonly ToolStripMenuItem mnuEdit;
        private readonly ToolStripMenuItem mnuDelete;
        private CultureInfo culture = CultureInfo.CurrentCulture;
        private CalendarNavigationPanelPosition navigationPanelPosition = CalendarNavigationPanelPosition.Left;
        private DateTime day = DateTime.Today;
        private List<ScheduleAppointment> appointments = new List<ScheduleAppointment>();
        private ScheduleAppointment selected;
        private DateTime clickedTime;
        private ScheduleAppointment dragged;
        private int dragStartY;
        private DateTime dragStartTime;
        private DateTime dragEndTime;

        public ScheduleControl()
        {
            monthCalendar = new MonthCalendar() { Dock = DockStyle.Left, MaxSelectionCount = 62 };
            headerLabel = new Label() { Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleCenter };
            dayView = new DayView(this) { Height = HourHeight * 24 };
            scroller = new Panel() { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            scroller.Controls.Add(dayView);
            scroller.Resize += (s, e) => dayView.Width = Math.Max(0, scroller.Width - SystemInformation.VerticalScrollBarWidth - 4);
            Controls.Add(scroller);
            Controls.Add(headerLabel);
            Controls.Add(monthCalendar);
            toolTip = new ToolTip();
            contextMenu = new ContextMenuStrip();
            mnuNew = new ToolStripMenuItem("New Appointment", null, (s, e) => NewAppointment(clickedTime));
            mnuEdit = new ToolStripMenuItem("Edit Appointment", null, (s, e) => EditAppointment(selected));
            mnuDelete = new ToolStripMenuItem("Delete Appointment", null, (s, e) => DeleteAppointment(selected));
            contextMenu.Items.AddRange(new ToolStripItem[] { mnuNew, mnuEdit, mnuDelete });
            contextMenu.Opening += (s, e) => mnuEdit.Enabled = mnuDelete.Enabled = selected != null;
            Appearance = new ScheduleAppearance();
            Calendar = new ScheduleCalendar(this, monthCalendar);
            ShowContextMenu = true;
        }

        public ScheduleCalendar Calendar { get; private set; }

        public ScheduleAppearance Appearance { get; private set; }

        public Label HeaderLabel
        {
            get { return headerLabel; }
        }

        public CultureInfo Culture
        {
            get { return culture; }
            set { culture = value ?? CultureInfo.CurrentCulture; ShowDay(day); }
        }

        /// <summary>
        /// Only stored: this control always shows one day, while Syncfusion's control changes its
        /// view by this value.
        /// </summary>
        public ScheduleViewType ScheduleType { get; set; }

        public bool ShowContextMenu { get; set; }

        public CalendarNavigationPanelPosition NavigationPanelPosition
        {
            get { return navigationPanelPosition; }
            set
            {
                navigationPanelPosition = value;
                monthCalendar.Dock = value == CalendarNavigationPanelPosition.Right ? DockStyle.Right : DockStyle.Left;
            }
        }

        public IScheduleDataProvider DataSource { get; private set; }

        public void SetDataSource(IScheduleDataProvider dataSource)
        {
            DataSource = dataSource;
            selected = null;
            ShowDay(day);
        }

        internal void ShowDay(DateTime date)
        {
            day = date.Date;
            string format = string.IsNullOrEmpty(Appearance.FullWeekHeaderFormat) ? "dddd" : Appearance.FullWeekHeaderFormat;
            headerLabel.Text = day.ToString(format + " d MMMM yyyy", culture);
            appointments = new List<ScheduleAppointment>();
            if (DataSource != null)
                appointments.AddRange(DataSource.GetSchedule(day, day.AddDays(1)).Cast<ScheduleAppointment>().OrderBy(a => a.StartTime));
            if (selected != null && !appointments.Contains(selected))
                selected = null;
            dayView.Invalidate();
        }

        private ScheduleDataProvider EditableSource
        {
            get { return ShowContextMenu ? DataSource as ScheduleDataProvider : null; }
        }

        private void NewAppointment(DateTime start)
        {
            ScheduleDataProvider source = EditableSource;
            if (source == null)
                return;
            ScheduleAppointment item = source.NewScheduleAppointment();
            item.StartTime = start;
            item.EndTime = start.AddHours(1);
            if (!AppointmentForm.Edit(this, item, culture))
                return;
            source.AddItem(item);
            selected = item;
            ShowDay(day);
        }

        private void EditAppointment(ScheduleAppointment item)
        {
            ScheduleDataProvider source = EditableSource;
            if (item == null)
                return;
            // Raised for read-only schedules too: only the editor needs an editable source.
            ShowingAppointmentFormEventArgs args = new ShowingAppointmentFormEventArgs(item);
            if (ShowingAppointmentForm != null)
                ShowingAppointmentForm(this, args);
            if (args.Cancel || source == null)
                return;
            if (!AppointmentForm.Edit(this, item, culture))
                return;
            source.IsDirty = true;
            ShowDay(day);
        }

        private void DeleteAppointment(ScheduleAppointment item)
        {
            ScheduleDataProvider source = EditableSource;
            if (source == null || item == null)
                return;
            source.RemoveItem(item);
            selected = null;
            ShowDay(day);
        }

        private string Format(string format, ScheduleAppointment item)
        {
            string timeFormat = string.IsNullOrEmpty(Appearance.TimeFormat) ? "HH:mm" : Appearance.TimeFormat;
            return (format ?? "[subject]")
                .Replace("[starttime]", item.StartTime.ToString(timeFormat, culture))
                .Replace("[endtime]", item.EndTime.ToString(timeFormat, culture))
                .Replace("[subject]", item.Subject);
        }

        private DateTime TimeAt(int y)
        {
            int minutes = Math.Max(0, Math.Min(24 * 60 - 1, y * 60 / HourHeight));
            return day.AddMinutes(minutes - minutes % 30);
        }

        /// <summary>
        /// Each appointment's rectangle; overlapping appointments share the width side by side.
        /// </summary>
        private List<KeyValuePair<ScheduleAppointment, Rectangle>> ArrangeAppointments()
        {
            var result = new List<KeyValuePair<ScheduleAppointment, Rectangle>>();
            var columnEnds = new List<DateTime>();
            var columns = new List<int>();
            foreach (ScheduleAppointment item in appointments)
            {
                int column = columnEnds.FindIndex(end => end <= item.StartTime);
                if (column < 0)
                {
                    column = columnEnds.Count;
                    columnEnds.Add(item.EndTime);
                }
                else
                {
                    columnEnds[column] = item.EndTime;
                }
                columns.Add(column);
            }
            int width = Math.Max(1, (dayView.Width - TimeColumnWidth - 4) / Math.Max(1, columnEnds.Count));
            for (int i = 0; i < appointments.Count; i++)
            {
                ScheduleAppointment item = appointments[i];
                double top = Math.Max(0, (item.StartTime - day).TotalHours) * HourHeight;
                double bottom = Math.Min(24, (item.EndTime - day).TotalHours) * HourHeight;
                result.Add(new KeyValuePair<ScheduleAppointment, Rectangle>(item,
                    new Rectangle(TimeColumnWidth + 2 + columns[i] * width, (int)top, width - 2, Math.Max(16, (int)(bottom - top)))));
            }
            return result;
        }

        private ScheduleAppointment HitTest(Point p)
        {
            foreach (var pair in ArrangeAppointments())
                if (pair.Value.Contains(p))
                    return pair.Key;
            return null;
        }

        private void PaintDay(Graphics g)
        {
            g.Clear(BackColor);
            string timeFormat = Appearance.Hours24 ? "HH:mm" : "hh:mm tt";
            using (Pen hourPen = new Pen(Color.Silver))
            using (Pen halfPen = new Pen(Color.Gainsboro) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
            using (Brush prime = new SolidBrush(Color.FromArgb(255, 255, 240)))
            {
                for (int hour = 0; hour < 24; hour++)
                {
                    int y = hour * HourHeight;
                    if (hour >= Appearance.PrimeTimeStart && hour < Appearance.PrimeTimeEnd)
                        g.FillRectangle(prime, TimeColumnWidth, y, dayView.Width - TimeColumnWidth, HourHeight);
                    g.DrawLine(hourPen, 0, y, dayView.Width, y);
                    g.DrawLine(halfPen, TimeColumnWidth, y + HourHeight / 2, dayView.Width, y + HourHeight / 2);
                    g.DrawString(day.AddHours(hour).ToString(timeFormat, culture), Font, Brushes.Black, 4, y + 2);
                }
                g.DrawLine(hourPen, TimeColumnWidth, 0, TimeColumnWidth, dayView.Height);
            }
            foreach (var pair in ArrangeAppointments())
            {
                Rectangle r = pair.Value;
                using (Brush back = new SolidBrush(pair.Key == selected ? Color.FromArgb(255, 220, 150) : Color.FromArgb(200, 220, 255)))
                    g.FillRectangle(back, r);
                g.DrawRectangle(pair.Key == selected ? Pens.DarkOrange : Pens.SteelBlue, r);
                using (StringFormat sf = new StringFormat() { Trimming = StringTrimming.EllipsisCharacter })
                {
                    if (RightToLeft == RightToLeft.Yes)
                        sf.Alignment = StringAlignment.Far;
                    g.DrawString(Format(Appearance.DayItemFormat, pair.Key).Replace('\t', ' '), Font, Brushes.Black, r, sf);
                }
            }
        }

        private void DayMouseDown(MouseEventArgs e)
        {
            clickedTime = TimeAt(e.Y);
            selected = HitTest(e.Location);
            dayView.Invalidate();
            if (e.Button == MouseButtons.Right)
            {
                if (ShowContextMenu)
                    contextMenu.Show(dayView, e.Location);
                return;
            }
            if (selected != null && EditableSource != null)
            {
                dragged = selected;
                dragStartY = e.Y;
                dragStartTime = selected.StartTime;
                dragEndTime = selected.EndTime;
            }
        }

        private void DayMouseMove(MouseEventArgs e)
        {
            if (dragged == null)
            {
                ScheduleAppointment item = HitTest(e.Location);
                string tip = item == null ? null : Format(Appearance.ScheduleAppointmentTipFormat, item);
                if (toolTip.GetToolTip(dayView) != (tip ?? string.Empty))
                    toolTip.SetToolTip(dayView, tip);
                return;
            }
            // Moves in steps of five minutes.
            int minutes = (e.Y - dragStartY) * 60 / HourHeight;
            minutes -= minutes % 5;
            if (dragged.StartTime != dragStartTime.AddMinutes(minutes))
            {
                dragged.StartTime = dragStartTime.AddMinutes(minutes);
                dragged.EndTime = dragEndTime.AddMinutes(minutes);
                dayView.Invalidate();
            }
        }

        private void DayMouseUp(MouseEventArgs e)
        {
            if (dragged == null)
                return;
            ScheduleAppointment item = dragged;
            dragged = null;
            if (item.StartTime != dragStartTime)
            {
                EditableSource.IsDirty = true;
                ShowDay(day);
            }
        }

        private void DayDoubleClick(MouseEventArgs e)
        {
            ScheduleAppointment item = HitTest(e.Location);
            if (item != null)
                EditAppointment(item);
            else
                NewAppointment(TimeAt(e.Y));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete && selected != null && EditableSource != null)
            {
                DeleteAppointment(selected);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private class DayView : Control
        {
            private readonly ScheduleControl owner;

            public DayView(ScheduleControl owner)
            {
                this.owner = owner;
                DoubleBuffered = true;
                SetStyle(ControlStyles.ResizeRedraw, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                owner.PaintDay(e.Graphics);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                Focus();
                owner.DayMouseDown(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                owner.DayMouseMove(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                owner.DayMouseUp(e);
            }

            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                owner.DayDoubleClick(e);
            }
        }

        /// <summary>
        /// The appointment editor: subject, start and end.
        /// </summary>
        private class AppointmentForm : Form
        {
            private readonly TextBox txtSubject = new TextBox();
            private readonly DateTimePicker dtpStart = new DateTimePicker();
            private readonly DateTimePicker dtpEnd = new DateTimePicker();

            private AppointmentForm()
            {
                Text = "Appointment";
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new Size(380, 150);
                foreach (DateTimePicker picker in new[] { dtpStart, dtpEnd })
                {
                    picker.Format = DateTimePickerFormat.Custom;
                    picker.CustomFormat = "yyyy/MM/dd HH:mm:ss";
                    picker.ShowUpDown = true;
                }
                AddRow("Subject", txtSubject, 12);
                AddRow("Start", dtpStart, 44);
                AddRow("End", dtpEnd, 76);
                Button ok = new Button() { Text = "OK", Location = new Point(200, 112), Size = new Size(80, 26) };
                Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(290, 112), Size = new Size(80, 26) };
                ok.Click += (s, e) =>
                {
                    if (dtpEnd.Value <= dtpStart.Value)
                    {
                        MessageBox.Show(this, "The end must be after the start.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    DialogResult = DialogResult.OK;
                };
                Controls.Add(ok);
                Controls.Add(cancel);
                AcceptButton = ok;
                CancelButton = cancel;
            }

            private void AddRow(string caption, Control control, int y)
            {
                Controls.Add(new Label() { Text = caption, Location = new Point(10, y + 3), Size = new Size(70, 20) });
                control.Location = new Point(85, y);
                control.Size = new Size(285, 24);
                Controls.Add(control);
            }

            /// <summary>
            /// Only the subject, start and end can be changed here; Syncfusion's own appointment
            /// form edits further fields too, such as the reminder.
            /// </summary>
            public static bool Edit(IWin32Window owner, ScheduleAppointment item, CultureInfo culture)
            {
                using (AppointmentForm form = new AppointmentForm())
                {
                    form.txtSubject.Text = item.Subject;
                    form.dtpStart.Value = item.StartTime;
                    form.dtpEnd.Value = item.EndTime;
                    if (form.ShowDialog(owner) != DialogResult.OK)
                        return false;
                    item.Subject = form.txtSubject.Text;
                    item.StartTime = form.dtpStart.Value;
                    item.EndTime = form.dtpEnd.Value;
                    return true;
                }
            }
        }
    }
}
