namespace AudioLogger.Client
{
    partial class ServerSettings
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerSettings));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grdAutoExport = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.autoExportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.grdBackup = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.enabledDataGridViewCheckBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.ComputerName = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.radioIDDataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.scheduleHourDataGridViewTextBoxColumn1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn();
            this.DailyQuota = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewNumericUpDownColumn();
            this.BackupFolder = new DataGridViewPathColumn();
            this.radioBackupConfigBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dataGridView2 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.directoryDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.userNameDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.passwordDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn();
            this.domainDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.dirPathBSource = new System.Windows.Forms.BindingSource(this.components);
            this.label3 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.dataGridView1 = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.iDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.titleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mp3SettingsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.radioBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnDeleteRadio = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.kryptonPage3 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonNavigator1 = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.tbAutoRebuild = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tbBackup = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tbNetworkAccess = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tbRadioList = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.btnExportRadioList = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnRadioFormat = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.buttonSpecAny1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.buttonSpecAny2 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.dataGridViewPathColumn1 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn2 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn3 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn4 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn5 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn6 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn7 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn8 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn9 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn10 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn11 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn12 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn13 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn14 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn15 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn16 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn17 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn18 = new DataGridViewPathColumn();
            this.dataGridViewPathColumn19 = new DataGridViewPathColumn();
            this.EnabledColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.radioIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.scheduleHourDataGridViewTextBoxColumn = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn();
            this.SkipSilenceRanges = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn();
            this.destinationWAVFolderDataGridViewTextBoxColumn = new DataGridViewPathColumn();
            this.destinationMP3FolderDataGridViewTextBoxColumn = new DataGridViewPathColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).BeginInit();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).BeginInit();
            this.pnlErrorHint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picXBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAutoExport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoExportBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdBackup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBackupConfigBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dirPathBSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).BeginInit();
            this.kryptonNavigator1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoRebuild)).BeginInit();
            this.tbAutoRebuild.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbBackup)).BeginInit();
            this.tbBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbNetworkAccess)).BeginInit();
            this.tbNetworkAccess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRadioList)).BeginInit();
            this.tbRadioList.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.kryptonNavigator1);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.SetChildIndex(this.pnlFooter, 0);
            this.pnlContent.Controls.SetChildIndex(this.kryptonNavigator1, 0);
            // 
            // pnlFooter
            // 
            resources.ApplyResources(this.pnlFooter, "pnlFooter");
            // 
            // pnlErrorHint
            // 
            resources.ApplyResources(this.pnlErrorHint, "pnlErrorHint");
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Values.Text = resources.GetString("btnOk.Values.Text");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            // 
            // validationProvider1
            // 
            this.validationProvider1.CustomValidation += new System.EventHandler<Galrovel.Common.Validation.CustomValidationEventArgs>(this.validationProvider1_CustomValidation);
            // 
            // picXBox
            // 
            resources.ApplyResources(this.picXBox, "picXBox");
            // 
            // lnkShowErrors
            // 
            resources.ApplyResources(this.lnkShowErrors, "lnkShowErrors");
            this.lnkShowErrors.StateCommon.Padding = new System.Windows.Forms.Padding(0);
            this.lnkShowErrors.Values.Text = resources.GetString("lnkShowErrors.Values.Text");
            // 
            // lblX1
            // 
            this.lblX1.Values.Text = resources.GetString("lblX1.Values.Text");
            // 
            // lblX2
            // 
            resources.ApplyResources(this.lblX2, "lblX2");
            this.lblX2.Values.Text = resources.GetString("lblX2.Values.Text");
            // 
            // lblX3
            // 
            resources.ApplyResources(this.lblX3, "lblX3");
            this.lblX3.Values.Text = resources.GetString("lblX3.Values.Text");
            // 
            // grdAutoExport
            // 
            this.grdAutoExport.AllowUserToAddRows = false;
            this.grdAutoExport.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.grdAutoExport, "grdAutoExport");
            this.grdAutoExport.AutoGenerateColumns = false;
            this.grdAutoExport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdAutoExport.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EnabledColumn,
            this.radioIDDataGridViewTextBoxColumn,
            this.scheduleHourDataGridViewTextBoxColumn,
            this.SkipSilenceRanges,
            this.destinationWAVFolderDataGridViewTextBoxColumn,
            this.destinationMP3FolderDataGridViewTextBoxColumn});
            this.grdAutoExport.DataSource = this.autoExportBindingSource;
            this.grdAutoExport.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this.grdAutoExport.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.grdAutoExport.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.grdAutoExport.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.grdAutoExport.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.grdAutoExport.MultiSelect = false;
            this.grdAutoExport.Name = "grdAutoExport";
            this.grdAutoExport.RowTemplate.Height = 25;
            this.grdAutoExport.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.grdAutoExport.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdAutoExport.StateCommon.BackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.grdAutoExport.StateCommon.HeaderColumn.Content.MultiLine = ComponentFactory.Krypton.Toolkit.InheritBool.True;
            this.grdAutoExport.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grdAutoExport_CellBeginEdit);
            this.grdAutoExport.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellContentClick);
            this.grdAutoExport.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdAutoExport_CellFormatting);
            this.grdAutoExport.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.grdAutoExport_RowsAdded);
            // 
            // autoExportBindingSource
            // 
            this.autoExportBindingSource.DataSource = typeof(AudioLogger.Client.UIEntities.RadioAutoExportConfig);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Values.Text = resources.GetString("label1.Values.Text");
            // 
            // grdBackup
            // 
            this.grdBackup.AllowUserToAddRows = false;
            this.grdBackup.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.grdBackup, "grdBackup");
            this.grdBackup.AutoGenerateColumns = false;
            this.grdBackup.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdBackup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.enabledDataGridViewCheckBoxColumn,
            this.ComputerName,
            this.radioIDDataGridViewTextBoxColumn1,
            this.scheduleHourDataGridViewTextBoxColumn1,
            this.DailyQuota,
            this.BackupFolder});
            this.grdBackup.DataSource = this.radioBackupConfigBindingSource;
            this.grdBackup.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this.grdBackup.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.grdBackup.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.grdBackup.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.grdBackup.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.grdBackup.MultiSelect = false;
            this.grdBackup.Name = "grdBackup";
            this.grdBackup.RowTemplate.Height = 25;
            this.grdBackup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdBackup.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellContentClick);
            this.grdBackup.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.grdBackup_CellFormatting);
            // 
            // enabledDataGridViewCheckBoxColumn
            // 
            this.enabledDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.enabledDataGridViewCheckBoxColumn.DataPropertyName = "Enabled";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.NullValue = false;
            this.enabledDataGridViewCheckBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.enabledDataGridViewCheckBoxColumn.FalseValue = null;
            this.enabledDataGridViewCheckBoxColumn.FillWeight = 8.248558F;
            resources.ApplyResources(this.enabledDataGridViewCheckBoxColumn, "enabledDataGridViewCheckBoxColumn");
            this.enabledDataGridViewCheckBoxColumn.IndeterminateValue = null;
            this.enabledDataGridViewCheckBoxColumn.Name = "enabledDataGridViewCheckBoxColumn";
            this.enabledDataGridViewCheckBoxColumn.TrueValue = null;
            // 
            // ComputerName
            // 
            this.ComputerName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ComputerName.DataPropertyName = "ComputerName";
            this.ComputerName.FillWeight = 10F;
            resources.ApplyResources(this.ComputerName, "ComputerName");
            this.ComputerName.Name = "ComputerName";
            this.ComputerName.ReadOnly = true;
            // 
            // radioIDDataGridViewTextBoxColumn1
            // 
            this.radioIDDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.radioIDDataGridViewTextBoxColumn1.DataPropertyName = "RadioID";
            this.radioIDDataGridViewTextBoxColumn1.FillWeight = 24.74567F;
            resources.ApplyResources(this.radioIDDataGridViewTextBoxColumn1, "radioIDDataGridViewTextBoxColumn1");
            this.radioIDDataGridViewTextBoxColumn1.Name = "radioIDDataGridViewTextBoxColumn1";
            this.radioIDDataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // scheduleHourDataGridViewTextBoxColumn1
            // 
            this.scheduleHourDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.scheduleHourDataGridViewTextBoxColumn1.DataPropertyName = "ScheduleHour";
            this.scheduleHourDataGridViewTextBoxColumn1.FillWeight = 26.94529F;
            resources.ApplyResources(this.scheduleHourDataGridViewTextBoxColumn1, "scheduleHourDataGridViewTextBoxColumn1");
            this.scheduleHourDataGridViewTextBoxColumn1.Mask = "00";
            this.scheduleHourDataGridViewTextBoxColumn1.Name = "scheduleHourDataGridViewTextBoxColumn1";
            this.scheduleHourDataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scheduleHourDataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // DailyQuota
            // 
            this.DailyQuota.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.DailyQuota.DataPropertyName = "DailyQuota";
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DailyQuota.DefaultCellStyle = dataGridViewCellStyle2;
            this.DailyQuota.FillWeight = 20F;
            resources.ApplyResources(this.DailyQuota, "DailyQuota");
            this.DailyQuota.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.DailyQuota.Name = "DailyQuota";
            // 
            // BackupFolder
            // 
            this.BackupFolder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.BackupFolder.DataPropertyName = "BackupFolder";
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.BackupFolder.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.BackupFolder, "BackupFolder");
            this.BackupFolder.Name = "BackupFolder";
            this.BackupFolder.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // radioBackupConfigBindingSource
            // 
            this.radioBackupConfigBindingSource.DataSource = typeof(AudioLogger.Client.UIEntities.RecorderBackupConfig);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Values.Text = resources.GetString("label2.Values.Text");
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToDeleteRows = false;
            this.dataGridView2.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridView2, "dataGridView2");
            this.dataGridView2.AutoGenerateColumns = false;
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.directoryDataGridViewTextBoxColumn,
            this.userNameDataGridViewTextBoxColumn,
            this.passwordDataGridViewTextBoxColumn,
            this.domainDataGridViewTextBoxColumn});
            this.dataGridView2.DataSource = this.dirPathBSource;
            this.dataGridView2.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this.dataGridView2.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.dataGridView2.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridView2.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridView2.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.RowTemplate.Height = 25;
            this.dataGridView2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView2_CellFormatting);
            // 
            // directoryDataGridViewTextBoxColumn
            // 
            this.directoryDataGridViewTextBoxColumn.DataPropertyName = "Directory";
            resources.ApplyResources(this.directoryDataGridViewTextBoxColumn, "directoryDataGridViewTextBoxColumn");
            this.directoryDataGridViewTextBoxColumn.Name = "directoryDataGridViewTextBoxColumn";
            this.directoryDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // userNameDataGridViewTextBoxColumn
            // 
            this.userNameDataGridViewTextBoxColumn.DataPropertyName = "UserName";
            resources.ApplyResources(this.userNameDataGridViewTextBoxColumn, "userNameDataGridViewTextBoxColumn");
            this.userNameDataGridViewTextBoxColumn.Name = "userNameDataGridViewTextBoxColumn";
            // 
            // passwordDataGridViewTextBoxColumn
            // 
            this.passwordDataGridViewTextBoxColumn.DataPropertyName = "Password";
            resources.ApplyResources(this.passwordDataGridViewTextBoxColumn, "passwordDataGridViewTextBoxColumn");
            this.passwordDataGridViewTextBoxColumn.Name = "passwordDataGridViewTextBoxColumn";
            this.passwordDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.passwordDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.passwordDataGridViewTextBoxColumn.UseSystemPasswordChar = true;
            // 
            // domainDataGridViewTextBoxColumn
            // 
            this.domainDataGridViewTextBoxColumn.DataPropertyName = "Domain";
            resources.ApplyResources(this.domainDataGridViewTextBoxColumn, "domainDataGridViewTextBoxColumn");
            this.domainDataGridViewTextBoxColumn.Name = "domainDataGridViewTextBoxColumn";
            // 
            // dirPathBSource
            // 
            this.dirPathBSource.DataSource = typeof(AudioLogger.Client.UIEntities.DirectoryPath);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.label3.Name = "label3";
            // 
            // dataGridView1
            // 
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.AutoGenerateColumns = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iDDataGridViewTextBoxColumn,
            this.titleDataGridViewTextBoxColumn,
            this.mp3SettingsDataGridViewTextBoxColumn});
            this.dataGridView1.DataSource = this.radioBindingSource;
            this.dataGridView1.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this.dataGridView1.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.dataGridView1.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridView1.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridView1.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Sheet;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            resources.ApplyResources(this.iDDataGridViewTextBoxColumn, "iDDataGridViewTextBoxColumn");
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            this.iDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // titleDataGridViewTextBoxColumn
            // 
            this.titleDataGridViewTextBoxColumn.DataPropertyName = "Title";
            resources.ApplyResources(this.titleDataGridViewTextBoxColumn, "titleDataGridViewTextBoxColumn");
            this.titleDataGridViewTextBoxColumn.Name = "titleDataGridViewTextBoxColumn";
            // 
            // mp3SettingsDataGridViewTextBoxColumn
            // 
            this.mp3SettingsDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.mp3SettingsDataGridViewTextBoxColumn.DataPropertyName = "Mp3Settings";
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.mp3SettingsDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.mp3SettingsDataGridViewTextBoxColumn, "mp3SettingsDataGridViewTextBoxColumn");
            this.mp3SettingsDataGridViewTextBoxColumn.Name = "mp3SettingsDataGridViewTextBoxColumn";
            this.mp3SettingsDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // radioBindingSource
            // 
            this.radioBindingSource.DataSource = typeof(AudioLogger.Client.UIEntities.Radio);
            this.radioBindingSource.AddingNew += new System.ComponentModel.AddingNewEventHandler(this.radioBindingSource_AddingNew);
            this.radioBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.radioBindingSource_ListChanged);
            // 
            // btnDeleteRadio
            // 
            this.btnDeleteRadio.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            resources.ApplyResources(this.btnDeleteRadio, "btnDeleteRadio");
            this.btnDeleteRadio.Name = "btnDeleteRadio";
            this.btnDeleteRadio.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnDeleteRadio.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnDeleteRadio.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteRadio.Values.Image")));
            this.btnDeleteRadio.Values.Text = resources.GetString("btnDeleteRadio.Values.Text");
            this.btnDeleteRadio.Click += new System.EventHandler(this.btnDeleteRadio_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileName = "AudioLoggerRadioList.bin";
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            // 
            // kryptonPage3
            // 
            this.kryptonPage3.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage3.Flags = 65534;
            this.kryptonPage3.LastVisibleSet = true;
            this.kryptonPage3.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage3.Name = "kryptonPage3";
            resources.ApplyResources(this.kryptonPage3, "kryptonPage3");
            this.kryptonPage3.UniqueName = "B5AF3F7D6727445F2CB83E7C0A7123D4";
            // 
            // kryptonNavigator1
            // 
            resources.ApplyResources(this.kryptonNavigator1, "kryptonNavigator1");
            this.kryptonNavigator1.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.SlantEqualFar;
            this.kryptonNavigator1.Button.ButtonDisplayLogic = ComponentFactory.Krypton.Navigator.ButtonDisplayLogic.None;
            this.kryptonNavigator1.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.None;
            this.kryptonNavigator1.Button.CloseButtonDisplay = ComponentFactory.Krypton.Navigator.ButtonDisplay.Hide;
            this.kryptonNavigator1.Name = "kryptonNavigator1";
            this.kryptonNavigator1.PageBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this.kryptonNavigator1.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.tbAutoRebuild,
            this.tbBackup,
            this.tbNetworkAccess,
            this.tbRadioList});
            this.kryptonNavigator1.SelectedIndex = 0;
            this.kryptonNavigator1.Selecting += new System.EventHandler<ComponentFactory.Krypton.Navigator.KryptonPageCancelEventArgs>(this.kryptonNavigator1_Selecting);
            this.kryptonNavigator1.Deselecting += new System.EventHandler<ComponentFactory.Krypton.Navigator.KryptonPageCancelEventArgs>(this.kryptonNavigator1_Deselecting);
            // 
            // tbAutoRebuild
            // 
            this.tbAutoRebuild.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbAutoRebuild.Controls.Add(this.label1);
            this.tbAutoRebuild.Controls.Add(this.grdAutoExport);
            this.tbAutoRebuild.Flags = 65534;
            this.tbAutoRebuild.LastVisibleSet = true;
            this.tbAutoRebuild.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbAutoRebuild.Name = "tbAutoRebuild";
            resources.ApplyResources(this.tbAutoRebuild, "tbAutoRebuild");
            this.tbAutoRebuild.UniqueName = "723171D9203149DF169939BCD6ED81E6";
            // 
            // tbBackup
            // 
            this.tbBackup.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbBackup.Controls.Add(this.grdBackup);
            this.tbBackup.Controls.Add(this.label2);
            this.tbBackup.Flags = 65534;
            this.tbBackup.LastVisibleSet = true;
            this.tbBackup.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbBackup.Name = "tbBackup";
            resources.ApplyResources(this.tbBackup, "tbBackup");
            this.tbBackup.UniqueName = "EF29E5FA1B654059ABA095ABFC669425";
            // 
            // tbNetworkAccess
            // 
            this.tbNetworkAccess.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbNetworkAccess.Controls.Add(this.dataGridView2);
            this.tbNetworkAccess.Controls.Add(this.label3);
            this.tbNetworkAccess.Flags = 65534;
            this.tbNetworkAccess.LastVisibleSet = true;
            this.tbNetworkAccess.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbNetworkAccess.Name = "tbNetworkAccess";
            resources.ApplyResources(this.tbNetworkAccess, "tbNetworkAccess");
            this.tbNetworkAccess.UniqueName = "046DF5EAD3F54A778892A53D3B51C9FA";
            // 
            // tbRadioList
            // 
            this.tbRadioList.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tbRadioList.Controls.Add(this.dataGridView1);
            this.tbRadioList.Controls.Add(this.btnExportRadioList);
            this.tbRadioList.Controls.Add(this.btnRadioFormat);
            this.tbRadioList.Controls.Add(this.btnDeleteRadio);
            this.tbRadioList.Flags = 65534;
            this.tbRadioList.LastVisibleSet = true;
            this.tbRadioList.MinimumSize = new System.Drawing.Size(50, 50);
            this.tbRadioList.Name = "tbRadioList";
            resources.ApplyResources(this.tbRadioList, "tbRadioList");
            this.tbRadioList.UniqueName = "8CFD4A88E4ED447EEDAE59CB704CAC37";
            // 
            // btnExportRadioList
            // 
            resources.ApplyResources(this.btnExportRadioList, "btnExportRadioList");
            this.btnExportRadioList.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.btnExportRadioList.Name = "btnExportRadioList";
            this.btnExportRadioList.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnExportRadioList.Values.Image")));
            this.btnExportRadioList.Values.Text = resources.GetString("btnExportRadioList.Values.Text");
            this.btnExportRadioList.Click += new System.EventHandler(this.btnExportRadioList_Click);
            // 
            // btnRadioFormat
            // 
            this.btnRadioFormat.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            resources.ApplyResources(this.btnRadioFormat, "btnRadioFormat");
            this.btnRadioFormat.Name = "btnRadioFormat";
            this.btnRadioFormat.StateCommon.Content.Image.ImageH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnRadioFormat.StateCommon.Content.ShortText.TextH = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Near;
            this.btnRadioFormat.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnRadioFormat.Values.Image")));
            this.btnRadioFormat.Values.Text = resources.GetString("btnRadioFormat.Values.Text");
            this.btnRadioFormat.Click += new System.EventHandler(this.btnRadioFormat_Click);
            // 
            // buttonSpecAny1
            // 
            resources.ApplyResources(this.buttonSpecAny1, "buttonSpecAny1");
            this.buttonSpecAny1.UniqueName = "A68F2C3176064397D19968A0947C5971";
            // 
            // buttonSpecAny2
            // 
            resources.ApplyResources(this.buttonSpecAny2, "buttonSpecAny2");
            this.buttonSpecAny2.UniqueName = "9E96D97AF09D402DF291738EAA4A7B4D";
            // 
            // dataGridViewPathColumn1
            // 
            this.dataGridViewPathColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn1.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn1.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewPathColumn1.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn1, "dataGridViewPathColumn1");
            this.dataGridViewPathColumn1.Name = "dataGridViewPathColumn1";
            this.dataGridViewPathColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn2
            // 
            this.dataGridViewPathColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn2.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewPathColumn2.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn2, "dataGridViewPathColumn2");
            this.dataGridViewPathColumn2.Name = "dataGridViewPathColumn2";
            this.dataGridViewPathColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn3
            // 
            this.dataGridViewPathColumn3.DataPropertyName = "BackupFolder";
            this.dataGridViewPathColumn3.FillWeight = 90.18832F;
            resources.ApplyResources(this.dataGridViewPathColumn3, "dataGridViewPathColumn3");
            this.dataGridViewPathColumn3.Name = "dataGridViewPathColumn3";
            this.dataGridViewPathColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn4
            // 
            this.dataGridViewPathColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn4.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn4.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewPathColumn4.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn4, "dataGridViewPathColumn4");
            this.dataGridViewPathColumn4.Name = "dataGridViewPathColumn4";
            this.dataGridViewPathColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn5
            // 
            this.dataGridViewPathColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn5.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn5.DefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewPathColumn5.FillWeight = 124.0332F;
            resources.ApplyResources(this.dataGridViewPathColumn5, "dataGridViewPathColumn5");
            this.dataGridViewPathColumn5.Name = "dataGridViewPathColumn5";
            this.dataGridViewPathColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn6
            // 
            this.dataGridViewPathColumn6.DataPropertyName = "BackupFolder";
            this.dataGridViewPathColumn6.FillWeight = 97.11561F;
            resources.ApplyResources(this.dataGridViewPathColumn6, "dataGridViewPathColumn6");
            this.dataGridViewPathColumn6.Name = "dataGridViewPathColumn6";
            this.dataGridViewPathColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn7
            // 
            this.dataGridViewPathColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn7.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn7.DefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewPathColumn7.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn7, "dataGridViewPathColumn7");
            this.dataGridViewPathColumn7.Name = "dataGridViewPathColumn7";
            this.dataGridViewPathColumn7.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn8
            // 
            this.dataGridViewPathColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn8.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn8.DefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewPathColumn8.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn8, "dataGridViewPathColumn8");
            this.dataGridViewPathColumn8.Name = "dataGridViewPathColumn8";
            this.dataGridViewPathColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn9
            // 
            this.dataGridViewPathColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn9.DataPropertyName = "BackupFolder";
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewPathColumn9.DefaultCellStyle = dataGridViewCellStyle11;
            resources.ApplyResources(this.dataGridViewPathColumn9, "dataGridViewPathColumn9");
            this.dataGridViewPathColumn9.Name = "dataGridViewPathColumn9";
            this.dataGridViewPathColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn10
            // 
            this.dataGridViewPathColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn10.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn10.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewPathColumn10.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn10, "dataGridViewPathColumn10");
            this.dataGridViewPathColumn10.Name = "dataGridViewPathColumn10";
            this.dataGridViewPathColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn11
            // 
            this.dataGridViewPathColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn11.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn11.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewPathColumn11.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn11, "dataGridViewPathColumn11");
            this.dataGridViewPathColumn11.Name = "dataGridViewPathColumn11";
            this.dataGridViewPathColumn11.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn12
            // 
            this.dataGridViewPathColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn12.DataPropertyName = "BackupFolder";
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewPathColumn12.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.dataGridViewPathColumn12, "dataGridViewPathColumn12");
            this.dataGridViewPathColumn12.Name = "dataGridViewPathColumn12";
            this.dataGridViewPathColumn12.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn13
            // 
            this.dataGridViewPathColumn13.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn13.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn13.DefaultCellStyle = dataGridViewCellStyle15;
            this.dataGridViewPathColumn13.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn13, "dataGridViewPathColumn13");
            this.dataGridViewPathColumn13.Name = "dataGridViewPathColumn13";
            this.dataGridViewPathColumn13.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn14
            // 
            this.dataGridViewPathColumn14.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn14.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn14.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataGridViewPathColumn14.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn14, "dataGridViewPathColumn14");
            this.dataGridViewPathColumn14.Name = "dataGridViewPathColumn14";
            this.dataGridViewPathColumn14.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn15
            // 
            this.dataGridViewPathColumn15.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn15.DataPropertyName = "BackupFolder";
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewPathColumn15.DefaultCellStyle = dataGridViewCellStyle17;
            resources.ApplyResources(this.dataGridViewPathColumn15, "dataGridViewPathColumn15");
            this.dataGridViewPathColumn15.Name = "dataGridViewPathColumn15";
            this.dataGridViewPathColumn15.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn16
            // 
            this.dataGridViewPathColumn16.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn16.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn16.DefaultCellStyle = dataGridViewCellStyle18;
            this.dataGridViewPathColumn16.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn16, "dataGridViewPathColumn16");
            this.dataGridViewPathColumn16.Name = "dataGridViewPathColumn16";
            this.dataGridViewPathColumn16.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn17
            // 
            this.dataGridViewPathColumn17.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn17.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.dataGridViewPathColumn17.DefaultCellStyle = dataGridViewCellStyle19;
            this.dataGridViewPathColumn17.FillWeight = 75.12776F;
            resources.ApplyResources(this.dataGridViewPathColumn17, "dataGridViewPathColumn17");
            this.dataGridViewPathColumn17.Name = "dataGridViewPathColumn17";
            this.dataGridViewPathColumn17.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn18
            // 
            this.dataGridViewPathColumn18.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn18.DataPropertyName = "BackupFolder";
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewPathColumn18.DefaultCellStyle = dataGridViewCellStyle20;
            resources.ApplyResources(this.dataGridViewPathColumn18, "dataGridViewPathColumn18");
            this.dataGridViewPathColumn18.Name = "dataGridViewPathColumn18";
            this.dataGridViewPathColumn18.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewPathColumn19
            // 
            this.dataGridViewPathColumn19.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewPathColumn19.DataPropertyName = "BackupFolder";
            dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewPathColumn19.DefaultCellStyle = dataGridViewCellStyle21;
            resources.ApplyResources(this.dataGridViewPathColumn19, "dataGridViewPathColumn19");
            this.dataGridViewPathColumn19.Name = "dataGridViewPathColumn19";
            this.dataGridViewPathColumn19.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // EnabledColumn
            // 
            this.EnabledColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.EnabledColumn.DataPropertyName = "Enabled";
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle22.NullValue = false;
            this.EnabledColumn.DefaultCellStyle = dataGridViewCellStyle22;
            this.EnabledColumn.FalseValue = null;
            this.EnabledColumn.FillWeight = 30F;
            this.EnabledColumn.Frozen = true;
            resources.ApplyResources(this.EnabledColumn, "EnabledColumn");
            this.EnabledColumn.IndeterminateValue = null;
            this.EnabledColumn.Name = "EnabledColumn";
            this.EnabledColumn.TrueValue = null;
            // 
            // radioIDDataGridViewTextBoxColumn
            // 
            this.radioIDDataGridViewTextBoxColumn.DataPropertyName = "Radio";
            this.radioIDDataGridViewTextBoxColumn.FillWeight = 50F;
            resources.ApplyResources(this.radioIDDataGridViewTextBoxColumn, "radioIDDataGridViewTextBoxColumn");
            this.radioIDDataGridViewTextBoxColumn.Name = "radioIDDataGridViewTextBoxColumn";
            this.radioIDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // scheduleHourDataGridViewTextBoxColumn
            // 
            this.scheduleHourDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.scheduleHourDataGridViewTextBoxColumn.DataPropertyName = "ScheduleHour";
            this.scheduleHourDataGridViewTextBoxColumn.FillWeight = 60F;
            resources.ApplyResources(this.scheduleHourDataGridViewTextBoxColumn, "scheduleHourDataGridViewTextBoxColumn");
            this.scheduleHourDataGridViewTextBoxColumn.Mask = "00";
            this.scheduleHourDataGridViewTextBoxColumn.Name = "scheduleHourDataGridViewTextBoxColumn";
            this.scheduleHourDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.scheduleHourDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // SkipSilenceRanges
            // 
            this.SkipSilenceRanges.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.SkipSilenceRanges.DataPropertyName = "ExportSilenceRanges";
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle23.NullValue = false;
            this.SkipSilenceRanges.DefaultCellStyle = dataGridViewCellStyle23;
            this.SkipSilenceRanges.FalseValue = null;
            resources.ApplyResources(this.SkipSilenceRanges, "SkipSilenceRanges");
            this.SkipSilenceRanges.IndeterminateValue = null;
            this.SkipSilenceRanges.Name = "SkipSilenceRanges";
            this.SkipSilenceRanges.TrueValue = null;
            // 
            // destinationWAVFolderDataGridViewTextBoxColumn
            // 
            this.destinationWAVFolderDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.destinationWAVFolderDataGridViewTextBoxColumn.DataPropertyName = "DestinationWAVFolder";
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.destinationWAVFolderDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle24;
            this.destinationWAVFolderDataGridViewTextBoxColumn.FillWeight = 75.12776F;
            resources.ApplyResources(this.destinationWAVFolderDataGridViewTextBoxColumn, "destinationWAVFolderDataGridViewTextBoxColumn");
            this.destinationWAVFolderDataGridViewTextBoxColumn.Name = "destinationWAVFolderDataGridViewTextBoxColumn";
            this.destinationWAVFolderDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // destinationMP3FolderDataGridViewTextBoxColumn
            // 
            this.destinationMP3FolderDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.destinationMP3FolderDataGridViewTextBoxColumn.DataPropertyName = "DestinationMP3Folder";
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            this.destinationMP3FolderDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle25;
            this.destinationMP3FolderDataGridViewTextBoxColumn.FillWeight = 75.12776F;
            resources.ApplyResources(this.destinationMP3FolderDataGridViewTextBoxColumn, "destinationMP3FolderDataGridViewTextBoxColumn");
            this.destinationMP3FolderDataGridViewTextBoxColumn.Name = "destinationMP3FolderDataGridViewTextBoxColumn";
            this.destinationMP3FolderDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ServerSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            resources.ApplyResources(this, "$this");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServerSettings";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).EndInit();
            this.pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            this.pnlFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).EndInit();
            this.pnlErrorHint.ResumeLayout(false);
            this.pnlErrorHint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picXBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAutoExport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoExportBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdBackup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBackupConfigBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dirPathBSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).EndInit();
            this.kryptonNavigator1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoRebuild)).EndInit();
            this.tbAutoRebuild.ResumeLayout(false);
            this.tbAutoRebuild.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbBackup)).EndInit();
            this.tbBackup.ResumeLayout(false);
            this.tbBackup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbNetworkAccess)).EndInit();
            this.tbNetworkAccess.ResumeLayout(false);
            this.tbNetworkAccess.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbRadioList)).EndInit();
            this.tbRadioList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView grdAutoExport;
        private System.Windows.Forms.BindingSource autoExportBindingSource;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnDeleteRadio;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView dataGridView1;
        private System.Windows.Forms.BindingSource radioBindingSource;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView grdBackup;
        private System.Windows.Forms.BindingSource radioBackupConfigBindingSource;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label2;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel label3;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView dataGridView2;
        private System.Windows.Forms.BindingSource dirPathBSource;
        private ComponentFactory.Krypton.Navigator.KryptonPage kryptonPage3;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator kryptonNavigator1;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbAutoRebuild;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbBackup;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbNetworkAccess;
        private ComponentFactory.Krypton.Navigator.KryptonPage tbRadioList;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnExportRadioList;
        private DataGridViewPathColumn dataGridViewPathColumn1;
        private DataGridViewPathColumn dataGridViewPathColumn2;
        private DataGridViewPathColumn dataGridViewPathColumn3;
        private DataGridViewPathColumn dataGridViewPathColumn4;
        private DataGridViewPathColumn dataGridViewPathColumn5;
        private DataGridViewPathColumn dataGridViewPathColumn6;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn directoryDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn userNameDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn passwordDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn domainDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny1;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny2;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnRadioFormat;
        private DataGridViewPathColumn dataGridViewPathColumn7;
        private DataGridViewPathColumn dataGridViewPathColumn8;
        private DataGridViewPathColumn dataGridViewPathColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn titleDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mp3SettingsDataGridViewTextBoxColumn;
        private DataGridViewPathColumn dataGridViewPathColumn10;
        private DataGridViewPathColumn dataGridViewPathColumn11;
        private DataGridViewPathColumn dataGridViewPathColumn12;
        private DataGridViewPathColumn dataGridViewPathColumn13;
        private DataGridViewPathColumn dataGridViewPathColumn14;
        private DataGridViewPathColumn dataGridViewPathColumn15;
        private DataGridViewPathColumn dataGridViewPathColumn16;
        private DataGridViewPathColumn dataGridViewPathColumn17;
        private DataGridViewPathColumn dataGridViewPathColumn18;
        private DataGridViewPathColumn dataGridViewPathColumn19;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn enabledDataGridViewCheckBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn ComputerName;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn radioIDDataGridViewTextBoxColumn1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn scheduleHourDataGridViewTextBoxColumn1;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewNumericUpDownColumn DailyQuota;
        private DataGridViewPathColumn BackupFolder;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn EnabledColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn radioIDDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewMaskedTextBoxColumn scheduleHourDataGridViewTextBoxColumn;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewCheckBoxColumn SkipSilenceRanges;
        private DataGridViewPathColumn destinationWAVFolderDataGridViewTextBoxColumn;
        private DataGridViewPathColumn destinationMP3FolderDataGridViewTextBoxColumn;
    }
}
