/*
 * A modal dialog for editing a weekly recording schedule: a grid of rows, each with a start time,
 * an end time and a check box per weekday, plus a nonstop-recording check box. The static Edit
 * method clones the given table and binds the clone through SetDataSource. That call feeds the
 * table's Items to the grid and the table itself to the check box, then Edit shows the dialog. On
 * OK it returns GetDataSource's result, and on Cancel it returns null. OK only closes the dialog
 * once ValidateFields passes. Ticking nonstop disables the grid, and the grid's EnabledChanged
 * handler then disables Remove.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common;
using Witness.Recorder.Properties;
using Witness.Recorder.Setting;

namespace Witness.Recorder
{
    public class TimeTableEditor : KryptonForm
    {
        private IContainer components;
        private KryptonDataGridView kryptonDataGridView1;
        private KryptonButton btnRemove;
        private KryptonButton btnOk;
        private KryptonButton btnCancel;
        private Timer timer1;
        private BindingSource bindingSource1;
        private KryptonCheckBox chk24HRecord;
        private BindingSource timeTableBindingSource;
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
        private KryptonPanel kryptonPanel1;
        private KryptonPanel kryptonPanel2;
        private KryptonBorderEdge kryptonBorderEdge1;

        /// <summary>
        /// Set only by SetDataSource with a non-null table; ValidateFields and GetDataSource read
        /// it, so a table must be bound before the dialog is shown or OK is pressed.
        /// </summary>
        private TimeTable currentEntity;
        public TimeTableEditor()
        {
            InitializeComponent();
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(TimeTableEditor));
            chk24HRecord = new KryptonCheckBox();
            timeTableBindingSource = new BindingSource(components);
            btnOk = new KryptonButton();
            btnCancel = new KryptonButton();
            btnRemove = new KryptonButton();
            timer1 = new Timer(components);
            kryptonDataGridView1 = new KryptonDataGridView();
            dataGridViewTextBoxColumn2 = new DataGridViewTimeColumn();
            dataGridViewTextBoxColumn1 = new DataGridViewTimeColumn();
            dataGridViewCheckBoxColumn2 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn9 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn8 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn7 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn6 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn5 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn4 = new DataGridViewCheckBoxColumn();
            dataGridViewCheckBoxColumn3 = new DataGridViewCheckBoxColumn();
            bindingSource1 = new BindingSource(components);
            kryptonPanel1 = new KryptonPanel();
            kryptonPanel2 = new KryptonPanel();
            kryptonBorderEdge1 = new KryptonBorderEdge();
            ((ISupportInitialize)timeTableBindingSource).BeginInit();
            ((ISupportInitialize)kryptonDataGridView1).BeginInit();
            ((ISupportInitialize)bindingSource1).BeginInit();
            ((ISupportInitialize)kryptonPanel1).BeginInit();
            kryptonPanel1.SuspendLayout();
            ((ISupportInitialize)kryptonPanel2).BeginInit();
            kryptonPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // chk24HRecord
            // 
            chk24HRecord.DataBindings.Add(new Binding("Checked", timeTableBindingSource, "TwentyFourHour", true));
            chk24HRecord.Location = new Point(12, 25);
            chk24HRecord.Name = "chk24HRecord";
            chk24HRecord.Size = new Size(158, 19);
            chk24HRecord.StateCommon.ShortText.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 178);
            chk24HRecord.TabIndex = 2;
            chk24HRecord.Values.ExtraText = " (24/7)";
            chk24HRecord.Values.Text = "Nonstop Record.";
            chk24HRecord.CheckedChanged += chk24HRecord_CheckedChanged;
            // 
            // timeTableBindingSource
            // 
            timeTableBindingSource.DataSource = typeof(TimeTable);
            // 
            // btnOk
            // 
            btnOk.Location = new Point(365, 23);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(90, 25);
            btnOk.TabIndex = 1;
            btnOk.Values.Text = "OK";
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(461, 23);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 25);
            btnCancel.TabIndex = 1;
            btnCancel.Values.Text = "Cancel";
            // 
            // btnRemove
            // 
            btnRemove.ButtonStyle = ButtonStyle.ButtonSpec;
            btnRemove.Location = new Point(488, 76);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(81, 25);
            btnRemove.TabIndex = 1;
            btnRemove.Values.Image = Resources.Delete;
            btnRemove.Values.Text = "Remove";
            btnRemove.Click += btnRemove_Click;
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 5000;
            // 
            // kryptonDataGridView1
            // 
            kryptonDataGridView1.AllowUserToDeleteRows = false;
            kryptonDataGridView1.AllowUserToResizeColumns = false;
            kryptonDataGridView1.AllowUserToResizeRows = false;
            kryptonDataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            kryptonDataGridView1.AutoGenerateColumns = false;
            kryptonDataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                dataGridViewTextBoxColumn2,
                dataGridViewTextBoxColumn1,
                dataGridViewCheckBoxColumn2,
                dataGridViewCheckBoxColumn9,
                dataGridViewCheckBoxColumn8,
                dataGridViewCheckBoxColumn7,
                dataGridViewCheckBoxColumn6,
                dataGridViewCheckBoxColumn5,
                dataGridViewCheckBoxColumn4,
                dataGridViewCheckBoxColumn3});
            kryptonDataGridView1.DataSource = bindingSource1;
            kryptonDataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            kryptonDataGridView1.GridStyles.Style = DataGridViewStyle.Mixed;
            kryptonDataGridView1.GridStyles.StyleBackground = PaletteBackStyle.ControlClient;
            kryptonDataGridView1.GridStyles.StyleColumn = GridStyle.Sheet;
            kryptonDataGridView1.GridStyles.StyleDataCells = GridStyle.Sheet;
            kryptonDataGridView1.GridStyles.StyleRow = GridStyle.Sheet;
            kryptonDataGridView1.Location = new Point(12, 76);
            kryptonDataGridView1.Name = "kryptonDataGridView1";
            kryptonDataGridView1.Size = new Size(470, 178);
            kryptonDataGridView1.TabIndex = 0;
            kryptonDataGridView1.RowValidating += kryptonDataGridView1_RowValidating;
            kryptonDataGridView1.CellValidated += kryptonDataGridView1_CellValidated;
            kryptonDataGridView1.CellContentDoubleClick += kryptonDataGridView1_CellContentClick;
            kryptonDataGridView1.EnabledChanged += kryptonDataGridView1_EnabledChanged;
            kryptonDataGridView1.CellValidating += kryptonDataGridView1_CellValidating;
            kryptonDataGridView1.RowValidated += kryptonDataGridView1_RowValidated;
            kryptonDataGridView1.CellContentClick += kryptonDataGridView1_CellContentClick;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DataPropertyName = "Start";
            dataGridViewCellStyle1.Format = "HH:mm";
            dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewTextBoxColumn2.HeaderText = "Start";
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.True;
            dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DataPropertyName = "End";
            dataGridViewCellStyle2.Format = "HH:mm";
            dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridViewTextBoxColumn1.HeaderText = "End";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.True;
            dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            dataGridViewCheckBoxColumn2.DataPropertyName = "AllWeekDays";
            dataGridViewCheckBoxColumn2.HeaderText = "";
            dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            dataGridViewCheckBoxColumn2.Width = 28;
            // 
            // dataGridViewCheckBoxColumn9
            // 
            dataGridViewCheckBoxColumn9.DataPropertyName = "Saturday";
            dataGridViewCheckBoxColumn9.HeaderText = "Sa";
            dataGridViewCheckBoxColumn9.Name = "dataGridViewCheckBoxColumn9";
            dataGridViewCheckBoxColumn9.Width = 28;
            // 
            // dataGridViewCheckBoxColumn8
            // 
            dataGridViewCheckBoxColumn8.DataPropertyName = "Sunday";
            dataGridViewCheckBoxColumn8.HeaderText = "Su";
            dataGridViewCheckBoxColumn8.Name = "dataGridViewCheckBoxColumn8";
            dataGridViewCheckBoxColumn8.Width = 28;
            // 
            // dataGridViewCheckBoxColumn7
            // 
            dataGridViewCheckBoxColumn7.DataPropertyName = "Monday";
            dataGridViewCheckBoxColumn7.HeaderText = "Mo";
            dataGridViewCheckBoxColumn7.Name = "dataGridViewCheckBoxColumn7";
            dataGridViewCheckBoxColumn7.Width = 28;
            // 
            // dataGridViewCheckBoxColumn6
            // 
            dataGridViewCheckBoxColumn6.DataPropertyName = "Tuesday";
            dataGridViewCheckBoxColumn6.HeaderText = "Tu";
            dataGridViewCheckBoxColumn6.Name = "dataGridViewCheckBoxColumn6";
            dataGridViewCheckBoxColumn6.Width = 28;
            // 
            // dataGridViewCheckBoxColumn5
            // 
            dataGridViewCheckBoxColumn5.DataPropertyName = "Wednesday";
            dataGridViewCheckBoxColumn5.HeaderText = "We";
            dataGridViewCheckBoxColumn5.Name = "dataGridViewCheckBoxColumn5";
            dataGridViewCheckBoxColumn5.Width = 28;
            // 
            // dataGridViewCheckBoxColumn4
            // 
            dataGridViewCheckBoxColumn4.DataPropertyName = "Thursday";
            dataGridViewCheckBoxColumn4.HeaderText = "Th";
            dataGridViewCheckBoxColumn4.Name = "dataGridViewCheckBoxColumn4";
            dataGridViewCheckBoxColumn4.Width = 28;
            // 
            // dataGridViewCheckBoxColumn3
            // 
            dataGridViewCheckBoxColumn3.DataPropertyName = "Friday";
            dataGridViewCheckBoxColumn3.HeaderText = "Fr";
            dataGridViewCheckBoxColumn3.Name = "dataGridViewCheckBoxColumn3";
            dataGridViewCheckBoxColumn3.Width = 28;
            // 
            // bindingSource1
            // 
            bindingSource1.DataSource = typeof(TimeTableItem);
            bindingSource1.AddingNew += bindingSource1_AddingNew;
            // 
            // kryptonPanel1
            // 
            kryptonPanel1.Controls.Add(chk24HRecord);
            kryptonPanel1.Controls.Add(btnRemove);
            kryptonPanel1.Controls.Add(kryptonDataGridView1);
            kryptonPanel1.Controls.Add(kryptonPanel2);
            kryptonPanel1.Dock = DockStyle.Fill;
            kryptonPanel1.Location = new Point(0, 0);
            kryptonPanel1.Name = "kryptonPanel1";
            kryptonPanel1.Size = new Size(576, 359);
            kryptonPanel1.TabIndex = 3;
            // 
            // kryptonPanel2
            // 
            kryptonPanel2.Controls.Add(btnOk);
            kryptonPanel2.Controls.Add(btnCancel);
            kryptonPanel2.Controls.Add(kryptonBorderEdge1);
            kryptonPanel2.Dock = DockStyle.Bottom;
            kryptonPanel2.Location = new Point(0, 299);
            kryptonPanel2.Name = "kryptonPanel2";
            kryptonPanel2.PanelBackStyle = PaletteBackStyle.PanelAlternate;
            kryptonPanel2.Size = new Size(576, 60);
            kryptonPanel2.TabIndex = 3;
            // 
            // kryptonBorderEdge1
            // 
            kryptonBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            kryptonBorderEdge1.Dock = DockStyle.Top;
            kryptonBorderEdge1.Location = new Point(0, 0);
            kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            kryptonBorderEdge1.Size = new Size(576, 1);
            kryptonBorderEdge1.Text = "kryptonBorderEdge1";
            // 
            // TimeTableEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(576, 359);
            Controls.Add(kryptonPanel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "TimeTableEditor";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Time Table";
            ((ISupportInitialize)timeTableBindingSource).EndInit();
            ((ISupportInitialize)kryptonDataGridView1).EndInit();
            ((ISupportInitialize)bindingSource1).EndInit();
            ((ISupportInitialize)kryptonPanel1).EndInit();
            kryptonPanel1.ResumeLayout(false);
            kryptonPanel1.PerformLayout();
            ((ISupportInitialize)kryptonPanel2).EndInit();
            kryptonPanel2.ResumeLayout(false);
            kryptonPanel2.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// A null table clears both binding sources but leaves currentEntity unchanged.
        /// </summary>
        public void SetDataSource(TimeTable t)
        {
            if (t == null)
            {
                bindingSource1.DataSource = null;
                timeTableBindingSource.DataSource = null;
                return;
            }

            currentEntity = t.BindableEntity;
            bindingSource1.DataSource = currentEntity.Items;
            timeTableBindingSource.DataSource = currentEntity;
        }

        /// <summary>
        /// Returns the SerializableEntity of the bound entity, which carries the grid edits and the
        /// nonstop flag made through the bindings.
        /// </summary>
        public TimeTable GetDataSource()
        {
            return currentEntity.SerializableEntity;
        }

        public void DetachDataSource()
        {
            SetDataSource(null);
        }

        /// <summary>
        /// The dialog edits the object returned by t.Clone(), not t itself. Null comes back
        /// whenever ShowDialog returns Cancel, which is what btnCancel sets and what closing the
        /// window gives.
        /// </summary>
        public static TimeTable Edit(IWin32Window owner, TimeTable t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("TimeTable is null. It cannot be edited.");
            }

            var item = t.Clone();
            using (var frm = new TimeTableEditor())
            {
                frm.SetDataSource(item);

                if (frm.ShowDialog(owner) == DialogResult.Cancel)
                {
                    return null;
                }
                var result = frm.GetDataSource();
                return result;
            }
        }

        /// <summary>
        /// New grid rows are backed by objects from BaseEntity&lt;TimeTableItem&gt;.Create() rather
        /// than the binding source's default construction.
        /// </summary>
        private void bindingSource1_AddingNew(object sender, AddingNewEventArgs e)
        {
            var item = BaseEntity<TimeTableItem>.Create();
            e.NewObject = item;
        }

        /// <summary>
        /// A check box cell doesn't pass its value to the bound item until its edit is committed;
        /// committing on click and double-click (both events use this handler) updates the item at
        /// once instead of when the cell loses focus.
        /// </summary>
        private void kryptonDataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            
             if (kryptonDataGridView1.IsCurrentCellDirty) {
                 kryptonDataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
             }
        }

        private string GetPropName(int colIndex)
        {
            return kryptonDataGridView1.Columns[colIndex].DataPropertyName;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!ValidateFields())
            {
                return;
            }

            // Setting DialogResult closes the modal form; when validation fails it is left unset,
            // so the dialog stays open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks stop at the first failure and show a message. Nonstop recording always passes.
        /// Otherwise there must be at least one item and at least one ticked day across the items,
        /// and no pair of items may intersect.
        /// </summary>
        private bool ValidateFields()
        {
            if (currentEntity.TwentyFourHour)
            {
                return true;
            }
            if (currentEntity.Items.Count == 0)
            {
                KryptonMessageBox.Show(this, "No item has been added.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!currentEntity.Items.Any(p => p.Days.Any(pp => pp)))
            {
                KryptonMessageBox.Show(this, "At least one item must be enabled in at least one day of the week.",
                                       "Invalid Input",
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            for (int i = 0; i < currentEntity.Items.Count; i++)
            {
                // Starting j at i + 1 compares each pair once; with 3 items the pairs are (0,1),
                // (0,2) and (1,2).
                for (int j = i + 1; j < currentEntity.Items.Count; j++)
                {
                    if (currentEntity.Items[i].Intersects(currentEntity.Items[j]))
                    {
                        KryptonMessageBox.Show(this, "Selected time ranges overlap.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            
            return true;
        }

        private void chk24HRecord_CheckedChanged(object sender, EventArgs e)
        {
            // The grid is editable only while nonstop recording is unticked.
            kryptonDataGridView1.Enabled = !chk24HRecord.Checked;
        }

        private void kryptonDataGridView1_EnabledChanged(object sender, EventArgs e)
        {
            btnRemove.Enabled = kryptonDataGridView1.Enabled;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (kryptonDataGridView1.SelectedRows.Count == 0)
            {
                return;
            }
            // Each selected row's bound item is removed from bindingSource1, which also removes
            // that row from the grid.
            var rows = kryptonDataGridView1.SelectedRows.Cast<DataGridViewRow>().Select(r=>r.DataBoundItem);


            foreach (var r in rows) {
                bindingSource1.Remove(r);
            }
           
        }

       

        private void kryptonDataGridView1_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
          
        }

        private void kryptonDataGridView1_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Clears any error text left on the row once it passes validation.
            kryptonDataGridView1.Rows[e.RowIndex].ErrorText = null;
        }

        private void kryptonDataGridView1_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        private void kryptonDataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only cells in the columns bound to Start or End are checked; all other columns
            // return here.
            if (kryptonDataGridView1.Columns.Cast<DataGridViewColumn>().Where(c=> new [] {"Start", "End"}.Contains(c.DataPropertyName) && c.Index == e.ColumnIndex).Count() != 1)
            {
                return;
            }

            // An empty value in the grid's new-row placeholder is allowed, so the user can leave
            // that row without typing a time.
            if (kryptonDataGridView1.Rows[e.RowIndex].IsNewRow && string.IsNullOrEmpty(Convert.ToString(e.FormattedValue)))
            {
                return;
            }

            TimeSpan t;
            // Text that TimeSpan.TryParse rejects, such as "abc", cancels validation, which keeps
            // focus in the cell until a valid time is entered.
            if (!TimeSpan.TryParse(e.FormattedValue.ToString(), out t))
            {
                KryptonMessageBox.Show(this, "Invalid time specified.", "Invalid Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }
        

        
    }
}
