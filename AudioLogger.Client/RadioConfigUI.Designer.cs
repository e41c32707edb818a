namespace AudioLogger.Client
{
    partial class RadioConfigUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RadioConfigUI));
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._cmbRecordFormats = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this._bsRadio = new System.Windows.Forms.BindingSource(this.components);
            this.chkStereo = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            this.kryptonGroupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this._trkQuality = new ComponentFactory.Krypton.Toolkit.KryptonTrackBar();
            this._bsMp3Config = new System.Windows.Forms.BindingSource(this.components);
            this._chkVoiceMode = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this._cmbBitrate = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this._lblQuality = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cmbRecordFormats)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bsRadio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
            this.kryptonGroupBox1.Panel.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bsMp3Config)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbBitrate)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._cmbRecordFormats);
            this.kryptonPanel1.Controls.Add(this.chkStereo);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Controls.Add(this.kryptonGroupBox1);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel3);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            // 
            // _cmbRecordFormats
            // 
            this._cmbRecordFormats.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this._bsRadio, "RecordFormat", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this._cmbRecordFormats.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this._bsRadio, "RecordFormat", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this._cmbRecordFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbRecordFormats.DropDownWidth = 75;
            resources.ApplyResources(this._cmbRecordFormats, "_cmbRecordFormats");
            this._cmbRecordFormats.Name = "_cmbRecordFormats";
            // 
            // _bsRadio
            // 
            this._bsRadio.DataSource = typeof(AudioLogger.Common.Radio);
            // 
            // chkStereo
            // 
            this.chkStereo.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._bsRadio, "Stereo", true));
            resources.ApplyResources(this.chkStereo, "chkStereo");
            this.chkStereo.Name = "chkStereo";
            this.chkStereo.Values.Text = resources.GetString("chkStereo.Values.Text");
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.btnOk);
            this.kryptonPanel2.Controls.Add(this.btnCancel);
            this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge1);
            resources.ApplyResources(this.kryptonPanel2, "kryptonPanel2");
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Values.Text = resources.GetString("btnOk.Values.Text");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.BorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
            resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            // 
            // kryptonGroupBox1
            // 
            resources.ApplyResources(this.kryptonGroupBox1, "kryptonGroupBox1");
            this.kryptonGroupBox1.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._bsRadio, "RecordFormat", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            // 
            // kryptonGroupBox1.Panel
            // 
            this.kryptonGroupBox1.Panel.Controls.Add(this._trkQuality);
            this.kryptonGroupBox1.Panel.Controls.Add(this._chkVoiceMode);
            this.kryptonGroupBox1.Panel.Controls.Add(this._cmbBitrate);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel2);
            this.kryptonGroupBox1.Panel.Controls.Add(this._lblQuality);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonLabel1);
            this.kryptonGroupBox1.Values.Heading = resources.GetString("kryptonGroupBox1.Values.Heading");
            // 
            // _trkQuality
            // 
            this._trkQuality.DataBindings.Add(new System.Windows.Forms.Binding("Value", this._bsMp3Config, "EncodeQuality", true));
            this._trkQuality.DrawBackground = true;
            resources.ApplyResources(this._trkQuality, "_trkQuality");
            this._trkQuality.Maximum = 3;
            this._trkQuality.Minimum = 1;
            this._trkQuality.Name = "_trkQuality";
            this._trkQuality.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this._trkQuality.Value = 1;
            this._trkQuality.ValueChanged += new System.EventHandler(this._trkQuality_ValueChanged);
            // 
            // _bsMp3Config
            // 
            this._bsMp3Config.DataMember = "Mp3Settings";
            this._bsMp3Config.DataSource = this._bsRadio;
            // 
            // _chkVoiceMode
            // 
            this._chkVoiceMode.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this._bsMp3Config, "VoiceEncodeMode", true));
            resources.ApplyResources(this._chkVoiceMode, "_chkVoiceMode");
            this._chkVoiceMode.Name = "_chkVoiceMode";
            this._chkVoiceMode.Values.Text = resources.GetString("_chkVoiceMode.Values.Text");
            // 
            // _cmbBitrate
            // 
            this._cmbBitrate.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this._bsMp3Config, "Bitrate", true));
            this._cmbBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbBitrate.DropDownWidth = 121;
            resources.ApplyResources(this._cmbBitrate, "_cmbBitrate");
            this._cmbBitrate.Name = "_cmbBitrate";
            // 
            // kryptonLabel2
            // 
            resources.ApplyResources(this.kryptonLabel2, "kryptonLabel2");
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Values.Text = resources.GetString("kryptonLabel2.Values.Text");
            // 
            // _lblQuality
            // 
            resources.ApplyResources(this._lblQuality, "_lblQuality");
            this._lblQuality.Name = "_lblQuality";
            this._lblQuality.Values.Text = resources.GetString("_lblQuality.Values.Text");
            // 
            // kryptonLabel1
            // 
            resources.ApplyResources(this.kryptonLabel1, "kryptonLabel1");
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Values.Text = resources.GetString("kryptonLabel1.Values.Text");
            // 
            // kryptonLabel3
            // 
            resources.ApplyResources(this.kryptonLabel3, "kryptonLabel3");
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Values.Text = resources.GetString("kryptonLabel3.Values.Text");
            // 
            // RadioConfigUI
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RadioConfigUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cmbRecordFormats)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bsRadio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.kryptonGroupBox1.Panel.ResumeLayout(false);
            this.kryptonGroupBox1.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
            this.kryptonGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._bsMp3Config)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cmbBitrate)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox kryptonGroupBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox _cmbBitrate;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox _chkVoiceMode;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnOk;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonBorderEdge kryptonBorderEdge1;
        private ComponentFactory.Krypton.Toolkit.KryptonTrackBar _trkQuality;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel _lblQuality;
        private System.Windows.Forms.BindingSource _bsMp3Config;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox _cmbRecordFormats;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkStereo;
        private System.Windows.Forms.BindingSource _bsRadio;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
    }
}
