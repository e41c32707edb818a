namespace AudioLogger.Client
{
    partial class UserDetails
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDetails));
            this.groupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.label3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.txtFamily = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.cmbGender = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.label2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.groupBox2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.txtPassword = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.txtUsername = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.label4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.groupBox3 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblRoleInfo = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.label7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.label6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lstRadios = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.cmbRole = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).BeginInit();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).BeginInit();
            this.pnlErrorHint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picXBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.Panel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbGender)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.Panel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.Panel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRole)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.groupBox1);
            this.pnlContent.Controls.Add(this.groupBox2);
            this.pnlContent.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Controls.SetChildIndex(this.pnlFooter, 0);
            this.pnlContent.Controls.SetChildIndex(this.groupBox3, 0);
            this.pnlContent.Controls.SetChildIndex(this.groupBox2, 0);
            this.pnlContent.Controls.SetChildIndex(this.groupBox1, 0);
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
            resources.ApplyResources(this.lblX1, "lblX1");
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
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Panel.Controls.Add(this.label3);
            this.groupBox1.Panel.Controls.Add(this.txtName);
            this.groupBox1.Panel.Controls.Add(this.txtFamily);
            this.groupBox1.Panel.Controls.Add(this.cmbGender);
            this.groupBox1.Panel.Controls.Add(this.label2);
            this.groupBox1.Panel.Controls.Add(this.label1);
            this.groupBox1.Values.Heading = resources.GetString("groupBox1.Values.Heading");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Values.Text = resources.GetString("label3.Values.Text");
            // 
            // txtName
            // 
            this.txtName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "FirstName", true));
            this.customErrorProvider1.SetIconAlignment(this.txtName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtName.IconAlignment"))));
            this.customErrorProvider1.SetIconPadding(this.txtName, ((int)(resources.GetObject("txtName.IconPadding"))));
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(AudioLogger.Client.UIEntities.User);
            // 
            // txtFamily
            // 
            this.txtFamily.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LastName", true));
            this.customErrorProvider1.SetIconAlignment(this.txtFamily, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtFamily.IconAlignment"))));
            this.customErrorProvider1.SetIconPadding(this.txtFamily, ((int)(resources.GetObject("txtFamily.IconPadding"))));
            resources.ApplyResources(this.txtFamily, "txtFamily");
            this.txtFamily.Name = "txtFamily";
            // 
            // cmbGender
            // 
            this.cmbGender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGender.DropDownWidth = 121;
            this.cmbGender.FormattingEnabled = true;
            this.cmbGender.Items.AddRange(new object[] {
            resources.GetString("cmbGender.Items"),
            resources.GetString("cmbGender.Items1")});
            resources.ApplyResources(this.cmbGender, "cmbGender");
            this.cmbGender.Name = "cmbGender";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.Values.Text = resources.GetString("label2.Values.Text");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Values.Text = resources.GetString("label1.Values.Text");
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Panel.Controls.Add(this.txtPassword);
            this.groupBox2.Panel.Controls.Add(this.txtUsername);
            this.groupBox2.Panel.Controls.Add(this.label4);
            this.groupBox2.Panel.Controls.Add(this.label5);
            this.groupBox2.Values.Heading = resources.GetString("groupBox2.Values.Heading");
            // 
            // txtPassword
            // 
            this.txtPassword.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "Password", true));
            this.customErrorProvider1.SetIconAlignment(this.txtPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPassword.IconAlignment"))));
            this.customErrorProvider1.SetIconPadding(this.txtPassword, ((int)(resources.GetObject("txtPassword.IconPadding"))));
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // txtUsername
            // 
            this.txtUsername.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "UserName", true));
            this.customErrorProvider1.SetIconAlignment(this.txtUsername, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtUsername.IconAlignment"))));
            this.customErrorProvider1.SetIconPadding(this.txtUsername, ((int)(resources.GetObject("txtUsername.IconPadding"))));
            resources.ApplyResources(this.txtUsername, "txtUsername");
            this.txtUsername.Name = "txtUsername";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Values.Text = resources.GetString("label4.Values.Text");
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.label5.Values.Text = resources.GetString("label5.Values.Text");
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Panel.Controls.Add(this.pictureBox1);
            this.groupBox3.Panel.Controls.Add(this.lblRoleInfo);
            this.groupBox3.Panel.Controls.Add(this.label7);
            this.groupBox3.Panel.Controls.Add(this.label6);
            this.groupBox3.Panel.Controls.Add(this.lstRadios);
            this.groupBox3.Panel.Controls.Add(this.cmbRole);
            this.groupBox3.Values.Heading = resources.GetString("groupBox3.Values.Heading");
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblRoleInfo
            // 
            resources.ApplyResources(this.lblRoleInfo, "lblRoleInfo");
            this.lblRoleInfo.ForeColor = System.Drawing.Color.FromArgb(30, 57, 91);
            this.lblRoleInfo.Name = "lblRoleInfo";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.Values.Text = resources.GetString("label7.Values.Text");
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Values.Text = resources.GetString("label6.Values.Text");
            // 
            // lstRadios
            // 
            this.lstRadios.CheckBoxes = true;
            this.lstRadios.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lstRadios.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.lstRadios, "lstRadios");
            this.lstRadios.MultiSelect = false;
            this.lstRadios.Name = "lstRadios";
            this.lstRadios.UseCompatibleStateImageBehavior = false;
            this.lstRadios.View = System.Windows.Forms.View.Details;
            this.lstRadios.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstRadios_ItemChecked);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // cmbRole
            // 
            this.cmbRole.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRole.DropDownWidth = 125;
            this.cmbRole.FormattingEnabled = true;
            this.cmbRole.Items.AddRange(new object[] {
            resources.GetString("cmbRole.Items"),
            resources.GetString("cmbRole.Items1"),
            resources.GetString("cmbRole.Items2")});
            resources.ApplyResources(this.cmbRole, "cmbRole");
            this.cmbRole.Name = "cmbRole";
            this.cmbRole.SelectedIndexChanged += new System.EventHandler(this.cmbRole_SelectedIndexChanged);
            // 
            // UserDetails
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.VisibleChanged += new System.EventHandler(this.UserDetails_VisibleChanged);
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
            this.groupBox1.Panel.ResumeLayout(false);
            this.groupBox1.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbGender)).EndInit();
            this.groupBox2.Panel.ResumeLayout(false);
            this.groupBox2.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.Panel.ResumeLayout(false);
            this.groupBox3.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRole)).EndInit();
            this.ResumeLayout(false);
        }

        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox groupBox1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label1;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbGender;
        private System.Windows.Forms.ListView lstRadios;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label2;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtName;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtFamily;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox groupBox2;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtPassword;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtUsername;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label4;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label5;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox groupBox3;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label6;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cmbRole;
        private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel lblRoleInfo;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel label7;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.BindingSource bindingSource1;
    }
}
