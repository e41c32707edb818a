using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using AudioLogger.Recorder.Setting;

namespace AudioLogger.Recorder {
    public class TimeTableEditor : KryptonForm {
        private TimeTable currentEntity;
        private KryptonDataGridView kryptonDataGridView1;
        private KryptonButton btnRemove;
        private KryptonButton btnAdd;
        private KryptonButton btnOk;
        private KryptonButton btnCancel;
        private System.Windows.Forms.Timer timer1;
        private BindingSource bindingSource1;
        private KryptonCheckBox chk24HRecord;
        private BindingSource timeTableBindingSource;
        private KryptonPanel kryptonPanel1;
        private KryptonPanel kryptonPanel2;
        private KryptonBorderEdge kryptonBorderEdge1;
        private DataGridViewTimeColumn dataGridViewTextBoxColumn2;
        private DataGridViewTimeColumn dataGridViewTextBoxColumn1;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn9;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn8;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn7;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn6;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn5;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn4;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn3;
        private IContainer components = null;

        public TimeTableEditor() {
            InitializeComponent();
        }

        /// <summary>
        /// Passing null unbinds both sources but leaves currentEntity as it was, so GetDataSource
        /// still returns the last table.
        /// </summary>
        public void SetDataSource(TimeTable t) {
            if (t == null) {
                this.bindingSource1.DataSource = null;
                this.timeTableBindingSource.DataSource = null;
            } else {
                this.currentEntity = t;
                this.bindingSource1.DataSource = this.currentEntity.Items;
                this.timeTableBindingSource.DataSource = this.currentEntity;
            }
        }

        public TimeTable GetDataSource() {
            return this.currentEntity;
        }

        public void DetachDataSource() {
            this.SetDataSource(null);
        }

        /// <summary>
        /// Throws on null. Returns null on Cancel, after t is put back as it was, or else the same
        /// instance passed in, since the grid binds straight to t and its Items.
        /// </summary>
        public static TimeTable Edit(IWin32Window owner, TimeTable t) {
            if (t == null) throw new ArgumentNullException("TimeTable is null. It cannot be edited.");
            TimeTable saved = t.Clone();
            using (TimeTableEditor editor = new TimeTableEditor()) {
                editor.SetDataSource(t);
                var result = editor.ShowDialog(owner);
                if (result == DialogResult.Cancel) {
                    t.TwentyFourHour = saved.TwentyFourHour;
                    t.Items.Clear();
                    foreach (TimeTableItem item in saved.Items) t.Items.Add(item);
                    return null;
                }
                return editor.GetDataSource();
            }
        }

        /// <summary>
        /// New grid rows come from TimeTableItem.Create, not from a parameterless constructor.
        /// </summary>
        private void bindingSource1_AddingNew(object sender, AddingNewEventArgs e) {
            e.NewObject = TimeTableItem.Create();
        }

        /// <summary>
        /// Checkbox cells stay dirty until the cell loses focus, so the click is committed at once
        /// to push the new value into the bound item. Double-clicks are routed here too.
        /// </summary>
        private void kryptonDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e) {
            if (this.kryptonDataGridView1.IsCurrentCellDirty) {
                this.kryptonDataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void btnOk_Click(object sender, EventArgs e) {
            if (!this.ValidateFields()) return;
            // The table binding is ended only after validation passes, so a rejected OK leaves the
            // edit open.
            timeTableBindingSource.EndEdit();
            this.DialogResult = DialogResult.OK;
        }

        private bool ValidateFields() {
            // Nonstop recording skips every check, so the listed ranges are never validated in
            // that mode.
            if (this.currentEntity.TwentyFourHour) return true;
            if (this.currentEntity.Items.Count == 0) {
                KryptonMessageBox.Show(this, "No item has been added.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!this.currentEntity.Items.Any(p => p.Days.Any(pp => pp))) {
                KryptonMessageBox.Show(this, "At least one item must be enabled in at least one day of the week.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Each unordered pair is compared once (j starts at i + 1). For example, 4 items give
            // 6 comparisons, and nothing is compared with itself.
            for (int i = 0; i < this.currentEntity.Items.Count; i++) {
                for (int j = i + 1; j < this.currentEntity.Items.Count; j++) {
                    if (this.currentEntity.Items[i].Intersects(this.currentEntity.Items[j])) {
                        KryptonMessageBox.Show(this, "Selected time ranges overlap.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        private void chk24HRecord_CheckedChanged(object sender, EventArgs e) {
            // Disabling the grid also disables Remove through the grid's EnabledChanged handler.
            this.kryptonDataGridView1.Enabled = !this.chk24HRecord.Checked;
        }

        private void kryptonDataGridView1_EnabledChanged(object sender, EventArgs e) {
            this.btnAdd.Enabled = this.btnRemove.Enabled = this.kryptonDataGridView1.Enabled;
        }

        /// <summary>
        /// Rows are added here rather than through the grid's new row: Mono's DataGridView, on
        /// entering a bound new row, cancels its own add while swapping the row in, so one click
        /// added two items and the next commit dropped the one being typed and ticked.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            this.bindingSource1.AddNew();
            this.bindingSource1.EndEdit();
        }

        private void btnRemove_Click(object sender, EventArgs e) {
            if (this.kryptonDataGridView1.SelectedRows.Count == 0) return;
            var items = this.kryptonDataGridView1.SelectedRows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem);
            foreach (var item in items) {
                this.bindingSource1.Remove(item);
            }
        }

        private void kryptonDataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            // Only the columns bound to Start or End are parsed, and every other column passes
            // unchecked.
            if (this.kryptonDataGridView1.Columns.Cast<DataGridViewColumn>().Where(c => new string[] { "Start", "End" }.Contains(c.DataPropertyName) && c.Index == e.ColumnIndex).Count() != 1) return;
            TimeSpan time;
            if (!TimeSpan.TryParse(e.FormattedValue.ToString(), out time)) {
                KryptonMessageBox.Show(this, "Invalid time specified.", "Invalid Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling keeps the user in the cell until the text parses as a TimeSpan.
                e.Cancel = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            // Cancel closes the dialog through its DialogResult, and this only discards the
            // pending edit on the table binding.
            this.timeTableBindingSource.CancelEdit();
        }

        private void kryptonDataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            // Repaints the whole grid so that other cells of the same row show values the change
            // may affect.
            this.kryptonDataGridView1.Refresh();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            DataGridViewCellStyle startCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle endCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeTableEditor));
            this.chk24HRecord = new KryptonCheckBox();
            this.btnOk = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.btnRemove = new KryptonButton();
            this.btnAdd = new KryptonButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.kryptonPanel1 = new KryptonPanel();
            this.kryptonPanel2 = new KryptonPanel();
            this.kryptonBorderEdge1 = new KryptonBorderEdge();
            this.timeTableBindingSource = new BindingSource(this.components);
            this.kryptonDataGridView1 = new KryptonDataGridView();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTimeColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTimeColumn();
            this.dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn9 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn8 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn7 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn6 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn5 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn4 = new DataGridViewCheckBoxColumn();
            this.dataGridViewCheckBoxColumn3 = new DataGridViewCheckBoxColumn();
            this.bindingSource1 = new BindingSource(this.components);
            ((ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((ISupportInitialize)(this.timeTableBindingSource)).BeginInit();
            ((ISupportInitialize)(this.kryptonDataGridView1)).BeginInit();
            ((ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // chk24HRecord
            // 
            this.chk24HRecord.DataBindings.Add(new Binding("Checked", this.timeTableBindingSource, "TwentyFourHour", true));
            this.chk24HRecord.Location = new Point(12, 21);
            this.chk24HRecord.Name = "chk24HRecord";
            this.chk24HRecord.Size = new Size(161, 20);
            this.chk24HRecord.StateCommon.ShortText.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.chk24HRecord.TabIndex = 2;
            this.chk24HRecord.Values.ExtraText = " (24/7)";
            this.chk24HRecord.Values.Text = "Nonstop Record.";
            this.chk24HRecord.CheckedChanged += new EventHandler(this.chk24HRecord_CheckedChanged);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(380, 12);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 24);
            this.btnOk.TabIndex = 1;
            this.btnOk.Values.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(461, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Values.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.ButtonStyle = ButtonStyle.Command;
            this.btnRemove.Location = new Point(488, 83);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(81, 25);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Values.Image = global::AudioLogger.Recorder.Properties.Resources.Delete;
            this.btnRemove.Values.Text = "Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.ButtonStyle = ButtonStyle.Command;
            this.btnAdd.Location = new Point(488, 52);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(81, 25);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Values.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5000;
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.chk24HRecord);
            this.kryptonPanel1.Controls.Add(this.btnRemove);
            this.kryptonPanel1.Controls.Add(this.btnAdd);
            this.kryptonPanel1.Controls.Add(this.kryptonDataGridView1);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Dock = DockStyle.Fill;
            this.kryptonPanel1.Location = new Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new Size(576, 292);
            this.kryptonPanel1.TabIndex = 3;
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.btnOk);
            this.kryptonPanel2.Controls.Add(this.btnCancel);
            this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge1);
            this.kryptonPanel2.Dock = DockStyle.Bottom;
            this.kryptonPanel2.Location = new Point(0, 243);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            this.kryptonPanel2.Size = new Size(576, 49);
            this.kryptonPanel2.TabIndex = 3;
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.kryptonBorderEdge1.Dock = DockStyle.Top;
            this.kryptonBorderEdge1.Location = new Point(0, 0);
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            this.kryptonBorderEdge1.Size = new Size(576, 1);
            this.kryptonBorderEdge1.Text = "kryptonBorderEdge1";
            // 
            // timeTableBindingSource
            // 
            this.timeTableBindingSource.DataSource = typeof(TimeTable);
            // 
            // kryptonDataGridView1
            // 
            this.kryptonDataGridView1.AllowUserToAddRows = false;
            this.kryptonDataGridView1.AllowUserToDeleteRows = false;
            this.kryptonDataGridView1.AllowUserToResizeColumns = false;
            this.kryptonDataGridView1.AllowUserToResizeRows = false;
            this.kryptonDataGridView1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.kryptonDataGridView1.AutoGenerateColumns = false;
            this.kryptonDataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.dataGridViewTextBoxColumn2,
                this.dataGridViewTextBoxColumn1,
                this.dataGridViewCheckBoxColumn2,
                this.dataGridViewCheckBoxColumn9,
                this.dataGridViewCheckBoxColumn8,
                this.dataGridViewCheckBoxColumn7,
                this.dataGridViewCheckBoxColumn6,
                this.dataGridViewCheckBoxColumn5,
                this.dataGridViewCheckBoxColumn4,
                this.dataGridViewCheckBoxColumn3});
            this.kryptonDataGridView1.DataSource = this.bindingSource1;
            this.kryptonDataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            this.kryptonDataGridView1.GridStyles.Style = DataGridViewStyle.Mixed;
            this.kryptonDataGridView1.GridStyles.StyleBackground = PaletteBackStyle.ControlClient;
            this.kryptonDataGridView1.GridStyles.StyleColumn = GridStyle.Sheet;
            this.kryptonDataGridView1.GridStyles.StyleDataCells = GridStyle.Sheet;
            this.kryptonDataGridView1.GridStyles.StyleRow = GridStyle.Sheet;
            this.kryptonDataGridView1.Location = new Point(12, 52);
            this.kryptonDataGridView1.Name = "kryptonDataGridView1";
            this.kryptonDataGridView1.Size = new Size(470, 152);
            this.kryptonDataGridView1.TabIndex = 0;
            this.kryptonDataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.kryptonDataGridView1_CellContentClick);
            this.kryptonDataGridView1.CellContentDoubleClick += new DataGridViewCellEventHandler(this.kryptonDataGridView1_CellContentClick);
            this.kryptonDataGridView1.CellValidating += new DataGridViewCellValidatingEventHandler(this.kryptonDataGridView1_CellValidating);
            this.kryptonDataGridView1.CellValueChanged += new DataGridViewCellEventHandler(this.kryptonDataGridView1_CellValueChanged);
            this.kryptonDataGridView1.EnabledChanged += new EventHandler(this.kryptonDataGridView1_EnabledChanged);
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Start";
            startCellStyle.Format = "HH:mm";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = startCellStyle;
            this.dataGridViewTextBoxColumn2.HeaderText = "Start";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "End";
            endCellStyle.Format = "HH:mm";
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = endCellStyle;
            this.dataGridViewTextBoxColumn1.HeaderText = "End";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.DataPropertyName = "AllWeekDays";
            this.dataGridViewCheckBoxColumn2.HeaderText = "";
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            this.dataGridViewCheckBoxColumn2.Width = 28;
            // 
            // dataGridViewCheckBoxColumn9
            // 
            this.dataGridViewCheckBoxColumn9.DataPropertyName = "Saturday";
            this.dataGridViewCheckBoxColumn9.HeaderText = "Sa";
            this.dataGridViewCheckBoxColumn9.Name = "dataGridViewCheckBoxColumn9";
            this.dataGridViewCheckBoxColumn9.Width = 28;
            // 
            // dataGridViewCheckBoxColumn8
            // 
            this.dataGridViewCheckBoxColumn8.DataPropertyName = "Sunday";
            this.dataGridViewCheckBoxColumn8.HeaderText = "Su";
            this.dataGridViewCheckBoxColumn8.Name = "dataGridViewCheckBoxColumn8";
            this.dataGridViewCheckBoxColumn8.Width = 28;
            // 
            // dataGridViewCheckBoxColumn7
            // 
            this.dataGridViewCheckBoxColumn7.DataPropertyName = "Monday";
            this.dataGridViewCheckBoxColumn7.HeaderText = "Mo";
            this.dataGridViewCheckBoxColumn7.Name = "dataGridViewCheckBoxColumn7";
            this.dataGridViewCheckBoxColumn7.Width = 28;
            // 
            // dataGridViewCheckBoxColumn6
            // 
            this.dataGridViewCheckBoxColumn6.DataPropertyName = "Tuesday";
            this.dataGridViewCheckBoxColumn6.HeaderText = "Tu";
            this.dataGridViewCheckBoxColumn6.Name = "dataGridViewCheckBoxColumn6";
            this.dataGridViewCheckBoxColumn6.Width = 28;
            // 
            // dataGridViewCheckBoxColumn5
            // 
            this.dataGridViewCheckBoxColumn5.DataPropertyName = "Wednesday";
            this.dataGridViewCheckBoxColumn5.HeaderText = "We";
            this.dataGridViewCheckBoxColumn5.Name = "dataGridViewCheckBoxColumn5";
            this.dataGridViewCheckBoxColumn5.Width = 28;
            // 
            // dataGridViewCheckBoxColumn4
            // 
            this.dataGridViewCheckBoxColumn4.DataPropertyName = "Thursday";
            this.dataGridViewCheckBoxColumn4.HeaderText = "Th";
            this.dataGridViewCheckBoxColumn4.Name = "dataGridViewCheckBoxColumn4";
            this.dataGridViewCheckBoxColumn4.Width = 28;
            // 
            // dataGridViewCheckBoxColumn3
            // 
            this.dataGridViewCheckBoxColumn3.DataPropertyName = "Friday";
            this.dataGridViewCheckBoxColumn3.HeaderText = "Fr";
            this.dataGridViewCheckBoxColumn3.Name = "dataGridViewCheckBoxColumn3";
            this.dataGridViewCheckBoxColumn3.Width = 28;
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(TimeTableItem);
            this.bindingSource1.AddingNew += new AddingNewEventHandler(this.bindingSource1_AddingNew);
            // 
            // TimeTableEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(576, 292);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "TimeTableEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Time Table";
            ((ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            ((ISupportInitialize)(this.timeTableBindingSource)).EndInit();
            ((ISupportInitialize)(this.kryptonDataGridView1)).EndInit();
            ((ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
