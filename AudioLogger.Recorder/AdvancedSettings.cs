using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DaldaRa;
using Galrovel.Common;
using Galrovel.Common.Validation;
using AudioLogger.Recorder.Setting;
using Radio = AudioLogger.Common.Radio;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// Advanced Settings: the recorder list with each recorder's Enabled flag, the radio list the
    /// recorders are linked to, the monitor channel, the free-space warning level, auto-cleanup
    /// and the calendar. It edits a copy of
    /// the current settings; OK checks the destination folders and saves the copy through
    /// Setting.UpdateSetting, which applies it to the running recorders.
    /// </summary>
    public class AdvancedSettings : BaseForm
    {
        /// <summary>
        /// The cloned settings being edited; the running ones change only through UpdateSetting
        /// after OK.
        /// </summary>
        private Setting.Setting _setting;
        /// <summary>
        /// Clones of the recorders shown in the grid, copied into _setting only once the checks
        /// pass.
        /// </summary>
        private BindingList<RecorderSetting> _recorders;
        private KryptonGroupBox grpRecorders;
        private KryptonDataGridView grdRecorders;
        private DataGridViewCheckBoxColumn colEnabled;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colInput;
        private DataGridViewTextBoxColumn colWav;
        private DataGridViewTextBoxColumn colMp3;
        private KryptonButton btnAdd;
        private KryptonButton btnEdit;
        private KryptonButton btnRemove;
        private KryptonButton btnRadioList;
        private KryptonGroupBox grpGeneral;
        private KryptonLabel lblMonitor;
        private KryptonComboBox cmbMonitorChannel;
        private KryptonLabel lblWarningLevel;
        private KryptonNumericUpDown numWarningLevel;
        private KryptonCheckBox chkAutoCleanup;
        private KryptonLabel lblCalendar;
        private KryptonComboBox cmbCalendar;

        /// <summary>
        /// Leaves _setting and _recorders unset; only the other constructor fills them.
        /// </summary>
        public AdvancedSettings()
        {
            InitializeComponent();
        }

        public AdvancedSettings(Setting.Setting setting)
            : this()
        {
            _setting = setting;
            // The recorders are copied too, so a cancelled dialog leaves the running ones as
            // they are; a copy keeps its recorder's identity.
            _recorders = new BindingList<RecorderSetting>((setting.Recorders ?? new List<RecorderSetting>()).Select(r => r.Clone()).ToList());
            grdRecorders.AutoGenerateColumns = false;
            grdRecorders.DataSource = _recorders;
            cmbMonitorChannel.DataSource = DirectSoundPlayer.GetOutputChannels(true);
            cmbMonitorChannel.SelectedItem = setting.MonitorChannel;
            // NumericUpDown.Value throws outside Minimum..Maximum, so the stored level is clamped
            // first: with the maximum of 1000000 a stored 1500000 shows as 1000000.
            numWarningLevel.Value = Math.Max(numWarningLevel.Minimum, Math.Min(numWarningLevel.Maximum, setting.WarningLevelMB));
            chkAutoCleanup.Checked = setting.EnableAutoCleanup;
            cmbCalendar.DataSource = Enum.GetValues(typeof(CalendarMode));
            cmbCalendar.SelectedItem = setting.Calendar;
        }

        /// <summary>
        /// Shows the settings of the program; returns true when they were changed and saved.
        /// </summary>
        public static bool Edit(IWin32Window owner)
        {
            // Edits a clone, so Cancel leaves Setting.Current as it was.
            using (var form = new AdvancedSettings(Setting.Setting.Current.Clone()))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
                Setting.Setting.UpdateSetting(form._setting);
                return true;
            }
        }

        /// <summary>
        /// Each enabled format's folder must be creatable, and no two outputs may share a folder.
        /// </summary>
        protected override IValidatable GetObjectToValidateBeforeAccept(ref bool cancel)
        {
            foreach (var rec in _recorders)
            {
                // A disabled format's folder is not checked, so it may keep a path that cannot be
                // created.
                var folders = new[] { rec.WavEnabled ? rec.WavDestinationDirectory : null, rec.Mp3Enabled ? rec.Mp3DestinationDirectory : null };
                foreach (var folder in folders.Where(f => f != null))
                    if (!ValidationHelper.CanCreateDirectory(folder))
                    {
                        KryptonMessageBox.Show(this, "The destination folder of recorder \"" + rec.Name + "\" cannot be created:\r\n" + folder, "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        cancel = true;
                        // The first bad folder stops the check, so only one message is shown.
                        return null;
                    }
            }
            // Every recorder in the list is passed, enabled or not.
            if (!ValidationHelper.IsRecorderDestinationsUnique(_recorders))
            {
                KryptonMessageBox.Show(this, "Each recorder output needs its own destination folder.", "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cancel = true;
                return null;
            }
            // Values reach _setting only after both checks pass, so a rejected OK leaves it
            // unchanged.
            _setting.Recorders = _recorders.ToList();
            _setting.MonitorChannel = (Channel)cmbMonitorChannel.SelectedItem;
            _setting.WarningLevelMB = (int)numWarningLevel.Value;
            _setting.EnableAutoCleanup = chkAutoCleanup.Checked;
            _setting.Calendar = (CalendarMode)cmbCalendar.SelectedItem;
            return _setting;
        }

        private RecorderSetting SelectedRecorder
        {
            // Null when the grid has no rows.
            get { return grdRecorders.CurrentRow == null ? null : (RecorderSetting)grdRecorders.CurrentRow.DataBoundItem; }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var rec = RecorderSetting.Create();
            // The first input channel, or null when there is none.
            rec.RecordChannel = DirectSoundRecorder.GetInputChannels(true).FirstOrDefault();
            // Gets the edited settings, so a radio list just loaded with Radio List is offered.
            RecorderEditUI.EditRecorder(this, rec, _setting);
            // A cancelled edit puts the new recorder back to its blank, invalid state.
            if (rec.Validate().IsValid)
                _recorders.Add(rec);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            var rec = SelectedRecorder;
            if (rec == null)
                return;
            RecorderEditUI.EditRecorder(this, rec, _setting);
            // Redraws the row with the values edited in place.
            grdRecorders.Refresh();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            var rec = SelectedRecorder;
            if (rec != null)
                _recorders.Remove(rec);
        }

        /// <summary>
        /// Reads the radio list the client exports (Server Settings, Radio list, export: the
        /// server's radios as a BinaryFormatter-serialized Radio[]) into the settings being edited,
        /// so the recorder editor offers those radios.
        /// </summary>
        private void btnRadioList_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { FileName = "AudioLoggerRadioList.bin", Filter = "Radio list (*.bin)|*.bin|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    using (var stream = File.OpenRead(dialog.FileName))
                        _setting.RadioList = (Radio[])new BinaryFormatter().Deserialize(stream);
                }
                catch (Exception ex)
                {
                    KryptonMessageBox.Show(this, "The radio list cannot be read:\r\n" + ex.Message, "Radio List", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void grdRecorders_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // The Enabled tick is written to the recorder at once rather than when the cell is left.
            if (grdRecorders.IsCurrentCellDirty)
                grdRecorders.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void grdRecorders_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header; a double-click on the Enabled column toggles the tick
            // instead of opening the editor.
            if (e.RowIndex >= 0 && e.ColumnIndex != colEnabled.Index)
                btnEdit_Click(sender, e);
        }

        /// <summary>
        /// Enabled is the only editable column, and EditOnEnter lets one click reach its check box;
        /// each DataPropertyName must match a RecorderSetting property name.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpRecorders = new KryptonGroupBox();
            this.grdRecorders = new KryptonDataGridView();
            this.colEnabled = new DataGridViewCheckBoxColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.colInput = new DataGridViewTextBoxColumn();
            this.colWav = new DataGridViewTextBoxColumn();
            this.colMp3 = new DataGridViewTextBoxColumn();
            this.btnAdd = new KryptonButton();
            this.btnEdit = new KryptonButton();
            this.btnRemove = new KryptonButton();
            this.btnRadioList = new KryptonButton();
            this.grpGeneral = new KryptonGroupBox();
            this.lblMonitor = new KryptonLabel();
            this.cmbMonitorChannel = new KryptonComboBox();
            this.lblWarningLevel = new KryptonLabel();
            this.numWarningLevel = new KryptonNumericUpDown();
            this.chkAutoCleanup = new KryptonCheckBox();
            this.lblCalendar = new KryptonLabel();
            this.cmbCalendar = new KryptonComboBox();
            ((ISupportInitialize)(this.pnlContent)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((ISupportInitialize)(this.grpRecorders)).BeginInit();
            this.grpRecorders.Panel.SuspendLayout();
            this.grpRecorders.SuspendLayout();
            ((ISupportInitialize)(this.grdRecorders)).BeginInit();
            ((ISupportInitialize)(this.grpGeneral)).BeginInit();
            this.grpGeneral.Panel.SuspendLayout();
            this.grpGeneral.SuspendLayout();
            ((ISupportInitialize)(this.numWarningLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.grpRecorders);
            this.pnlContent.Controls.Add(this.grpGeneral);
            this.pnlContent.Size = new Size(640, 430);
            // 
            // pnlFooter
            // 
            this.pnlFooter.Location = new Point(0, 381);
            this.pnlFooter.Size = new Size(640, 49);
            // 
            // pnlErrorHint
            // 
            this.pnlErrorHint.Location = new Point(12, 12);
            this.pnlErrorHint.Size = new Size(300, 25);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(472, 12);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(553, 12);
            // 
            // grpRecorders
            // 
            this.grpRecorders.Location = new Point(4, 4);
            this.grpRecorders.Name = "grpRecorders";
            this.grpRecorders.Panel.Controls.Add(this.grdRecorders);
            this.grpRecorders.Panel.Controls.Add(this.btnAdd);
            this.grpRecorders.Panel.Controls.Add(this.btnEdit);
            this.grpRecorders.Panel.Controls.Add(this.btnRemove);
            this.grpRecorders.Panel.Controls.Add(this.btnRadioList);
            this.grpRecorders.Size = new Size(632, 245);
            this.grpRecorders.TabIndex = 0;
            this.grpRecorders.Values.Heading = "Recorders";
            // 
            // grdRecorders
            // 
            this.grdRecorders.AllowUserToAddRows = false;
            this.grdRecorders.AllowUserToDeleteRows = false;
            this.grdRecorders.AllowUserToResizeRows = false;
            this.grdRecorders.Columns.AddRange(new DataGridViewColumn[] {
                this.colEnabled,
                this.colName,
                this.colInput,
                this.colWav,
                this.colMp3});
            this.grdRecorders.EditMode = DataGridViewEditMode.EditOnEnter;
            this.grdRecorders.Location = new Point(6, 6);
            this.grdRecorders.MultiSelect = false;
            this.grdRecorders.Name = "grdRecorders";
            this.grdRecorders.RowHeadersVisible = false;
            this.grdRecorders.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdRecorders.Size = new Size(520, 210);
            this.grdRecorders.TabIndex = 0;
            this.grdRecorders.CellContentClick += new DataGridViewCellEventHandler(this.grdRecorders_CellContentClick);
            this.grdRecorders.CellDoubleClick += new DataGridViewCellEventHandler(this.grdRecorders_CellDoubleClick);
            // 
            // colEnabled
            // 
            this.colEnabled.DataPropertyName = "Enabled";
            this.colEnabled.HeaderText = "Enabled";
            this.colEnabled.Name = "colEnabled";
            this.colEnabled.Width = 55;
            // 
            // colName
            // 
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 100;
            // 
            // colInput
            // 
            this.colInput.DataPropertyName = "RecordChannel";
            this.colInput.HeaderText = "Input";
            this.colInput.Name = "colInput";
            this.colInput.ReadOnly = true;
            this.colInput.Width = 115;
            // 
            // colWav
            // 
            this.colWav.DataPropertyName = "WavDestinationDirectory";
            this.colWav.HeaderText = "Wav Destination";
            this.colWav.Name = "colWav";
            this.colWav.ReadOnly = true;
            this.colWav.Width = 125;
            // 
            // colMp3
            // 
            this.colMp3.DataPropertyName = "Mp3DestinationDirectory";
            this.colMp3.HeaderText = "Mp3 Destination";
            this.colMp3.Name = "colMp3";
            this.colMp3.ReadOnly = true;
            this.colMp3.Width = 125;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(536, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(86, 25);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Values.Text = "Add...";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new Point(536, 37);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(86, 25);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Values.Text = "Edit...";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new Point(536, 68);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(86, 25);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Values.Text = "Remove";
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnRadioList
            // 
            this.btnRadioList.Location = new Point(536, 191);
            this.btnRadioList.Name = "btnRadioList";
            this.btnRadioList.Size = new Size(86, 25);
            this.btnRadioList.TabIndex = 4;
            this.btnRadioList.Values.Text = "Radio List...";
            this.btnRadioList.Click += new EventHandler(this.btnRadioList_Click);
            // 
            // grpGeneral
            // 
            this.grpGeneral.Location = new Point(4, 253);
            this.grpGeneral.Name = "grpGeneral";
            this.grpGeneral.Panel.Controls.Add(this.lblMonitor);
            this.grpGeneral.Panel.Controls.Add(this.cmbMonitorChannel);
            this.grpGeneral.Panel.Controls.Add(this.lblWarningLevel);
            this.grpGeneral.Panel.Controls.Add(this.numWarningLevel);
            this.grpGeneral.Panel.Controls.Add(this.chkAutoCleanup);
            this.grpGeneral.Panel.Controls.Add(this.lblCalendar);
            this.grpGeneral.Panel.Controls.Add(this.cmbCalendar);
            this.grpGeneral.Size = new Size(632, 122);
            this.grpGeneral.TabIndex = 1;
            this.grpGeneral.Values.Heading = "General";
            // 
            // lblMonitor
            // 
            this.lblMonitor.Location = new Point(7, 9);
            this.lblMonitor.Name = "lblMonitor";
            this.lblMonitor.Values.Text = "Monitor (PFL) output:";
            // 
            // cmbMonitorChannel
            // 
            this.cmbMonitorChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMonitorChannel.InputControlStyle = InputControlStyle.Ribbon;
            this.cmbMonitorChannel.Location = new Point(160, 6);
            this.cmbMonitorChannel.Name = "cmbMonitorChannel";
            this.cmbMonitorChannel.Size = new Size(300, 21);
            this.cmbMonitorChannel.TabIndex = 0;
            // 
            // lblWarningLevel
            // 
            this.lblWarningLevel.Location = new Point(7, 38);
            this.lblWarningLevel.Name = "lblWarningLevel";
            this.lblWarningLevel.Values.Text = "Free space warning (MB):";
            // 
            // numWarningLevel
            // 
            this.numWarningLevel.InputControlStyle = InputControlStyle.Ribbon;
            this.numWarningLevel.Location = new Point(160, 35);
            this.numWarningLevel.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numWarningLevel.Name = "numWarningLevel";
            this.numWarningLevel.Size = new Size(100, 22);
            this.numWarningLevel.TabIndex = 1;
            // 
            // chkAutoCleanup
            // 
            this.chkAutoCleanup.Location = new Point(280, 36);
            this.chkAutoCleanup.Name = "chkAutoCleanup";
            this.chkAutoCleanup.Size = new Size(300, 20);
            this.chkAutoCleanup.TabIndex = 2;
            this.chkAutoCleanup.Values.Text = "Delete the oldest recordings when space runs low";
            // 
            // lblCalendar
            // 
            this.lblCalendar.Location = new Point(7, 67);
            this.lblCalendar.Name = "lblCalendar";
            this.lblCalendar.Values.Text = "Calendar:";
            // 
            // cmbCalendar
            // 
            this.cmbCalendar.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCalendar.InputControlStyle = InputControlStyle.Ribbon;
            this.cmbCalendar.Location = new Point(160, 64);
            this.cmbCalendar.Name = "cmbCalendar";
            this.cmbCalendar.Size = new Size(150, 21);
            this.cmbCalendar.TabIndex = 3;
            // 
            // AdvancedSettings
            // 
            this.ClientSize = new Size(640, 430);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Advanced Settings";
            ((ISupportInitialize)(this.pnlContent)).EndInit();
            this.pnlContent.ResumeLayout(false);
            ((ISupportInitialize)(this.grdRecorders)).EndInit();
            this.grpRecorders.Panel.ResumeLayout(false);
            ((ISupportInitialize)(this.grpRecorders)).EndInit();
            this.grpRecorders.ResumeLayout(false);
            ((ISupportInitialize)(this.numWarningLevel)).EndInit();
            this.grpGeneral.Panel.ResumeLayout(false);
            this.grpGeneral.Panel.PerformLayout();
            ((ISupportInitialize)(this.grpGeneral)).EndInit();
            this.grpGeneral.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
