namespace AudioLogger.Client
{
    partial class ExtractWitness
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtractWitness));
            this.groupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.pdpStart = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.btnRebuild = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.pdpEnd = new ComponentFactory.Krypton.Toolkit.KryptonDateTimePicker();
            this.groupBox2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.lblStatus = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.linkLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLinkLabel();
            this.btnExit = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1.Panel)).BeginInit();
            this.groupBox1.Panel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2.Panel)).BeginInit();
            this.groupBox2.Panel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            //
            // groupBox1.Panel
            //
            this.groupBox1.Panel.AccessibleDescription = null;
            this.groupBox1.Panel.AccessibleName = null;
            resources.ApplyResources(this.groupBox1.Panel, "groupBox1.Panel");
            this.groupBox1.Panel.BackgroundImage = null;
            this.groupBox1.Panel.Controls.Add(this.pdpStart);
            this.groupBox1.Panel.Controls.Add(this.btnRebuild);
            this.groupBox1.Panel.Controls.Add(this.label1);
            this.groupBox1.Panel.Controls.Add(this.label3);
            this.groupBox1.Panel.Controls.Add(this.pdpEnd);
            this.groupBox1.Panel.Font = null;
            this.groupBox1.Values.Description = resources.GetString("groupBox1.Values.Description");
            this.groupBox1.Values.Heading = resources.GetString("groupBox1.Values.Heading");
            this.groupBox1.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("groupBox1.Values.ImageTransparentColor")));
            //
            // pdpStart
            //
            this.pdpStart.AccessibleDescription = null;
            this.pdpStart.AccessibleName = null;
            resources.ApplyResources(this.pdpStart, "pdpStart");
            this.pdpStart.BackgroundImage = null;
            this.pdpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.pdpStart.Name = "pdpStart";
            this.pdpStart.ValueNullable = new System.DateTime(2009, 9, 22, 18, 31, 51, 875);
            //
            // btnRebuild
            //
            this.btnRebuild.AccessibleDescription = null;
            this.btnRebuild.AccessibleName = null;
            resources.ApplyResources(this.btnRebuild, "btnRebuild");
            this.btnRebuild.BackgroundImage = null;
            this.btnRebuild.Font = null;
            this.btnRebuild.Name = "btnRebuild";
            this.btnRebuild.Values.ExtraText = resources.GetString("btnRebuild.Values.ExtraText");
            this.btnRebuild.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnRebuild.Values.ImageTransparentColor")));
            this.btnRebuild.Values.Text = resources.GetString("btnRebuild.Values.Text");
            this.btnRebuild.Click += new System.EventHandler(this.btnRebuild_Click);
            //
            // label1
            //
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackgroundImage = null;
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.label1.Values.ExtraText = resources.GetString("label1.Values.ExtraText");
            this.label1.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("label1.Values.ImageTransparentColor")));
            this.label1.Values.Text = resources.GetString("label1.Values.Text");
            //
            // label3
            //
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackgroundImage = null;
            this.label3.Font = null;
            this.label3.Name = "label3";
            this.label3.Values.ExtraText = resources.GetString("label3.Values.ExtraText");
            this.label3.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("label3.Values.ImageTransparentColor")));
            this.label3.Values.Text = resources.GetString("label3.Values.Text");
            //
            // pdpEnd
            //
            this.pdpEnd.AccessibleDescription = null;
            this.pdpEnd.AccessibleName = null;
            resources.ApplyResources(this.pdpEnd, "pdpEnd");
            this.pdpEnd.BackgroundImage = null;
            this.pdpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.pdpEnd.Name = "pdpEnd";
            this.pdpEnd.ValueNullable = new System.DateTime(2009, 9, 22, 18, 31, 51, 890);
            //
            // groupBox2
            //
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            //
            // groupBox2.Panel
            //
            this.groupBox2.Panel.AccessibleDescription = null;
            this.groupBox2.Panel.AccessibleName = null;
            resources.ApplyResources(this.groupBox2.Panel, "groupBox2.Panel");
            this.groupBox2.Panel.BackgroundImage = null;
            this.groupBox2.Panel.Controls.Add(this.btnCancel);
            this.groupBox2.Panel.Controls.Add(this.lblStatus);
            this.groupBox2.Panel.Controls.Add(this.progressBar1);
            this.groupBox2.Panel.Controls.Add(this.linkLabel1);
            this.groupBox2.Panel.Font = null;
            this.groupBox2.Values.Description = resources.GetString("groupBox2.Values.Description");
            this.groupBox2.Values.Heading = resources.GetString("groupBox2.Values.Heading");
            this.groupBox2.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("groupBox2.Values.ImageTransparentColor")));
            //
            // btnCancel
            //
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.LowProfile;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.ExtraText = resources.GetString("btnCancel.Values.ExtraText");
            this.btnCancel.Values.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Values.Image")));
            this.btnCancel.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnCancel.Values.ImageTransparentColor")));
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // lblStatus
            //
            this.lblStatus.AccessibleDescription = null;
            this.lblStatus.AccessibleName = null;
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.BackgroundImage = null;
            this.lblStatus.Font = null;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Values.ExtraText = resources.GetString("lblStatus.Values.ExtraText");
            this.lblStatus.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("lblStatus.Values.ImageTransparentColor")));
            this.lblStatus.Values.Text = resources.GetString("lblStatus.Values.Text");
            //
            // progressBar1
            //
            this.progressBar1.AccessibleDescription = null;
            this.progressBar1.AccessibleName = null;
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.BackgroundImage = null;
            this.progressBar1.Font = null;
            this.progressBar1.MarqueeAnimationSpeed = 300;
            this.progressBar1.Name = "progressBar1";
            //
            // linkLabel1
            //
            this.linkLabel1.AccessibleDescription = null;
            this.linkLabel1.AccessibleName = null;
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.BackgroundImage = null;
            this.linkLabel1.Font = null;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Values.ExtraText = resources.GetString("linkLabel1.Values.ExtraText");
            this.linkLabel1.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("linkLabel1.Values.ImageTransparentColor")));
            this.linkLabel1.Values.Text = resources.GetString("linkLabel1.Values.Text");
            this.linkLabel1.LinkClicked += new System.EventHandler(this.linkLabel1_LinkClicked);
            //
            // btnExit
            //
            this.btnExit.AccessibleDescription = null;
            this.btnExit.AccessibleName = null;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.BackgroundImage = null;
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Font = null;
            this.btnExit.Name = "btnExit";
            this.btnExit.Values.ExtraText = resources.GetString("btnExit.Values.ExtraText");
            this.btnExit.Values.ImageTransparentColor = ((System.Drawing.Color)(resources.GetObject("btnExit.Values.ImageTransparentColor")));
            this.btnExit.Values.Text = resources.GetString("btnExit.Values.Text");
            //
            // backgroundWorker1
            //
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            //
            // kryptonPanel1
            //
            this.kryptonPanel1.AccessibleDescription = null;
            this.kryptonPanel1.AccessibleName = null;
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.BackgroundImage = null;
            this.kryptonPanel1.Controls.Add(this.groupBox2);
            this.kryptonPanel1.Controls.Add(this.groupBox1);
            this.kryptonPanel1.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel1.Font = null;
            this.kryptonPanel1.Name = "kryptonPanel1";
            //
            // kryptonPanel2
            //
            this.kryptonPanel2.AccessibleDescription = null;
            this.kryptonPanel2.AccessibleName = null;
            resources.ApplyResources(this.kryptonPanel2, "kryptonPanel2");
            this.kryptonPanel2.BackgroundImage = null;
            this.kryptonPanel2.Controls.Add(this.kryptonBorderEdge1);
            this.kryptonPanel2.Controls.Add(this.btnExit);
            this.kryptonPanel2.Font = null;
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelForm;
            //
            // kryptonBorderEdge1
            //
            this.kryptonBorderEdge1.AccessibleDescription = null;
            this.kryptonBorderEdge1.AccessibleName = null;
            resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
            this.kryptonBorderEdge1.BackgroundImage = null;
            this.kryptonBorderEdge1.BorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderSecondary;
            this.kryptonBorderEdge1.Font = null;
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            //
            // ExtractWitness
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtractWitness";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExtractWitness_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1.Panel)).EndInit();
            this.groupBox1.Panel.ResumeLayout(false);
            this.groupBox1.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2.Panel)).EndInit();
            this.groupBox2.Panel.ResumeLayout(false);
            this.groupBox2.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
