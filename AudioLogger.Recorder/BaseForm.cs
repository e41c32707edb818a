using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common.Validation;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// A dialog with a content panel and an OK/Cancel footer. OK validates the object the derived
    /// form names, shows the messages of a failed validation and keeps the dialog open; a valid
    /// object ends its edit and closes the dialog with OK.
    /// </summary>
    public class BaseForm : KryptonForm
    {
        protected KryptonPanel pnlContent;
        protected KryptonPanel pnlFooter;
        protected KryptonPanel pnlErrorHint;
        protected KryptonButton btnOk;
        protected KryptonButton btnCancel;
        protected ErrorProvider customErrorProvider1;
        private KryptonLabel lblErrorHint;
        private KryptonBorderEdge kryptonBorderEdge1;
        private IContainer components = null;

        public BaseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The object OK validates, or null to accept without validation; setting cancel keeps
        /// the dialog open.
        /// </summary>
        protected virtual IValidatable GetObjectToValidateBeforeAccept(ref bool cancel)
        {
            return null;
        }

        /// <summary>
        /// Order matters. A derived cancel stops before validation. The hint panel tracks the
        /// latest result. EndEdit runs only on a valid object that is IEditableObject.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            var cancel = false;
            var validatable = GetObjectToValidateBeforeAccept(ref cancel);
            if (cancel)
                return;
            if (validatable != null)
            {
                var results = validatable.Validate();
                pnlErrorHint.Visible = !results.IsValid;
                if (!results.IsValid)
                {
                    KryptonMessageBox.Show(this, results.GetAllMessages(), "Invalid Input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                var editable = validatable as IEditableObject;
                if (editable != null)
                    editable.EndEdit();
            }
            // Setting DialogResult closes the modal dialog with OK. Every path that returns
            // earlier leaves it open.
            DialogResult = DialogResult.OK;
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
            this.components = new System.ComponentModel.Container();
            this.pnlContent = new KryptonPanel();
            this.pnlFooter = new KryptonPanel();
            this.pnlErrorHint = new KryptonPanel();
            this.lblErrorHint = new KryptonLabel();
            this.btnOk = new KryptonButton();
            this.btnCancel = new KryptonButton();
            this.kryptonBorderEdge1 = new KryptonBorderEdge();
            this.customErrorProvider1 = new ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).BeginInit();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).BeginInit();
            this.pnlErrorHint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlFooter);
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Location = new Point(0, 0);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(400, 300);
            this.pnlContent.TabIndex = 0;
            // 
            // pnlFooter
            // 
            this.pnlFooter.Controls.Add(this.pnlErrorHint);
            this.pnlFooter.Controls.Add(this.btnOk);
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.Controls.Add(this.kryptonBorderEdge1);
            this.pnlFooter.Dock = DockStyle.Bottom;
            this.pnlFooter.Location = new Point(0, 251);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.PanelBackStyle = PaletteBackStyle.HeaderPrimary;
            this.pnlFooter.Size = new Size(400, 49);
            this.pnlFooter.TabIndex = 100;
            // 
            // pnlErrorHint
            // 
            this.pnlErrorHint.Controls.Add(this.lblErrorHint);
            this.pnlErrorHint.Location = new Point(12, 12);
            this.pnlErrorHint.Name = "pnlErrorHint";
            this.pnlErrorHint.Size = new Size(200, 25);
            this.pnlErrorHint.TabIndex = 2;
            this.pnlErrorHint.Visible = false;
            // 
            // lblErrorHint
            // 
            this.lblErrorHint.ForeColor = Color.DarkRed;
            this.lblErrorHint.Location = new Point(3, 4);
            this.lblErrorHint.Name = "lblErrorHint";
            this.lblErrorHint.Values.Text = "There are errors on the form.";
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(232, 12);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Values.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(313, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Values.Text = "Cancel";
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.BorderStyle = PaletteBorderStyle.HeaderPrimary;
            this.kryptonBorderEdge1.Dock = DockStyle.Top;
            this.kryptonBorderEdge1.Location = new Point(0, 0);
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            this.kryptonBorderEdge1.Size = new Size(400, 1);
            // 
            // customErrorProvider1
            // 
            this.customErrorProvider1.ContainerControl = this;
            // 
            // BaseForm
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 300);
            this.Controls.Add(this.pnlContent);
            this.Name = "BaseForm";
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).EndInit();
            this.pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).EndInit();
            this.pnlFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).EndInit();
            this.pnlErrorHint.ResumeLayout(false);
            this.pnlErrorHint.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
