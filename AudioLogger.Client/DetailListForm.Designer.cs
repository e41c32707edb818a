namespace AudioLogger.Client
{
    partial class DetailListForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailListForm));
            BrightIdeasSoftware.CellStyle cellStyle1 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.CellStyle cellStyle2 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.CellStyle cellStyle3 = new BrightIdeasSoftware.CellStyle();
            BrightIdeasSoftware.HeaderStateStyle headerStateStyle1 = new BrightIdeasSoftware.HeaderStateStyle();
            BrightIdeasSoftware.HeaderStateStyle headerStateStyle2 = new BrightIdeasSoftware.HeaderStateStyle();
            BrightIdeasSoftware.HeaderStateStyle headerStateStyle3 = new BrightIdeasSoftware.HeaderStateStyle();
            this.kryptonHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.btnAdvanceSearch = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this.dpkEndDate = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.pnlAdvanceSearch = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.tpkEndTo = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.buttonSpecAny7 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tpkStartTo = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.buttonSpecAny5 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.tpkEndFrom = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.buttonSpecAny6 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tpkStartFrom = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.buttonSpecAny4 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.txtName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.buttonSpecAny1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.chkCompleteData = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.dpkStartDate = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel8 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonBorderEdge2 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            this.btnSearch = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.olv = new BrightIdeasSoftware.TreeListView();
            this.olvColTitle = new BrightIdeasSoftware.OLVColumn();
            this.olvColFrom = new BrightIdeasSoftware.OLVColumn();
            this.olvColTo = new BrightIdeasSoftware.OLVColumn();
            this.olvColInsufficientData = new BrightIdeasSoftware.OLVColumn();
            this.olvColAutoRebuilt = new BrightIdeasSoftware.OLVColumn();
            this.olvColStatus = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.hyperlinkStyle1 = new BrightIdeasSoftware.HyperlinkStyle();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStrSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrSelectIncomplete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrSelectComplete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrUnselectIncompletes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrSelectInverse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStrCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrRebuild = new System.Windows.Forms.ToolStripButton();
            this.toolStrStopRebuild = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStrClearQuickSearch = new System.Windows.Forms.ToolStripButton();
            this.txtQuickSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.headerFormatStyle1 = new BrightIdeasSoftware.HeaderFormatStyle();
            this.buttonSpecAny2 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.buttonSpecAny3 = new ComponentFactory.Krypton.Toolkit.ButtonSpecAny();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).BeginInit();
            this.kryptonHeaderGroup1.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAdvanceSearch)).BeginInit();
            this.pnlAdvanceSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olv)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonHeaderGroup1
            // 
            this.kryptonHeaderGroup1.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this.btnAdvanceSearch});
            this.kryptonHeaderGroup1.Controls.Add(this.kryptonHeaderGroup1.Panel);
            resources.ApplyResources(this.kryptonHeaderGroup1, "kryptonHeaderGroup1");
            this.kryptonHeaderGroup1.GroupBackStyle = (ComponentFactory.Krypton.Toolkit.PaletteBackStyle)57;
            this.kryptonHeaderGroup1.HeaderVisibleSecondary = false;
            this.kryptonHeaderGroup1.Name = "kryptonHeaderGroup1";
            // 
            // kryptonHeaderGroup1.Panel
            // 
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.dpkEndDate);
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.pnlAdvanceSearch);
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.kryptonLabel1);
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.dpkStartDate);
            this.kryptonHeaderGroup1.Panel.Controls.Add(this.kryptonLabel2);
            this.kryptonHeaderGroup1.StateCommon.Border.DrawBorders = ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.TopLeftRight;
            this.kryptonHeaderGroup1.ValuesPrimary.Heading = resources.GetString("kryptonHeaderGroup1.ValuesPrimary.Heading");
            this.kryptonHeaderGroup1.ValuesPrimary.Image = ((System.Drawing.Image)(resources.GetObject("kryptonHeaderGroup1.ValuesPrimary.Image")));
            // 
            // btnAdvanceSearch
            // 
            resources.ApplyResources(this.btnAdvanceSearch, "btnAdvanceSearch");
            this.btnAdvanceSearch.UniqueName = "AA9FC90CFF3348F83AB82C6110D66183";
            this.btnAdvanceSearch.Click += new System.EventHandler(this.btnAdvanceSearch_Click);
            // 
            // dpkEndDate
            // 
            resources.ApplyResources(this.dpkEndDate, "dpkEndDate");
            this.dpkEndDate.Name = "dpkEndDate";
            // 
            // pnlAdvanceSearch
            // 
            this.pnlAdvanceSearch.Controls.Add(this.tpkEndTo);
            this.pnlAdvanceSearch.Controls.Add(this.kryptonLabel3);
            this.pnlAdvanceSearch.Controls.Add(this.kryptonLabel7);
            this.pnlAdvanceSearch.Controls.Add(this.tpkStartTo);
            this.pnlAdvanceSearch.Controls.Add(this.tpkEndFrom);
            this.pnlAdvanceSearch.Controls.Add(this.kryptonLabel4);
            this.pnlAdvanceSearch.Controls.Add(this.kryptonLabel5);
            this.pnlAdvanceSearch.Controls.Add(this.tpkStartFrom);
            this.pnlAdvanceSearch.Controls.Add(this.txtName);
            this.pnlAdvanceSearch.Controls.Add(this.chkCompleteData);
            this.pnlAdvanceSearch.Controls.Add(this.kryptonLabel6);
            resources.ApplyResources(this.pnlAdvanceSearch, "pnlAdvanceSearch");
            this.pnlAdvanceSearch.Name = "pnlAdvanceSearch";
            this.pnlAdvanceSearch.VisibleChanged += new System.EventHandler(this.pnlAdvanceSearch_VisibleChanged);
            // 
            // tpkEndTo
            // 
            resources.ApplyResources(this.tpkEndTo, "tpkEndTo");
            this.tpkEndTo.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.buttonSpecAny7});
            this.tpkEndTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.tpkEndTo.Name = "tpkEndTo";
            this.tpkEndTo.ShowUpDown = true;
            this.tpkEndTo.ValueNullable = ((object)(new System.DateTime(2010, 10, 18, 0, 0, 0, 0)));
            this.tpkEndTo.ValueChanged += new System.EventHandler(this.tpkStartFrom_ValueChanged);
            // 
            // buttonSpecAny7
            // 
            resources.ApplyResources(this.buttonSpecAny7, "buttonSpecAny7");
            this.buttonSpecAny7.Image = global::AudioLogger.Client.Properties.Resources.Delete_1__fade12;
            this.buttonSpecAny7.ImageStates.ImagePressed = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny7.ImageStates.ImageTracking = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny7.UniqueName = "365E801CA8344631548454D53775E662";
            this.buttonSpecAny7.Click += new System.EventHandler(this.buttonSpecAny_Click);
            // 
            // kryptonLabel3
            // 
            resources.ApplyResources(this.kryptonLabel3, "kryptonLabel3");
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Values.Text = resources.GetString("kryptonLabel3.Values.Text");
            // 
            // kryptonLabel7
            // 
            resources.ApplyResources(this.kryptonLabel7, "kryptonLabel7");
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Values.Text = resources.GetString("kryptonLabel7.Values.Text");
            // 
            // tpkStartTo
            // 
            resources.ApplyResources(this.tpkStartTo, "tpkStartTo");
            this.tpkStartTo.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.buttonSpecAny5});
            this.tpkStartTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.tpkStartTo.Name = "tpkStartTo";
            this.tpkStartTo.ShowUpDown = true;
            this.tpkStartTo.ValueNullable = ((object)(new System.DateTime(2010, 10, 18, 0, 0, 0, 0)));
            this.tpkStartTo.ValueChanged += new System.EventHandler(this.tpkStartFrom_ValueChanged);
            // 
            // buttonSpecAny5
            // 
            resources.ApplyResources(this.buttonSpecAny5, "buttonSpecAny5");
            this.buttonSpecAny5.Image = global::AudioLogger.Client.Properties.Resources.Delete_1__fade12;
            this.buttonSpecAny5.ImageStates.ImagePressed = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny5.ImageStates.ImageTracking = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny5.UniqueName = "66F6A628FBE045076FA3B69EA03DF975";
            this.buttonSpecAny5.Click += new System.EventHandler(this.buttonSpecAny_Click);
            // 
            // tpkEndFrom
            // 
            resources.ApplyResources(this.tpkEndFrom, "tpkEndFrom");
            this.tpkEndFrom.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.buttonSpecAny6});
            this.tpkEndFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.tpkEndFrom.Name = "tpkEndFrom";
            this.tpkEndFrom.ShowUpDown = true;
            this.tpkEndFrom.ValueNullable = ((object)(new System.DateTime(2010, 10, 18, 0, 0, 0, 0)));
            this.tpkEndFrom.ValueChanged += new System.EventHandler(this.tpkStartFrom_ValueChanged);
            // 
            // buttonSpecAny6
            // 
            resources.ApplyResources(this.buttonSpecAny6, "buttonSpecAny6");
            this.buttonSpecAny6.Image = global::AudioLogger.Client.Properties.Resources.Delete_1__fade12;
            this.buttonSpecAny6.ImageStates.ImagePressed = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny6.ImageStates.ImageTracking = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny6.UniqueName = "CF966584299C4BE23A9BDB21E13C8188";
            this.buttonSpecAny6.Click += new System.EventHandler(this.buttonSpecAny_Click);
            // 
            // kryptonLabel4
            // 
            resources.ApplyResources(this.kryptonLabel4, "kryptonLabel4");
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Values.Text = resources.GetString("kryptonLabel4.Values.Text");
            // 
            // kryptonLabel5
            // 
            resources.ApplyResources(this.kryptonLabel5, "kryptonLabel5");
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Values.Text = resources.GetString("kryptonLabel5.Values.Text");
            // 
            // tpkStartFrom
            // 
            resources.ApplyResources(this.tpkStartFrom, "tpkStartFrom");
            this.tpkStartFrom.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.buttonSpecAny4});
            this.tpkStartFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.tpkStartFrom.Name = "tpkStartFrom";
            this.tpkStartFrom.ShowUpDown = true;
            this.tpkStartFrom.ValueNullable = ((object)(new System.DateTime(2010, 10, 18, 0, 0, 0, 0)));
            this.tpkStartFrom.ValueChanged += new System.EventHandler(this.tpkStartFrom_ValueChanged);
            // 
            // buttonSpecAny4
            // 
            resources.ApplyResources(this.buttonSpecAny4, "buttonSpecAny4");
            this.buttonSpecAny4.Image = global::AudioLogger.Client.Properties.Resources.Delete_1__fade12;
            this.buttonSpecAny4.ImageStates.ImagePressed = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny4.ImageStates.ImageTracking = global::AudioLogger.Client.Properties.Resources.Delete_1_12;
            this.buttonSpecAny4.UniqueName = "E296AD3C1C7947D6BB96A02A722BC46F";
            this.buttonSpecAny4.Click += new System.EventHandler(this.buttonSpecAny_Click);
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecAny[] {
            this.buttonSpecAny1});
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // buttonSpecAny1
            // 
            resources.ApplyResources(this.buttonSpecAny1, "buttonSpecAny1");
            this.buttonSpecAny1.Image = global::AudioLogger.Client.Properties.Resources.Delete_1__fade;
            this.buttonSpecAny1.ImageStates.ImagePressed = global::AudioLogger.Client.Properties.Resources.Delete_1_;
            this.buttonSpecAny1.ImageStates.ImageTracking = global::AudioLogger.Client.Properties.Resources.Delete_1_;
            this.buttonSpecAny1.UniqueName = "03BB86BF4934410826BFF5E7AF2F03DE";
            this.buttonSpecAny1.Click += new System.EventHandler(this.buttonSpecAny1_Click);
            // 
            // chkCompleteData
            // 
            resources.ApplyResources(this.chkCompleteData, "chkCompleteData");
            this.chkCompleteData.Checked = true;
            this.chkCompleteData.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.chkCompleteData.Name = "chkCompleteData";
            this.chkCompleteData.ThreeState = true;
            this.chkCompleteData.Values.Text = resources.GetString("chkCompleteData.Values.Text");
            // 
            // kryptonLabel6
            // 
            resources.ApplyResources(this.kryptonLabel6, "kryptonLabel6");
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Values.Text = resources.GetString("kryptonLabel6.Values.Text");
            // 
            // kryptonLabel1
            // 
            resources.ApplyResources(this.kryptonLabel1, "kryptonLabel1");
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Values.Text = resources.GetString("kryptonLabel1.Values.Text");
            // 
            // dpkStartDate
            // 
            resources.ApplyResources(this.dpkStartDate, "dpkStartDate");
            this.dpkStartDate.Name = "dpkStartDate";
            // 
            // kryptonLabel2
            // 
            resources.ApplyResources(this.kryptonLabel2, "kryptonLabel2");
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Values.Text = resources.GetString("kryptonLabel2.Values.Text");
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonLabel8);
            this.kryptonPanel1.Controls.Add(this.label1);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Controls.Add(this.kryptonHeaderGroup1);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            // 
            // kryptonLabel8
            // 
            resources.ApplyResources(this.kryptonLabel8, "kryptonLabel8");
            this.kryptonLabel8.Name = "kryptonLabel8";
            this.kryptonLabel8.Values.Text = resources.GetString("kryptonLabel8.Values.Text");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Name = "label1";
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge2);
            this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge1);
            this.kryptonPanel2.Controls.Add(this.btnSearch);
            this.kryptonPanel2.Controls.Add(this.btnCancel);
            this.kryptonPanel2.Controls.Add(this.olv);
            this.kryptonPanel2.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.kryptonPanel2, "kryptonPanel2");
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PanelBackStyle = (ComponentFactory.Krypton.Toolkit.PaletteBackStyle)58;
            // 
            // kryptonBorderEdge2
            // 
            resources.ApplyResources(this.kryptonBorderEdge2, "kryptonBorderEdge2");
            this.kryptonBorderEdge2.BorderStyle = (ComponentFactory.Krypton.Toolkit.PaletteBorderStyle)46;
            this.kryptonBorderEdge2.Name = "kryptonBorderEdge2";
            // 
            // kryptonBorderEdge1
            // 
            resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
            this.kryptonBorderEdge1.BorderStyle = (ComponentFactory.Krypton.Toolkit.PaletteBorderStyle)46;
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Values.Text = resources.GetString("btnSearch.Values.Text");
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            // 
            // olv
            // 
            this.olv.AllColumns.Add(this.olvColTitle);
            this.olv.AllColumns.Add(this.olvColFrom);
            this.olv.AllColumns.Add(this.olvColTo);
            this.olv.AllColumns.Add(this.olvColInsufficientData);
            this.olv.AllColumns.Add(this.olvColAutoRebuilt);
            this.olv.AllColumns.Add(this.olvColStatus);
            this.olv.AllColumns.Add(this.olvColumn1);
            this.olv.CellEditActivation = BrightIdeasSoftware.ObjectListView.CellEditActivateMode.DoubleClick;
            this.olv.CheckBoxes = true;
            this.olv.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColTitle,
            this.olvColFrom,
            this.olvColTo,
            this.olvColInsufficientData,
            this.olvColAutoRebuilt,
            this.olvColStatus,
            this.olvColumn1});
            this.olv.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.olv, "olv");
            this.olv.FullRowSelect = true;
            this.olv.GridLines = true;
            this.olv.HeaderMaximumHeight = 50;
            this.olv.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.olv.HideSelection = false;
            this.olv.HighlightBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(216)))), ((int)(((byte)(108)))));
            this.olv.HighlightForegroundColor = System.Drawing.Color.Black;
            this.olv.HyperlinkStyle = this.hyperlinkStyle1;
            this.olv.IsSearchOnSortColumn = false;
            this.olv.Name = "olv";
            this.olv.OwnerDraw = true;
            this.olv.RowHeight = 20;
            this.olv.SelectColumnsOnRightClick = false;
            this.olv.ShowGroups = false;
            this.olv.ShowImagesOnSubItems = true;
            this.olv.SmallImageList = this.imageList1;
            this.olv.UseCellFormatEvents = true;
            this.olv.UseCompatibleStateImageBehavior = false;
            this.olv.UseFiltering = true;
            this.olv.UseHyperlinks = true;
            this.olv.View = System.Windows.Forms.View.Details;
            this.olv.VirtualMode = true;
            this.olv.CellEditFinishing += new BrightIdeasSoftware.CellEditEventHandler(this.olv_CellEditFinishing);
            this.olv.CellEditStarting += new BrightIdeasSoftware.CellEditEventHandler(this.olv_CellEditStarting);
            this.olv.CellToolTipShowing += new System.EventHandler<BrightIdeasSoftware.ToolTipShowingEventArgs>(this.olv_CellToolTipShowing);
            this.olv.HyperlinkClicked += new System.EventHandler<BrightIdeasSoftware.HyperlinkClickedEventArgs>(this.olv_HyperlinkClicked);
            this.olv.IsHyperlink += new System.EventHandler<BrightIdeasSoftware.IsHyperlinkEventArgs>(this.olv_IsHyperlink);
            this.olv.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.olv_ItemCheck);
            this.olv.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.olv_ItemChecked);
            // 
            // olvColTitle
            // 
            this.olvColTitle.AspectName = "";
            this.olvColTitle.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColTitle.IsEditable = false;
            this.olvColTitle.MinimumWidth = 20;
            resources.ApplyResources(this.olvColTitle, "olvColTitle");
            // 
            // olvColFrom
            // 
            this.olvColFrom.AspectName = "";
            this.olvColFrom.AspectToStringFormat = "";
            this.olvColFrom.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColFrom.IsEditable = false;
            this.olvColFrom.MaximumWidth = 65;
            this.olvColFrom.MinimumWidth = 65;
            resources.ApplyResources(this.olvColFrom, "olvColFrom");
            // 
            // olvColTo
            // 
            this.olvColTo.AspectName = "";
            this.olvColTo.AspectToStringFormat = "";
            this.olvColTo.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColTo.IsEditable = false;
            this.olvColTo.MaximumWidth = 65;
            this.olvColTo.MinimumWidth = 65;
            resources.ApplyResources(this.olvColTo, "olvColTo");
            // 
            // olvColInsufficientData
            // 
            resources.ApplyResources(this.olvColInsufficientData, "olvColInsufficientData");
            this.olvColInsufficientData.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColInsufficientData.IsEditable = false;
            this.olvColInsufficientData.IsHeaderVertical = true;
            this.olvColInsufficientData.MaximumWidth = 48;
            this.olvColInsufficientData.MinimumWidth = 48;
            this.olvColInsufficientData.WordWrap = true;
            // 
            // olvColAutoRebuilt
            // 
            this.olvColAutoRebuilt.AspectName = "DownloadFromAutorebuild";
            resources.ApplyResources(this.olvColAutoRebuilt, "olvColAutoRebuilt");
            this.olvColAutoRebuilt.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColAutoRebuilt.MaximumWidth = 85;
            this.olvColAutoRebuilt.MinimumWidth = 85;
            // 
            // olvColStatus
            // 
            this.olvColStatus.AspectName = "";
            this.olvColStatus.HeaderTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.olvColStatus.Hyperlink = true;
            this.olvColStatus.IsEditable = false;
            this.olvColStatus.MaximumWidth = 120;
            this.olvColStatus.MinimumWidth = 120;
            resources.ApplyResources(this.olvColStatus, "olvColStatus");
            // 
            // olvColumn1
            // 
            this.olvColumn1.FillsFreeSpace = true;
            this.olvColumn1.IsEditable = false;
            resources.ApplyResources(this.olvColumn1, "olvColumn1");
            // 
            // hyperlinkStyle1
            // 
            cellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            cellStyle1.ForeColor = System.Drawing.Color.Blue;
            this.hyperlinkStyle1.Normal = cellStyle1;
            cellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            cellStyle2.FontStyle = System.Drawing.FontStyle.Underline;
            this.hyperlinkStyle1.Over = cellStyle2;
            this.hyperlinkStyle1.OverCursor = System.Windows.Forms.Cursors.Hand;
            cellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            cellStyle3.ForeColor = System.Drawing.Color.Blue;
            this.hyperlinkStyle1.Visited = cellStyle3;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "NotValid.png");
            this.imageList1.Images.SetKeyName(1, "tick16.png");
            this.imageList1.Images.SetKeyName(2, "Delete16.png");
            this.imageList1.Images.SetKeyName(3, "alert16.png");
            this.imageList1.Images.SetKeyName(4, "hourglass.png");
            this.imageList1.Images.SetKeyName(5, "pause.png");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButton1,
            this.toolStrExpandAll,
            this.toolStrCollapseAll,
            this.toolStripSeparator2,
            this.toolStrRebuild,
            this.toolStrStopRebuild,
            this.toolStripSeparator3,
            this.toolStrClearQuickSearch,
            this.txtQuickSearch,
            this.toolStripLabel1});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrSelectAll,
            this.toolStrSelectIncomplete,
            this.toolStrSelectComplete,
            this.toolStripSeparator1,
            this.toolStrUnselectIncompletes,
            this.toolStrSelectInverse,
            this.toolStrClearSelection});
            resources.ApplyResources(this.toolStripSplitButton1, "toolStripSplitButton1");
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            // 
            // toolStrSelectAll
            // 
            this.toolStrSelectAll.Name = "toolStrSelectAll";
            resources.ApplyResources(this.toolStrSelectAll, "toolStrSelectAll");
            this.toolStrSelectAll.Click += new System.EventHandler(this.toolStrSelectAll_Click);
            // 
            // toolStrSelectIncomplete
            // 
            this.toolStrSelectIncomplete.Name = "toolStrSelectIncomplete";
            resources.ApplyResources(this.toolStrSelectIncomplete, "toolStrSelectIncomplete");
            this.toolStrSelectIncomplete.Click += new System.EventHandler(this.toolStrSelectIncomplete_Click);
            // 
            // toolStrSelectComplete
            // 
            this.toolStrSelectComplete.Name = "toolStrSelectComplete";
            resources.ApplyResources(this.toolStrSelectComplete, "toolStrSelectComplete");
            this.toolStrSelectComplete.Click += new System.EventHandler(this.toolStrSelectComplete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStrUnselectIncompletes
            // 
            this.toolStrUnselectIncompletes.Name = "toolStrUnselectIncompletes";
            resources.ApplyResources(this.toolStrUnselectIncompletes, "toolStrUnselectIncompletes");
            this.toolStrUnselectIncompletes.Click += new System.EventHandler(this.toolStrUnselectIncompletes_Click);
            // 
            // toolStrSelectInverse
            // 
            this.toolStrSelectInverse.Name = "toolStrSelectInverse";
            resources.ApplyResources(this.toolStrSelectInverse, "toolStrSelectInverse");
            this.toolStrSelectInverse.Click += new System.EventHandler(this.toolStrSelectInverse_Click);
            // 
            // toolStrClearSelection
            // 
            this.toolStrClearSelection.Name = "toolStrClearSelection";
            resources.ApplyResources(this.toolStrClearSelection, "toolStrClearSelection");
            this.toolStrClearSelection.Click += new System.EventHandler(this.toolStrClearSelection_Click);
            // 
            // toolStrExpandAll
            // 
            this.toolStrExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStrExpandAll, "toolStrExpandAll");
            this.toolStrExpandAll.Name = "toolStrExpandAll";
            this.toolStrExpandAll.Click += new System.EventHandler(this.toolStrExpandAll_Click);
            // 
            // toolStrCollapseAll
            // 
            this.toolStrCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStrCollapseAll, "toolStrCollapseAll");
            this.toolStrCollapseAll.Name = "toolStrCollapseAll";
            this.toolStrCollapseAll.Click += new System.EventHandler(this.toolStrCollapseAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStrRebuild
            // 
            this.toolStrRebuild.Image = global::AudioLogger.Client.Properties.Resources.Extract;
            resources.ApplyResources(this.toolStrRebuild, "toolStrRebuild");
            this.toolStrRebuild.Name = "toolStrRebuild";
            this.toolStrRebuild.Click += new System.EventHandler(this.toolStrRebuild_Click);
            // 
            // toolStrStopRebuild
            // 
            resources.ApplyResources(this.toolStrStopRebuild, "toolStrStopRebuild");
            this.toolStrStopRebuild.Name = "toolStrStopRebuild";
            this.toolStrStopRebuild.Click += new System.EventHandler(this.toolStrStopRebuild_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStrClearQuickSearch
            // 
            this.toolStrClearQuickSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStrClearQuickSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStrClearQuickSearch, "toolStrClearQuickSearch");
            this.toolStrClearQuickSearch.Image = global::AudioLogger.Client.Properties.Resources.Delete_1_;
            this.toolStrClearQuickSearch.Name = "toolStrClearQuickSearch";
            // 
            // txtQuickSearch
            // 
            this.txtQuickSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.txtQuickSearch.Name = "txtQuickSearch";
            resources.ApplyResources(this.txtQuickSearch, "txtQuickSearch");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // headerFormatStyle1
            // 
            headerStateStyle1.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.headerFormatStyle1.Hot = headerStateStyle1;
            headerStateStyle2.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.headerFormatStyle1.Normal = headerStateStyle2;
            headerStateStyle3.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.headerFormatStyle1.Pressed = headerStateStyle3;
            // 
            // buttonSpecAny2
            // 
            resources.ApplyResources(this.buttonSpecAny2, "buttonSpecAny2");
            this.buttonSpecAny2.UniqueName = "3259588CA2144A5702AB41DDA21B3E1B";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // buttonSpecAny3
            // 
            resources.ApplyResources(this.buttonSpecAny3, "buttonSpecAny3");
            this.buttonSpecAny3.ImageStates.ImagePressed = ((System.Drawing.Image)(resources.GetObject("buttonSpecAny3.ImageStates.ImagePressed")));
            this.buttonSpecAny3.ImageStates.ImageTracking = ((System.Drawing.Image)(resources.GetObject("buttonSpecAny3.ImageStates.ImageTracking")));
            this.buttonSpecAny3.UniqueName = "8E2295C6D1384A3251BFEB9F975DC44C";
            // 
            // DetailListForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "DetailListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.kryptonHeaderGroup1.Panel.ResumeLayout(false);
            this.kryptonHeaderGroup1.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonHeaderGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAdvanceSearch)).EndInit();
            this.pnlAdvanceSearch.ResumeLayout(false);
            this.pnlAdvanceSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olv)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkCompleteData;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtName;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker tpkEndTo;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker tpkStartTo;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker dpkEndDate;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker tpkEndFrom;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker tpkStartFrom;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel7;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel5;
        private ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker dpkStartDate;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel6;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel4;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny2;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny3;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny1;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny5;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny4;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny7;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecAny buttonSpecAny6;
        private BrightIdeasSoftware.TreeListView olv;
        private BrightIdeasSoftware.OLVColumn olvColTitle;
        private BrightIdeasSoftware.OLVColumn olvColFrom;
        private BrightIdeasSoftware.OLVColumn olvColTo;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton1;
        private System.Windows.Forms.ToolStripMenuItem toolStrSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStrSelectIncomplete;
        private System.Windows.Forms.ToolStripMenuItem toolStrSelectComplete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStrUnselectIncompletes;
        private System.Windows.Forms.ToolStripMenuItem toolStrSelectInverse;
        private System.Windows.Forms.ToolStripMenuItem toolStrClearSelection;
        private System.Windows.Forms.ToolStripButton toolStrExpandAll;
        private System.Windows.Forms.ToolStripButton toolStrCollapseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStrRebuild;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStrClearQuickSearch;
        private System.Windows.Forms.ToolStripTextBox txtQuickSearch;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.Label label1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel8;
        private BrightIdeasSoftware.OLVColumn olvColInsufficientData;
        private BrightIdeasSoftware.OLVColumn olvColStatus;
        private BrightIdeasSoftware.HeaderFormatStyle headerFormatStyle1;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColAutoRebuilt;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ImageList imageList1;
        private BrightIdeasSoftware.HyperlinkStyle hyperlinkStyle1;
        private System.Windows.Forms.ToolStripButton toolStrStopRebuild;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kryptonHeaderGroup1;
        private ComponentFactory.Krypton.Toolkit.KryptonBorderEdge kryptonBorderEdge2;
        private ComponentFactory.Krypton.Toolkit.KryptonBorderEdge kryptonBorderEdge1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSearch;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup btnAdvanceSearch;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel pnlAdvanceSearch;
    }
}
