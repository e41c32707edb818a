using System;
using System.ComponentModel;
using System.Windows.Forms;
using AudioLogger.Client.Properties;
using AudioLogger.Common;
using MultiLang;

namespace AudioLogger.Client
{
    partial class BaseForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
            this.pnlContent = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.pnlFooter = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.pnlErrorHint = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.picXBox = new System.Windows.Forms.PictureBox();
            this.lnkShowErrors = new ComponentFactory.Krypton.Toolkit.KryptonLinkLabel();
            this.lblX1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblX2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblX3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.btnOk = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonBorderEdge1 = new ComponentFactory.Krypton.Toolkit.KryptonBorderEdge();
            this.validationProvider1 = new Galrovel.Common.Validation.ValidationProvider(this.components);
            this.customErrorProvider1 = new AudioLogger.Client.CustomErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pnlContent)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFooter)).BeginInit();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlErrorHint)).BeginInit();
            this.pnlErrorHint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picXBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customErrorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlFooter);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            this.pnlContent.Name = "pnlContent";
            // 
            // pnlFooter
            // 
            this.pnlFooter.Controls.Add(this.pnlErrorHint);
            this.pnlFooter.Controls.Add(this.btnOk);
            this.pnlFooter.Controls.Add(this.btnCancel);
            this.pnlFooter.Controls.Add(this.kryptonBorderEdge1);
            resources.ApplyResources(this.pnlFooter, "pnlFooter");
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.HeaderPrimary;
            // 
            // pnlErrorHint
            // 
            resources.ApplyResources(this.pnlErrorHint, "pnlErrorHint");
            this.pnlErrorHint.Controls.Add(this.picXBox);
            this.pnlErrorHint.Controls.Add(this.lnkShowErrors);
            this.pnlErrorHint.Controls.Add(this.lblX1);
            this.pnlErrorHint.Controls.Add(this.lblX2);
            this.pnlErrorHint.Controls.Add(this.lblX3);
            this.pnlErrorHint.Name = "pnlErrorHint";
            this.pnlErrorHint.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.HeaderPrimary;
            // 
            // picXBox
            // 
            this.picXBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picXBox, "picXBox");
            this.picXBox.Name = "picXBox";
            this.picXBox.TabStop = false;
            // 
            // lnkShowErrors
            // 
            resources.ApplyResources(this.lnkShowErrors, "lnkShowErrors");
            this.lnkShowErrors.Name = "lnkShowErrors";
            this.lnkShowErrors.StateCommon.Padding = new System.Windows.Forms.Padding(0);
            this.lnkShowErrors.Values.Text = resources.GetString("lnkShowErrors.Values.Text");
            this.lnkShowErrors.LinkClicked += new System.EventHandler(this.lnkShowErrors_LinkClicked);
            // 
            // lblX1
            // 
            resources.ApplyResources(this.lblX1, "lblX1");
            this.lblX1.Name = "lblX1";
            this.lblX1.Values.Text = resources.GetString("lblX1.Values.Text");
            // 
            // lblX2
            // 
            resources.ApplyResources(this.lblX2, "lblX2");
            this.lblX2.Name = "lblX2";
            this.lblX2.Values.Text = resources.GetString("lblX2.Values.Text");
            // 
            // lblX3
            // 
            resources.ApplyResources(this.lblX3, "lblX3");
            this.lblX3.Name = "lblX3";
            this.lblX3.Values.Text = resources.GetString("lblX3.Values.Text");
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Values.Text = resources.GetString("btnOk.Values.Text");
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Values.Text = resources.GetString("btnCancel.Values.Text");
            // 
            // kryptonBorderEdge1
            // 
            this.kryptonBorderEdge1.BorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ControlToolTip;
            resources.ApplyResources(this.kryptonBorderEdge1, "kryptonBorderEdge1");
            this.kryptonBorderEdge1.Name = "kryptonBorderEdge1";
            // 
            // validationProvider1
            // 
            this.validationProvider1.ContainerControl = this;
            // 
            // customErrorProvider1
            // 
            this.customErrorProvider1.ContainerControl = this;
            // 
            // BaseForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlContent);
            this.Name = "BaseForm";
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
            this.ResumeLayout(false);

        }

        #endregion
    }
}
