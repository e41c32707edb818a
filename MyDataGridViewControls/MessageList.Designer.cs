namespace MyDataGridViewControls {
    partial class MessageList {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components=null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components!=null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components=new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1=new System.Windows.Forms.DataGridViewCellStyle();
            this.messageGrid=new CustomizedDataGridView();
            this.messageListItemBindingSource=new System.Windows.Forms.BindingSource(this.components);
            this.iconDataGridViewImageColumn=new System.Windows.Forms.DataGridViewImageColumn();
            this.customIconDataGridViewImageColumn=new System.Windows.Forms.DataGridViewImageColumn();
            this.captionDataGridViewTextBoxColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextDataGridViewTextBoxColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.textDataGridViewTextBoxColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.detailsDataGridViewTextBoxColumn=new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)this.messageGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageListItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // messageGrid
            // 
            this.messageGrid.AllowUserToAddRows=false;
            this.messageGrid.AllowUserToDeleteRows=false;
            dataGridViewCellStyle1.BackColor=System.Drawing.Color.Gainsboro;
            this.messageGrid.AlternatingRowsDefaultCellStyle=dataGridViewCellStyle1;
            this.messageGrid.AutoGenerateColumns=false;
            this.messageGrid.BackgroundColor=System.Drawing.SystemColors.Control;
            this.messageGrid.BorderStyle=System.Windows.Forms.BorderStyle.None;
            this.messageGrid.CellBorderStyle=System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.messageGrid.ColumnHeadersHeightSizeMode=System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.messageGrid.ColumnHeadersVisible=false;
            this.messageGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iconDataGridViewImageColumn,
            this.customIconDataGridViewImageColumn,
            this.captionDataGridViewTextBoxColumn,
            this.contextDataGridViewTextBoxColumn,
            this.textDataGridViewTextBoxColumn,
            this.detailsDataGridViewTextBoxColumn});
            this.messageGrid.DataSource=this.messageListItemBindingSource;
            this.messageGrid.Dock=System.Windows.Forms.DockStyle.Fill;
            this.messageGrid.Location=new System.Drawing.Point(0, 0);
            this.messageGrid.MultiSelect=false;
            this.messageGrid.Name="messageGrid";
            this.messageGrid.ReadOnly=true;
            this.messageGrid.RowHeadersVisible=false;
            this.messageGrid.SelectionMode=System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.messageGrid.Size=new System.Drawing.Size(646, 150);
            this.messageGrid.TabIndex=0;
            this.messageGrid.CellFormatting+=new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.messageGrid_CellFormatting);
            // 
            // messageListItemBindingSource
            // 
            this.messageListItemBindingSource.DataSource=typeof(MyDataGridViewControls.MessageListItem);
            // 
            // iconDataGridViewImageColumn
            // 
            this.iconDataGridViewImageColumn.AutoSizeMode=System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.iconDataGridViewImageColumn.DataPropertyName="Icon";
            this.iconDataGridViewImageColumn.HeaderText="";
            this.iconDataGridViewImageColumn.Name="iconDataGridViewImageColumn";
            this.iconDataGridViewImageColumn.ReadOnly=true;
            this.iconDataGridViewImageColumn.Resizable=System.Windows.Forms.DataGridViewTriState.True;
            this.iconDataGridViewImageColumn.SortMode=System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.iconDataGridViewImageColumn.Width=5;
            // 
            // customIconDataGridViewImageColumn
            // 
            this.customIconDataGridViewImageColumn.DataPropertyName="CustomIcon";
            this.customIconDataGridViewImageColumn.HeaderText="CustomIcon";
            this.customIconDataGridViewImageColumn.Name="customIconDataGridViewImageColumn";
            this.customIconDataGridViewImageColumn.ReadOnly=true;
            this.customIconDataGridViewImageColumn.Visible=false;
            // 
            // captionDataGridViewTextBoxColumn
            // 
            this.captionDataGridViewTextBoxColumn.AutoSizeMode=System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.captionDataGridViewTextBoxColumn.DataPropertyName="Caption";
            this.captionDataGridViewTextBoxColumn.HeaderText="Caption";
            this.captionDataGridViewTextBoxColumn.Name="captionDataGridViewTextBoxColumn";
            this.captionDataGridViewTextBoxColumn.ReadOnly=true;
            this.captionDataGridViewTextBoxColumn.Visible=false;
            this.captionDataGridViewTextBoxColumn.Width=5;
            // 
            // contextDataGridViewTextBoxColumn
            // 
            this.contextDataGridViewTextBoxColumn.AutoSizeMode=System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.contextDataGridViewTextBoxColumn.DataPropertyName="Context";
            this.contextDataGridViewTextBoxColumn.HeaderText="Context";
            this.contextDataGridViewTextBoxColumn.Name="contextDataGridViewTextBoxColumn";
            this.contextDataGridViewTextBoxColumn.ReadOnly=true;
            this.contextDataGridViewTextBoxColumn.Visible=false;
            this.contextDataGridViewTextBoxColumn.Width=5;
            // 
            // textDataGridViewTextBoxColumn
            // 
            this.textDataGridViewTextBoxColumn.AutoSizeMode=System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.textDataGridViewTextBoxColumn.DataPropertyName="Text";
            this.textDataGridViewTextBoxColumn.HeaderText="Text";
            this.textDataGridViewTextBoxColumn.Name="textDataGridViewTextBoxColumn";
            this.textDataGridViewTextBoxColumn.ReadOnly=true;
            this.textDataGridViewTextBoxColumn.Width=5;
            // 
            // detailsDataGridViewTextBoxColumn
            // 
            this.detailsDataGridViewTextBoxColumn.AutoSizeMode=System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.detailsDataGridViewTextBoxColumn.DataPropertyName="Details";
            this.detailsDataGridViewTextBoxColumn.HeaderText="Details";
            this.detailsDataGridViewTextBoxColumn.Name="detailsDataGridViewTextBoxColumn";
            this.detailsDataGridViewTextBoxColumn.ReadOnly=true;
            // 
            // MessageList
            // 
            this.AutoScaleDimensions=new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messageGrid);
            this.Name="MessageList";
            this.Size=new System.Drawing.Size(646, 150);
            ((System.ComponentModel.ISupportInitialize)(this.messageGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.messageListItemBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private CustomizedDataGridView messageGrid;
        private System.Windows.Forms.BindingSource messageListItemBindingSource;
        private System.Windows.Forms.DataGridViewImageColumn iconDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewImageColumn customIconDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn captionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn textDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn detailsDataGridViewTextBoxColumn;
    }
} 
