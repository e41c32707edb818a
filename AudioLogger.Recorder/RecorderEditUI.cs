/*
 * A modal dialog edits one recorder's settings in place. Three binding sources feed the controls:
 * one on the recorder itself, one on its Mp3Settings and one on its TimeTable. EditRecorder builds
 * the form, and the constructor hooks the value converters and fills the combo lists before the
 * sources get their objects. Format and Parse handlers convert stored values to control values and
 * back: a nullable daily quota becomes a check box plus a spinner, the bitrate enum becomes "N
 * Kbps" text, and the encode quality becomes track positions 1 to 3. On OK the recorder itself is
 * handed over for validation.
 */
namespace AudioLogger.Recorder
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using ComponentFactory.Krypton.Toolkit;
    using DaldaRa;
    using Galrovel.Common;
    using Galrovel.Common.Validation;
    using Radio = AudioLogger.Common.Radio;
    using AudioLogger.Recorder.Setting;
    using AudioLogger.Common;

    /// <summary>
    /// Configure single recorder (input)
    /// </summary>
    public class RecorderEditUI : BaseForm
    {
        /// <summary>
        /// The recorder being edited, assigned only by EditRecorder. The quota, browse and time
        /// table handlers write to it directly, so it must be set before the user can touch the
        /// form.
        /// </summary>
        private RecorderSetting _recorder;
        /// <summary>
        /// Supplies the radio list; when the constructor is given null it uses Setting.Current.
        /// </summary>
        private Setting.Setting _settings;
        private KryptonBorderEdge kryptonBorderEdge1;
        private KryptonGroupBox kryptonGroupBox2;
        private KryptonGroupBox kryptonGroupBox1;
        private KryptonTextBox txtName;
        private KryptonLabel kryptonLabel1;
        private KryptonComboBox cmbInput;
        private KryptonLabel kryptonLabel2;
        private KryptonCheckBox chkEnableMp3;
        private KryptonGroupBox kryptonGroupBox3;
        private KryptonNumericUpDown numMp3DailyQ;
        private KryptonButton btnBrowseMp3;
        private KryptonTextBox txtMp3DestinationDir;
        private KryptonLabel kryptonLabel6;
        private KryptonCheckBox chkMp3Align;
        private KryptonCheckBox chkMp3DailyQ;
        private KryptonCheckBox chkEnableWav;
        private KryptonNumericUpDown numWavDailyQ;
        private KryptonButton btnBrowseWav;
        private KryptonTextBox txtWavDestinationDir;
        private KryptonLabel kryptonLabel3;
        private KryptonCheckBox chkWavAlign;
        private KryptonCheckBox chkWavDailyQ;
        private KryptonComboBox cmbRadio;
        private KryptonLabel kryptonLabel5;
        private KryptonLabel kryptonLabel4;
        private KryptonCheckBox chkStereo;
        private KryptonTrackBar _trkQuality;
        private KryptonCheckBox _chkVoiceMode;
        private KryptonComboBox _cmbBitrate;
        private KryptonLabel kryptonLabel7;
        private KryptonLabel kryptonLabel8;
        private KryptonButton btnEditTimeTable;
        private KryptonCheckBox cmb247Record;
        private BindingSource bsRecorder;
        private BindingSource bsTimeTable;
        private BindingSource bsMp3Settings;
        private KryptonLabel lblRebuildBy;
        private KryptonPanel pnlMp3Settings;
        private KryptonPanel pnlWavSettings;
        private FolderBrowserDialog _folderBrowse;
        private KryptonTextBox txtFileName;
        private KryptonLabel kryptonLabel9;
        private KryptonLabel _lblQuality;
        private KryptonLabel kryptonLabel12;
        private KryptonLabel kryptonLabel11;
        private KryptonLabel kryptonLabel10;
        private IContainer components = null;

        public RecorderEditUI()
        {
            InitializeComponent();
        }

        public RecorderEditUI(Setting.Setting settings)
            : this()
        {
            // DataBindings[0] relies on each of these five controls getting exactly one binding in
            // InitializeComponent, which this() has already run. The spinners have two bindings
            // each, so they are looked up by property name.
            _cmbBitrate.DataBindings[0].Format += new ConvertEventHandler(cmbBitrate_Format);
            _cmbBitrate.DataBindings[0].Parse += new ConvertEventHandler(cmbBitrate_Parse);
            _trkQuality.DataBindings[0].Format += new ConvertEventHandler(trkQuality_Format);
            _trkQuality.DataBindings[0].Parse += new ConvertEventHandler(trkQuality_Parse);
            btnEditTimeTable.DataBindings[0].Format += new ConvertEventHandler(btnEditTimeTable_Format);
            chkWavDailyQ.DataBindings[0].Format += new ConvertEventHandler(chkWavDailyQ_Format);
            chkMp3DailyQ.DataBindings[0].Format += new ConvertEventHandler(chkMp3DailyQ_Format);
            numWavDailyQ.DataBindings["Enabled"].Format += new ConvertEventHandler(numDailyQ_EnabledFormat);
            numMp3DailyQ.DataBindings["Enabled"].Format += new ConvertEventHandler(numDailyQ_EnabledFormat);
            numWavDailyQ.DataBindings["Value"].Parse += new ConvertEventHandler(numDailyQ_Parse);
            numMp3DailyQ.DataBindings["Value"].Parse += new ConvertEventHandler(numDailyQ_Parse);
            // Mono's binding writes a SelectedItem back only on a SelectedItemChanged event, which
            // its ComboBox lacks, so a picked item is written here.
            cmbInput.SelectedIndexChanged += new EventHandler(cmbSelectedItem_SelectedIndexChanged);
            _cmbBitrate.SelectedIndexChanged += new EventHandler(cmbSelectedItem_SelectedIndexChanged);

            // Must be set before FillComboBoxes, which reads RadioList from it.
            _settings = settings ?? Setting.Setting.Current;

            FillComboBoxes();
        }

        /// <summary>
        /// After the editor closes, the table counts as 24/7 when it is logically all-day or no
        /// item has any day ticked. For example, clearing every day means continuous recording, not
        /// no recording.
        /// </summary>
        private void ShowTimeTableEdit()
        {
            TimeTableEditor.Edit(this, _recorder.TimeTable);
            _recorder.TimeTable.TwentyFourHour =
                _recorder.TimeTable.IsLogicallyTwentyFourHour() || !_recorder.TimeTable.Items.Any(it => it.Days.Any(it2 => it2));
            // Under Mono the bindings do not see this change or the one the 24/7 box made, so the
            // box and the Time Table button are set from the table here.
            cmb247Record.Checked = _recorder.TimeTable.TwentyFourHour;
            btnEditTimeTable.Enabled = !_recorder.TimeTable.TwentyFourHour;
        }

        private void FillComboBoxes()
        {
            // Each bitrate value is cast to int and suffixed, so 128 becomes "128 Kbps". The text
            // must match cmbBitrate_Format so the SelectedItem binding finds the entry.
            _cmbBitrate.DataSource = ((Mp3ConversionSettings.Mp3Bitrate[])Enum.GetValues(typeof(Mp3ConversionSettings.Mp3Bitrate))).Cast<int>().Select(i => i + " Kbps").ToArray();
            cmbInput.DataSource = DirectSoundRecorder.GetInputChannels(true);
            // A "None" entry with ID -1 goes first. With ValueMember "ID", a RadioID of -1 selects
            // it, and a null RadioList leaves only this entry.
            cmbRadio.DataSource = (_settings.RadioList ?? Enumerable.Empty<Radio>()).Prepend(new Radio
                                                                         {
                                                                             ID = -1,
                                                                             Title = "None"
                                                                         })
                .ToList();
        }

        /// <summary>
        /// OK validates the edited recorder itself and never sets cancel.
        /// </summary>
        protected override IValidatable GetObjectToValidateBeforeAccept(ref bool cancel)
        {
            return _recorder;
        }

        private void numDailyQ_EnabledFormat(object sender, ConvertEventArgs e)
        {
            // The spinner is enabled exactly when the quota has a value, so a null quota greys it
            // out.
            e.Value = e.Value != null;
        }

        /// <summary>
        /// The spinner's decimal becomes the nullable quota, which Mono's binding cannot convert.
        /// </summary>
        private void numDailyQ_Parse(object sender, ConvertEventArgs e)
        {
            // The spinner range is 1 to 999, so the decimal always fits a uint; for example 25.0
            // becomes 25.
            e.Value = (uint?)(decimal)e.Value;
        }

        private void cmbSelectedItem_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An item missing from the list (no selection) leaves the stored value as it is.
            var combo = (ComboBox)sender;
            if (combo.SelectedIndex > -1) combo.DataBindings["SelectedItem"].WriteValue();
        }

        private void chkWavDailyQ_Format(object sender, ConvertEventArgs e)
        {
            // A null quota clears the box. A set quota ticks it, and the spinner's current value
            // is written back to WavDailyQuota through numDailyQ_Parse.
            if (e.Value == null) e.Value = false;
            else
            {
                e.Value = true;
                numWavDailyQ.DataBindings["Value"].WriteValue();
            }
        }

        private void chkMp3DailyQ_Format(object sender, ConvertEventArgs e)
        {
            // Same as the wave handler, but for Mp3DailyQuota and its spinner.
            if (e.Value == null) e.Value = false;
            else
            {
                e.Value = true;
                numMp3DailyQ.DataBindings["Value"].WriteValue();
            }
        }

        private void btnEditTimeTable_Format(object sender, ConvertEventArgs e)
        {
            // The Time Table button is enabled only when recording is not 24/7, so the bound flag
            // is inverted.
            e.Value = !((bool)e.Value);
        }

        private void trkQuality_Parse(object sender, ConvertEventArgs e)
        {
            // Track positions 1, 2 and 3 map to QTQuality, QTGood and QTBest. The track's range is
            // 1 to 3, so no other position occurs.
            switch ((int)e.Value)
            {
                case 1:
                    e.Value = Mp3ConversionSettings.Mp3EncodeQuality.QTQuality;
                    break;
                case 2:
                    e.Value = Mp3ConversionSettings.Mp3EncodeQuality.QTGood;
                    break;
                case 3:
                    e.Value = Mp3ConversionSettings.Mp3EncodeQuality.QTBest;
                    break;
            }
        }

        private void trkQuality_Format(object sender, ConvertEventArgs e)
        {
            // The inverse of trkQuality_Parse. Any other quality value passes through unchanged.
            switch ((Mp3ConversionSettings.Mp3EncodeQuality)e.Value)
            {
                case Mp3ConversionSettings.Mp3EncodeQuality.QTQuality:
                    e.Value = 1; return;
                case Mp3ConversionSettings.Mp3EncodeQuality.QTGood:
                    e.Value = 2; return;
                case Mp3ConversionSettings.Mp3EncodeQuality.QTBest:
                    e.Value = 3; return;
            }
        }

        private void cmbBitrate_Parse(object sender, ConvertEventArgs e)
        {
            // The first three characters are trimmed and parsed: "128 Kbps" gives 128, and "64
            // Kbps" gives "64 ", which trims to 64.
            e.Value = (Mp3ConversionSettings.Mp3Bitrate)int.Parse(e.Value.ToString().Substring(0, 3).Trim());
        }

        private void cmbBitrate_Format(object sender, ConvertEventArgs e)
        {
            // For example 128 becomes "128 Kbps", matching an entry filled by FillComboBoxes.
            e.Value = (int)e.Value + " Kbps";
        }

        private void _trkQuality_ValueChanged(object sender, EventArgs e)
        {
            // The text follows the same 1 to 3 scale as trkQuality_Parse: Low, Normal, High.
            switch (_trkQuality.Value)
            {
                case 1:
                    _lblQuality.Text = "Low"; break;
                case 2:
                    _lblQuality.Text = "Normal"; break;
                case 3:
                    _lblQuality.Text = "High"; break;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Asks the recorder source to cancel the pending edit of its current item.
            bsRecorder.CancelEdit();
        }

        private void cmbRadio_SelectedIndexChanged(object sender, EventArgs e)
        {
            var radio = (Radio)cmbRadio.SelectedItem;
            if (radio == null) return;
            // A chosen radio leaves only the section matching its RecordFormat enabled, while
            // "None" enables both. This handler also runs on DataSourceChanged, so it applies once
            // FillComboBoxes assigns the list.
            chkEnableMp3.Enabled = pnlMp3Settings.Enabled = radio.ID == -1 || radio.RecordFormat == RecordFormat.Mp3;
            chkEnableWav.Enabled = pnlWavSettings.Enabled = radio.ID == -1 || radio.RecordFormat == RecordFormat.NativeWav;
            // Shows the format's enum name, or "No Rebuild" for the "None" entry.
            lblRebuildBy.Text = radio.ID == -1 ? "No Rebuild" : Enum.GetName(typeof(RecordFormat), radio.RecordFormat);
        }

        private void chkWavDailyQ_CheckedChanged(object sender, EventArgs e)
        {
            // The box's binding never writes back, so the quota is set here. Ticking with the
            // spinner at 10 stores 10, and unticking stores null, which disables the spinner.
            if (chkWavDailyQ.Checked) _recorder.WavDailyQuota = (uint)numWavDailyQ.Value;
            else _recorder.WavDailyQuota = null;
        }

        private void chkMp3DailyQ_CheckedChanged(object sender, EventArgs e)
        {
            // Same rule as the wave quota, for Mp3DailyQuota.
            if (chkMp3DailyQ.Checked) _recorder.Mp3DailyQuota = (uint)numMp3DailyQ.Value;
            else _recorder.Mp3DailyQuota = null;
        }

        private void btnEditTimeTable_Click(object sender, EventArgs e)
        {
            ShowTimeTableEdit();
        }

        private void btnBrowseWav_Click(object sender, EventArgs e)
        {
            // The browser starts at the current directory only if that directory exists. Cancel
            // leaves the setting as it was.
            if (System.IO.Directory.Exists(_recorder.WavDestinationDirectory))
                _folderBrowse.SelectedPath = _recorder.WavDestinationDirectory;
            if (_folderBrowse.ShowDialog(this) == DialogResult.Cancel) return;
            _recorder.WavDestinationDirectory = _folderBrowse.SelectedPath;
        }

        private void btnBrowseMp3_Click(object sender, EventArgs e)
        {
            // Same flow as the wave browse button, for the mp3 directory.
            if (System.IO.Directory.Exists(_recorder.Mp3DestinationDirectory))
                _folderBrowse.SelectedPath = _recorder.Mp3DestinationDirectory;
            if (_folderBrowse.ShowDialog(this) == DialogResult.Cancel) return;
            _recorder.Mp3DestinationDirectory = _folderBrowse.SelectedPath;
        }

        public static void EditRecorder(IWin32Window owner, RecorderSetting recorder, Setting.Setting settings)
        {
            // The recorder is bound after the constructor has filled the combo boxes, so bound
            // selections can match list items.
            // Mono's chained BindingSource does not follow a member that is no list, so the two
            // child sources take the recorder's objects directly.
            var recorderEdit = new RecorderEditUI(settings) {_recorder = recorder, bsMp3Settings = {DataMember = "", DataSource = recorder.Mp3Settings}, bsTimeTable = {DataMember = "", DataSource = recorder.TimeTable}, bsRecorder = {DataSource = recorder}};
            // The recorder is edited in place; the dialog result is not used here.
            recorderEdit.ShowDialog(owner);
        }

        public static void EditRecorder(IWin32Window owner, RecorderSetting recorder)
        {
            // A null settings argument makes the constructor fall back to Setting.Current.
            EditRecorder(owner, recorder, null);
        }

        private void cmb247Record_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking 24/7 opens the time table editor after the current event completes. If the
            // table is still all-day, ShowTimeTableEdit ticks the box again. Ticking it does
            // nothing here.
            if (!cmb247Record.Checked) BeginInvoke(new MethodInvoker(ShowTimeTableEdit));
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the three binding sources created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, layout and bindings. The sources here chain the Mp3Settings and
        /// TimeTable child sources to the recorder source, but EditRecorder replaces that chaining.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecorderEditUI));
            this.chkEnableMp3 = new KryptonCheckBox();
            this.bsRecorder = new BindingSource(this.components);
            this.kryptonGroupBox3 = new KryptonGroupBox();
            this.numMp3DailyQ = new KryptonNumericUpDown();
            this.btnBrowseMp3 = new KryptonButton();
            this.txtMp3DestinationDir = new KryptonTextBox();
            this.kryptonLabel6 = new KryptonLabel();
            this.chkMp3DailyQ = new KryptonCheckBox();
            this.pnlMp3Settings = new KryptonPanel();
            this._trkQuality = new KryptonTrackBar();
            this.bsMp3Settings = new BindingSource(this.components);
            this._chkVoiceMode = new KryptonCheckBox();
            this.chkMp3Align = new KryptonCheckBox();
            this._cmbBitrate = new KryptonComboBox();
            this.kryptonLabel7 = new KryptonLabel();
            this._lblQuality = new KryptonLabel();
            this.kryptonLabel8 = new KryptonLabel();
            this.chkEnableWav = new KryptonCheckBox();
            this.kryptonGroupBox2 = new KryptonGroupBox();
            this.numWavDailyQ = new KryptonNumericUpDown();
            this.btnBrowseWav = new KryptonButton();
            this.txtWavDestinationDir = new KryptonTextBox();
            this.kryptonLabel10 = new KryptonLabel();
            this.chkWavDailyQ = new KryptonCheckBox();
            this.pnlWavSettings = new KryptonPanel();
            this.chkWavAlign = new KryptonCheckBox();
            this.kryptonLabel3 = new KryptonLabel();
            this.kryptonGroupBox1 = new KryptonGroupBox();
            this.btnEditTimeTable = new KryptonButton();
            this.bsTimeTable = new BindingSource(this.components);
            this.cmbRadio = new KryptonComboBox();
            this.lblRebuildBy = new KryptonLabel();
            this.kryptonLabel12 = new KryptonLabel();
            this.kryptonLabel11 = new KryptonLabel();
            this.kryptonLabel5 = new KryptonLabel();
            this.kryptonLabel4 = new KryptonLabel();
            this.cmb247Record = new KryptonCheckBox();
            this.chkStereo = new KryptonCheckBox();
            this.cmbInput = new KryptonComboBox();
            this.txtFileName = new KryptonTextBox();
            this.txtName = new KryptonTextBox();
            this.kryptonLabel9 = new KryptonLabel();
            this.kryptonLabel2 = new KryptonLabel();
            this.kryptonLabel1 = new KryptonLabel();
            this.kryptonBorderEdge1 = new KryptonBorderEdge();
            this._folderBrowse = new FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).BeginInit();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsRecorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox3)).BeginInit();
            this.kryptonGroupBox3.Panel.SuspendLayout();
            this.kryptonGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMp3Settings)).BeginInit();
            this.pnlMp3Settings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsMp3Settings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbBitrate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).BeginInit();
            this.kryptonGroupBox2.Panel.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlWavSettings)).BeginInit();
            this.pnlWavSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
            this.kryptonGroupBox1.Panel.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsTimeTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbInput)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.chkEnableMp3);
            this.pnlContent.Controls.Add(this.chkEnableWav);
            this.pnlContent.Controls.Add(this.kryptonGroupBox1);
            this.pnlContent.Controls.Add(this.kryptonGroupBox2);
            this.pnlContent.Controls.Add(this.kryptonGroupBox3);
            this.pnlContent.Size = new System.Drawing.Size(574, 533);
            this.pnlContent.Controls.SetChildIndex(this.pnlFooter, 0);
            this.pnlContent.Controls.SetChildIndex(this.kryptonGroupBox3, 0);
            this.pnlContent.Controls.SetChildIndex(this.kryptonGroupBox2, 0);
            this.pnlContent.Controls.SetChildIndex(this.kryptonGroupBox1, 0);
            this.pnlContent.Controls.SetChildIndex(this.chkEnableWav, 0);
            this.pnlContent.Controls.SetChildIndex(this.chkEnableMp3, 0);
            // 
            // pnlFooter
            // 
            this.pnlFooter.Location = new System.Drawing.Point(0, 484);
            this.pnlFooter.Size = new System.Drawing.Size(574, 49);
            // 
            // pnlErrorHint
            // 
            this.pnlErrorHint.Location = new System.Drawing.Point(73, 12);
            this.pnlErrorHint.Size = new System.Drawing.Size(301, 25);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(379, 12);
            this.btnOk.Values.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(460, 12);
            this.btnCancel.Values.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkEnableMp3
            // 
            this.chkEnableMp3.DataBindings.Add(new Binding("Checked", this.bsRecorder, "Mp3Enabled", true, DataSourceUpdateMode.OnPropertyChanged));
            this.chkEnableMp3.Location = new System.Drawing.Point(13, 301);
            this.chkEnableMp3.Margin = new Padding(0);
            this.chkEnableMp3.Name = "chkEnableMp3";
            this.chkEnableMp3.Size = new System.Drawing.Size(130, 20);
            this.chkEnableMp3.TabIndex = 3;
            this.chkEnableMp3.Values.Text = "Record Mp3 format";
            // 
            // bsRecorder
            // 
            this.bsRecorder.DataSource = typeof(RecorderSetting);
            // 
            // kryptonGroupBox3
            // 
            this.kryptonGroupBox3.DataBindings.Add(new Binding("Enabled", this.bsRecorder, "Mp3Enabled", true, DataSourceUpdateMode.Never));
            this.kryptonGroupBox3.Location = new System.Drawing.Point(3, 309);
            this.kryptonGroupBox3.Name = "kryptonGroupBox3";
            // 
            // kryptonGroupBox3.Panel
            // 
            this.kryptonGroupBox3.Panel.Controls.Add(this.numMp3DailyQ);
            this.kryptonGroupBox3.Panel.Controls.Add(this.btnBrowseMp3);
            this.kryptonGroupBox3.Panel.Controls.Add(this.txtMp3DestinationDir);
            this.kryptonGroupBox3.Panel.Controls.Add(this.kryptonLabel6);
            this.kryptonGroupBox3.Panel.Controls.Add(this.chkMp3DailyQ);
            this.kryptonGroupBox3.Panel.Controls.Add(this.pnlMp3Settings);
            this.kryptonGroupBox3.Size = new System.Drawing.Size(568, 158);
            this.kryptonGroupBox3.TabIndex = 4;
            this.kryptonGroupBox3.Values.Heading = "";
            // 
            // numMp3DailyQ
            // 
            this.numMp3DailyQ.AlwaysActive = false;
            this.numMp3DailyQ.DataBindings.Add(new Binding("Value", this.bsRecorder, "Mp3DailyQuota", true, DataSourceUpdateMode.OnPropertyChanged));
            this.numMp3DailyQ.DataBindings.Add(new Binding("Enabled", this.bsRecorder, "Mp3DailyQuota", true, DataSourceUpdateMode.Never, "1"));
            this.customErrorProvider1.SetIconPadding(this.numMp3DailyQ, -34);
            this.numMp3DailyQ.InputControlStyle = InputControlStyle.Ribbon;
            this.numMp3DailyQ.Location = new System.Drawing.Point(455, 32);
            this.numMp3DailyQ.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numMp3DailyQ.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMp3DailyQ.Name = "numMp3DailyQ";
            this.numMp3DailyQ.Size = new System.Drawing.Size(74, 22);
            this.numMp3DailyQ.TabIndex = 3;
            this.numMp3DailyQ.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnBrowseMp3
            // 
            this.btnBrowseMp3.Location = new System.Drawing.Point(318, 32);
            this.btnBrowseMp3.Name = "btnBrowseMp3";
            this.btnBrowseMp3.Size = new System.Drawing.Size(30, 20);
            this.btnBrowseMp3.StateCommon.Content.Padding = new Padding(0);
            this.btnBrowseMp3.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnBrowseMp3.TabIndex = 1;
            this.btnBrowseMp3.Values.Text = "...";
            this.btnBrowseMp3.Click += new System.EventHandler(this.btnBrowseMp3_Click);
            // 
            // txtMp3DestinationDir
            // 
            this.txtMp3DestinationDir.AlwaysActive = false;
            this.txtMp3DestinationDir.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.txtMp3DestinationDir.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.txtMp3DestinationDir.DataBindings.Add(new Binding("Text", this.bsRecorder, "Mp3DestinationDirectory", true, DataSourceUpdateMode.OnPropertyChanged));
            this.customErrorProvider1.SetIconPadding(this.txtMp3DestinationDir, -18);
            this.txtMp3DestinationDir.InputControlStyle = InputControlStyle.Ribbon;
            this.txtMp3DestinationDir.Location = new System.Drawing.Point(24, 32);
            this.txtMp3DestinationDir.Name = "txtMp3DestinationDir";
            this.txtMp3DestinationDir.Size = new System.Drawing.Size(287, 20);
            this.txtMp3DestinationDir.TabIndex = 0;
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.Location = new System.Drawing.Point(7, 10);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Size = new System.Drawing.Size(129, 20);
            this.kryptonLabel6.TabIndex = 0;
            this.kryptonLabel6.Values.Text = "Destination Directory:";
            // 
            // chkMp3DailyQ
            // 
            this.chkMp3DailyQ.CausesValidation = false;
            this.chkMp3DailyQ.DataBindings.Add(new Binding("Checked", this.bsRecorder, "Mp3DailyQuota", true, DataSourceUpdateMode.Never));
            this.chkMp3DailyQ.Location = new System.Drawing.Point(360, 32);
            this.chkMp3DailyQ.Margin = new Padding(0);
            this.chkMp3DailyQ.Name = "chkMp3DailyQ";
            this.chkMp3DailyQ.Size = new System.Drawing.Size(88, 20);
            this.chkMp3DailyQ.TabIndex = 2;
            this.chkMp3DailyQ.Values.Text = "Daily quota:";
            this.chkMp3DailyQ.CheckedChanged += new System.EventHandler(this.chkMp3DailyQ_CheckedChanged);
            // 
            // pnlMp3Settings
            // 
            this.pnlMp3Settings.Controls.Add(this._trkQuality);
            this.pnlMp3Settings.Controls.Add(this._chkVoiceMode);
            this.pnlMp3Settings.Controls.Add(this.chkMp3Align);
            this.pnlMp3Settings.Controls.Add(this._cmbBitrate);
            this.pnlMp3Settings.Controls.Add(this.kryptonLabel7);
            this.pnlMp3Settings.Controls.Add(this._lblQuality);
            this.pnlMp3Settings.Controls.Add(this.kryptonLabel8);
            this.pnlMp3Settings.Location = new System.Drawing.Point(6, 54);
            this.pnlMp3Settings.Name = "pnlMp3Settings";
            this.pnlMp3Settings.Size = new System.Drawing.Size(549, 88);
            this.pnlMp3Settings.TabIndex = 4;
            // 
            // _trkQuality
            // 
            this._trkQuality.DataBindings.Add(new Binding("Value", this.bsMp3Settings, "EncodeQuality", true, DataSourceUpdateMode.OnPropertyChanged));
            this._trkQuality.DrawBackground = true;
            this._trkQuality.Location = new System.Drawing.Point(364, 56);
            this._trkQuality.Maximum = 3;
            this._trkQuality.Minimum = 1;
            this._trkQuality.Name = "_trkQuality";
            this._trkQuality.Size = new System.Drawing.Size(109, 27);
            this._trkQuality.TabIndex = 5;
            this._trkQuality.TickStyle = TickStyle.TopLeft;
            this._trkQuality.Value = 1;
            this._trkQuality.ValueChanged += new System.EventHandler(this._trkQuality_ValueChanged);
            // 
            // bsMp3Settings
            // 
            this.bsMp3Settings.DataMember = "Mp3Settings";
            this.bsMp3Settings.DataSource = this.bsRecorder;
            // 
            // _chkVoiceMode
            // 
            this._chkVoiceMode.DataBindings.Add(new Binding("Checked", this.bsMp3Settings, "VoiceEncodeMode", true, DataSourceUpdateMode.OnPropertyChanged));
            this._chkVoiceMode.Location = new System.Drawing.Point(18, 32);
            this._chkVoiceMode.Name = "_chkVoiceMode";
            this._chkVoiceMode.Size = new System.Drawing.Size(132, 20);
            this._chkVoiceMode.TabIndex = 2;
            this._chkVoiceMode.Values.Text = "Voice Encode Mode";
            // 
            // chkMp3Align
            // 
            this.chkMp3Align.DataBindings.Add(new Binding("Checked", this.bsRecorder, "Mp3FiveMinAlign", true, DataSourceUpdateMode.OnPropertyChanged));
            this.chkMp3Align.Location = new System.Drawing.Point(18, 7);
            this.chkMp3Align.Margin = new Padding(0);
            this.chkMp3Align.Name = "chkMp3Align";
            this.chkMp3Align.Size = new System.Drawing.Size(212, 20);
            this.chkMp3Align.TabIndex = 3;
            this.chkMp3Align.Values.Text = "Align files to every round 5 minute";
            // 
            // _cmbBitrate
            // 
            this._cmbBitrate.AlwaysActive = false;
            this._cmbBitrate.DataBindings.Add(new Binding("SelectedItem", this.bsMp3Settings, "Bitrate", true, DataSourceUpdateMode.OnPropertyChanged));
            this._cmbBitrate.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbBitrate.DropDownWidth = 121;
            this.customErrorProvider1.SetIconPadding(this._cmbBitrate, -34);
            this._cmbBitrate.InputControlStyle = InputControlStyle.Ribbon;
            this._cmbBitrate.Location = new System.Drawing.Point(71, 56);
            this._cmbBitrate.Name = "_cmbBitrate";
            this._cmbBitrate.Size = new System.Drawing.Size(91, 21);
            this._cmbBitrate.TabIndex = 1;
            // 
            // kryptonLabel7
            // 
            this.kryptonLabel7.Location = new System.Drawing.Point(263, 57);
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Size = new System.Drawing.Size(95, 20);
            this.kryptonLabel7.TabIndex = 4;
            this.kryptonLabel7.Values.Text = "Encode Quality:";
            // 
            // _lblQuality
            // 
            this._lblQuality.Location = new System.Drawing.Point(479, 58);
            this._lblQuality.Name = "_lblQuality";
            this._lblQuality.Size = new System.Drawing.Size(47, 16);
            this._lblQuality.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this._lblQuality.TabIndex = 9;
            this._lblQuality.Values.Text = "Normal";
            // 
            // kryptonLabel8
            // 
            this.kryptonLabel8.Location = new System.Drawing.Point(14, 57);
            this.kryptonLabel8.Name = "kryptonLabel8";
            this.kryptonLabel8.Size = new System.Drawing.Size(55, 20);
            this.kryptonLabel8.TabIndex = 0;
            this.kryptonLabel8.Values.Text = "Bit Rate:";
            // 
            // chkEnableWav
            // 
            this.chkEnableWav.DataBindings.Add(new Binding("Checked", this.bsRecorder, "WavEnabled", true, DataSourceUpdateMode.OnPropertyChanged));
            this.chkEnableWav.Location = new System.Drawing.Point(11, 184);
            this.chkEnableWav.Margin = new Padding(0);
            this.chkEnableWav.Name = "chkEnableWav";
            this.chkEnableWav.Size = new System.Drawing.Size(133, 20);
            this.chkEnableWav.TabIndex = 1;
            this.chkEnableWav.Values.Text = "Record wave format";
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.DataBindings.Add(new Binding("Enabled", this.bsRecorder, "WavEnabled", true, DataSourceUpdateMode.Never));
            this.kryptonGroupBox2.Location = new System.Drawing.Point(4, 184);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            // 
            // kryptonGroupBox2.Panel
            // 
            this.kryptonGroupBox2.Panel.Controls.Add(this.numWavDailyQ);
            this.kryptonGroupBox2.Panel.Controls.Add(this.btnBrowseWav);
            this.kryptonGroupBox2.Panel.Controls.Add(this.txtWavDestinationDir);
            this.kryptonGroupBox2.Panel.Controls.Add(this.kryptonLabel10);
            this.kryptonGroupBox2.Panel.Controls.Add(this.chkWavDailyQ);
            this.kryptonGroupBox2.Panel.Controls.Add(this.pnlWavSettings);
            this.kryptonGroupBox2.Size = new System.Drawing.Size(568, 109);
            this.kryptonGroupBox2.TabIndex = 2;
            this.kryptonGroupBox2.Values.Description = "(24bit 48000Hz)";
            this.kryptonGroupBox2.Values.Heading = "";
            // 
            // numWavDailyQ
            // 
            this.numWavDailyQ.AlwaysActive = false;
            this.numWavDailyQ.DataBindings.Add(new Binding("Value", this.bsRecorder, "WavDailyQuota", true, DataSourceUpdateMode.OnPropertyChanged));
            this.numWavDailyQ.DataBindings.Add(new Binding("Enabled", this.bsRecorder, "WavDailyQuota", true, DataSourceUpdateMode.Never, "1"));
            this.customErrorProvider1.SetIconPadding(this.numWavDailyQ, -34);
            this.numWavDailyQ.InputControlStyle = InputControlStyle.Ribbon;
            this.numWavDailyQ.Location = new System.Drawing.Point(455, 25);
            this.numWavDailyQ.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numWavDailyQ.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numWavDailyQ.Name = "numWavDailyQ";
            this.numWavDailyQ.Size = new System.Drawing.Size(74, 22);
            this.numWavDailyQ.TabIndex = 3;
            this.numWavDailyQ.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnBrowseWav
            // 
            this.btnBrowseWav.Location = new System.Drawing.Point(318, 25);
            this.btnBrowseWav.Name = "btnBrowseWav";
            this.btnBrowseWav.Size = new System.Drawing.Size(30, 20);
            this.btnBrowseWav.StateCommon.Content.Padding = new Padding(0);
            this.btnBrowseWav.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnBrowseWav.TabIndex = 1;
            this.btnBrowseWav.Values.Text = "...";
            this.btnBrowseWav.Click += new System.EventHandler(this.btnBrowseWav_Click);
            // 
            // txtWavDestinationDir
            // 
            this.txtWavDestinationDir.AlwaysActive = false;
            this.txtWavDestinationDir.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.txtWavDestinationDir.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            this.txtWavDestinationDir.DataBindings.Add(new Binding("Text", this.bsRecorder, "WavDestinationDirectory", true, DataSourceUpdateMode.OnPropertyChanged));
            this.customErrorProvider1.SetIconPadding(this.txtWavDestinationDir, -18);
            this.txtWavDestinationDir.InputControlStyle = InputControlStyle.Ribbon;
            this.txtWavDestinationDir.Location = new System.Drawing.Point(26, 25);
            this.txtWavDestinationDir.Name = "txtWavDestinationDir";
            this.txtWavDestinationDir.Size = new System.Drawing.Size(285, 20);
            this.txtWavDestinationDir.TabIndex = 0;
            // 
            // kryptonLabel10
            // 
            this.kryptonLabel10.Location = new System.Drawing.Point(6, 3);
            this.kryptonLabel10.Name = "kryptonLabel10";
            this.kryptonLabel10.Size = new System.Drawing.Size(129, 20);
            this.kryptonLabel10.TabIndex = 0;
            this.kryptonLabel10.Values.Text = "Destination Directory:";
            // 
            // chkWavDailyQ
            // 
            this.chkWavDailyQ.CausesValidation = false;
            this.chkWavDailyQ.DataBindings.Add(new Binding("Checked", this.bsRecorder, "WavDailyQuota", true, DataSourceUpdateMode.Never));
            this.chkWavDailyQ.Location = new System.Drawing.Point(360, 25);
            this.chkWavDailyQ.Margin = new Padding(0);
            this.chkWavDailyQ.Name = "chkWavDailyQ";
            this.chkWavDailyQ.Size = new System.Drawing.Size(88, 20);
            this.chkWavDailyQ.TabIndex = 2;
            this.chkWavDailyQ.Values.Text = "Daily quota:";
            this.chkWavDailyQ.CheckedChanged += new System.EventHandler(this.chkWavDailyQ_CheckedChanged);
            // 
            // pnlWavSettings
            // 
            this.pnlWavSettings.Controls.Add(this.chkWavAlign);
            this.pnlWavSettings.Location = new System.Drawing.Point(3, 54);
            this.pnlWavSettings.Name = "pnlWavSettings";
            this.pnlWavSettings.Size = new System.Drawing.Size(551, 28);
            this.pnlWavSettings.TabIndex = 4;
            // 
            // chkWavAlign
            // 
            this.chkWavAlign.DataBindings.Add(new Binding("Checked", this.bsRecorder, "WavFiveMinAlign", true));
            this.chkWavAlign.Location = new System.Drawing.Point(23, 1);
            this.chkWavAlign.Margin = new Padding(0);
            this.chkWavAlign.Name = "chkWavAlign";
            this.chkWavAlign.Size = new System.Drawing.Size(212, 20);
            this.chkWavAlign.TabIndex = 0;
            this.chkWavAlign.Values.Text = "Align files to every round 5 minute";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(7, 4);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(129, 20);
            this.kryptonLabel3.TabIndex = 0;
            this.kryptonLabel3.Values.Text = "Destination Directory:";
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.Location = new System.Drawing.Point(4, 0);
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            // 
            // kryptonGroupBox1.Panel
            // 
            this.kryptonGroupBox1.Panel.Controls.Add(this.btnEditTimeTable);
            this.kryptonGroupBox1.Panel.Controls.Add(this.cmbRadio);
            this.kryptonGroupBox1.Panel.Controls.Add(this.lblRebuildBy);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel12);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel11);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel5);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel4);
            this.kryptonGroupBox1.Panel.Controls.Add(this.cmb247Record);
            this.kryptonGroupBox1.Panel.Controls.Add(this.chkStereo);
            this.kryptonGroupBox1.Panel.Controls.Add(this.cmbInput);
            this.kryptonGroupBox1.Panel.Controls.Add(this.txtFileName);
            this.kryptonGroupBox1.Panel.Controls.Add(this.txtName);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel9);
            this.kryptonGroupBox1.Size = new System.Drawing.Size(568, 177);
            this.kryptonGroupBox1.TabIndex = 0;
            this.kryptonGroupBox1.Values.Heading = "General";
            // 
            // btnEditTimeTable
            // 
            this.btnEditTimeTable.ButtonStyle = ButtonStyle.ButtonSpec;
            this.btnEditTimeTable.DataBindings.Add(new Binding("Enabled", this.bsTimeTable, "TwentyFourHour", true, DataSourceUpdateMode.Never));
            this.btnEditTimeTable.Location = new System.Drawing.Point(455, 21);
            this.btnEditTimeTable.Name = "btnEditTimeTable";
            this.btnEditTimeTable.Size = new System.Drawing.Size(74, 27);
            this.btnEditTimeTable.StateCommon.Content.Padding = new Padding(0);
            this.btnEditTimeTable.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnEditTimeTable.TabIndex = 3;
            this.btnEditTimeTable.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnEditTimeTable.Values.Image")));
            this.btnEditTimeTable.Values.Text = "Time Table";
            this.btnEditTimeTable.Click += new System.EventHandler(this.btnEditTimeTable_Click);
            // 
            // bsTimeTable
            // 
            this.bsTimeTable.DataMember = "TimeTable";
            this.bsTimeTable.DataSource = this.bsRecorder;
            // 
            // cmbRadio
            // 
            this.cmbRadio.AlwaysActive = false;
            this.cmbRadio.DataBindings.Add(new Binding("SelectedValue", this.bsRecorder, "RadioID", true, DataSourceUpdateMode.OnPropertyChanged));
            this.cmbRadio.DisplayMember = "Title";
            this.cmbRadio.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRadio.DropDownWidth = 304;
            this.customErrorProvider1.SetIconPadding(this.cmbRadio, -34);
            this.cmbRadio.InputControlStyle = InputControlStyle.Ribbon;
            this.cmbRadio.Location = new System.Drawing.Point(7, 114);
            this.cmbRadio.Name = "cmbRadio";
            this.cmbRadio.Size = new System.Drawing.Size(341, 21);
            this.cmbRadio.TabIndex = 5;
            this.cmbRadio.ValueMember = "ID";
            this.cmbRadio.SelectedIndexChanged += new System.EventHandler(this.cmbRadio_SelectedIndexChanged);
            this.cmbRadio.DataSourceChanged += new System.EventHandler(this.cmbRadio_SelectedIndexChanged);
            // 
            // lblRebuildBy
            // 
            this.lblRebuildBy.Location = new System.Drawing.Point(455, 115);
            this.lblRebuildBy.Name = "lblRebuildBy";
            this.lblRebuildBy.Size = new System.Drawing.Size(71, 20);
            this.lblRebuildBy.TabIndex = 3;
            this.lblRebuildBy.Values.Text = "Rebuild by:";
            // 
            // kryptonLabel12
            // 
            this.kryptonLabel12.Location = new System.Drawing.Point(7, 52);
            this.kryptonLabel12.Name = "kryptonLabel12";
            this.kryptonLabel12.Size = new System.Drawing.Size(42, 20);
            this.kryptonLabel12.TabIndex = 0;
            this.kryptonLabel12.Values.Text = "Input:";
            // 
            // kryptonLabel11
            // 
            this.kryptonLabel11.Location = new System.Drawing.Point(7, 7);
            this.kryptonLabel11.Name = "kryptonLabel11";
            this.kryptonLabel11.Size = new System.Drawing.Size(46, 20);
            this.kryptonLabel11.TabIndex = 0;
            this.kryptonLabel11.Values.Text = "Name:";
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.Location = new System.Drawing.Point(370, 115);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Size = new System.Drawing.Size(71, 20);
            this.kryptonLabel5.TabIndex = 3;
            this.kryptonLabel5.Values.Text = "Rebuild by:";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Location = new System.Drawing.Point(7, 95);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Size = new System.Drawing.Size(44, 20);
            this.kryptonLabel4.TabIndex = 3;
            this.kryptonLabel4.Values.Text = "Radio:";
            // 
            // cmb247Record
            // 
            this.cmb247Record.DataBindings.Add(new Binding("Checked", this.bsTimeTable, "TwentyFourHour", true, DataSourceUpdateMode.OnPropertyChanged));
            this.cmb247Record.Location = new System.Drawing.Point(357, 26);
            this.cmb247Record.Margin = new Padding(0);
            this.cmb247Record.Name = "cmb247Record";
            this.cmb247Record.Size = new System.Drawing.Size(90, 20);
            this.cmb247Record.TabIndex = 2;
            this.cmb247Record.Values.Text = "24/7 Record";
            this.cmb247Record.CheckedChanged += new System.EventHandler(this.cmb247Record_CheckedChanged);
            // 
            // chkStereo
            // 
            this.chkStereo.DataBindings.Add(new Binding("Checked", this.bsRecorder, "Stereo", true, DataSourceUpdateMode.OnPropertyChanged));
            this.chkStereo.Location = new System.Drawing.Point(357, 72);
            this.chkStereo.Margin = new Padding(0);
            this.chkStereo.Name = "chkStereo";
            this.chkStereo.Size = new System.Drawing.Size(59, 20);
            this.chkStereo.TabIndex = 0;
            this.chkStereo.Values.Text = "Stereo";
            // 
            // cmbInput
            // 
            this.cmbInput.AlwaysActive = false;
            this.cmbInput.DataBindings.Add(new Binding("SelectedItem", this.bsRecorder, "RecordChannel", true, DataSourceUpdateMode.OnPropertyChanged));
            this.cmbInput.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput.DropDownWidth = 304;
            this.customErrorProvider1.SetIconPadding(this.cmbInput, -34);
            this.cmbInput.InputControlStyle = InputControlStyle.Ribbon;
            this.cmbInput.Location = new System.Drawing.Point(7, 71);
            this.cmbInput.Name = "cmbInput";
            this.cmbInput.Size = new System.Drawing.Size(341, 21);
            this.cmbInput.TabIndex = 4;
            // 
            // txtFileName
            // 
            this.txtFileName.AlwaysActive = false;
            this.txtFileName.DataBindings.Add(new Binding("Text", this.bsRecorder, "FileName", true, DataSourceUpdateMode.OnPropertyChanged));
            this.customErrorProvider1.SetIconPadding(this.txtFileName, -18);
            this.txtFileName.InputControlStyle = InputControlStyle.Ribbon;
            this.txtFileName.Location = new System.Drawing.Point(182, 26);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(166, 20);
            this.txtFileName.TabIndex = 1;
            // 
            // txtName
            // 
            this.txtName.AlwaysActive = false;
            this.txtName.DataBindings.Add(new Binding("Text", this.bsRecorder, "Name", true, DataSourceUpdateMode.OnPropertyChanged));
            this.customErrorProvider1.SetIconPadding(this.txtName, -18);
            this.txtName.InputControlStyle = InputControlStyle.Ribbon;
            this.txtName.Location = new System.Drawing.Point(7, 26);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(166, 20);
            this.txtName.TabIndex = 0;
            // 
            // kryptonLabel9
            // 
            this.kryptonLabel9.Location = new System.Drawing.Point(179, 7);
            this.kryptonLabel9.Name = "kryptonLabel9";
            this.kryptonLabel9.Size = new System.Drawing.Size(107, 20);
            this.kryptonLabel9.TabIndex = 0;
            this.kryptonLabel9.Values.Text = "Record File Prefix:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(7, 52);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(42, 20);
            this.kryptonLabel2.TabIndex = 0;
            this.kryptonLabel2.Values.Text = "Input:";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(7, 7);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(46, 20);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "Name:";
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.BorderStyle = (PaletteBorderStyle)46;
            this.kryptonBorderEdge1.Dock = DockStyle.Top;
            this.kryptonBorderEdge1.Location = new System.Drawing.Point(0, 0);
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            this.kryptonBorderEdge1.Size = new System.Drawing.Size(574, 1);
            this.kryptonBorderEdge1.Text = "kryptonBorderEdge1";
            // 
            // _folderBrowse
            // 
            this._folderBrowse.Description = "Please select the destinaiton folder:";
            // 
            // RecorderEditUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 533);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecorderEditUI";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Recorder Details";
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).EndInit();
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.pnlFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsRecorder)).EndInit();
            this.kryptonGroupBox3.Panel.ResumeLayout(false);
            this.kryptonGroupBox3.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox3)).EndInit();
            this.kryptonGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMp3Settings)).EndInit();
            this.pnlMp3Settings.ResumeLayout(false);
            this.pnlMp3Settings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bsMp3Settings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbBitrate)).EndInit();
            this.kryptonGroupBox2.Panel.ResumeLayout(false);
            this.kryptonGroupBox2.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).EndInit();
            this.kryptonGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlWavSettings)).EndInit();
            this.pnlWavSettings.ResumeLayout(false);
            this.pnlWavSettings.PerformLayout();
            this.kryptonGroupBox1.Panel.ResumeLayout(false);
            this.kryptonGroupBox1.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
            this.kryptonGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bsTimeTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRadio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbInput)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
