/*
 * Provides the in-cell editor for a DataGridView column holding a folder path: a text box where
 * the path is typed, plus a button that fills the box from a folder browser dialog. The grid gives
 * the control its owning grid, row and value through the editing properties, and reads the text
 * box back as the formatted value. Every text change sets the changed flag and marks the grid's
 * current cell dirty, so the grid must be assigned before any edit. EditingControlWantsInputKey
 * decides which navigation keys stay in the text box and which go to the grid.
 */
namespace AudioLogger.Client
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ComponentFactory.Krypton.Toolkit;

    public class DataGridViewPathCellEditor : UserControl, IDataGridViewEditingControl
    {
        private KryptonButton btnEllipse;
        private IContainer components = null;
        private DataGridView grid;
        private FolderBrowserDialog folderBrowserDialog1;
        private KryptonTextBox txtPath;
        private int row;
        /// <summary>
        /// Set by every text change and reset only through EditingControlValueChanged; it also
        /// decides whether page keys stay in the editor.
        /// </summary>
        private bool valueChanged;

        public DataGridViewPathCellEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Left empty, so the grid's cell style has no effect and the designer settings decide how
        /// the editor looks.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        private void btnEllipse_Click(object sender, EventArgs e)
        {
            // A cancelled dialog leaves the path unchanged; otherwise the new text raises
            // TextChanged and marks the cell dirty.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.Cancel)
                return;

            this.txtPath.Text = this.folderBrowserDialog1.SelectedPath;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returning true keeps the key in the text box; a case that breaks falls through to the
        /// last line.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                    // Left-to-right text hands Left to the grid only when the caret sits at
                    // position 0 with no selection. For "C:\x" with the caret at 0 the case
                    // breaks; with the caret at 2 the editor keeps the key.
                    if (((this.txtPath.RightToLeft != RightToLeft.No) || ((this.txtPath.SelectionLength == 0) && (this.txtPath.SelectionStart == 0)))
                        && ((this.txtPath.RightToLeft != RightToLeft.Yes) || ((this.txtPath.SelectionLength == 0) && (this.txtPath.SelectionStart == this.txtPath.Text.Length))))
                    {
                        break;
                    }
                    return true;

                case Keys.Up:
                    if ((this.Text.IndexOf("\r\n") < 0) || ((this.txtPath.SelectionStart + this.txtPath.SelectionLength) < this.txtPath.Text.IndexOf("\r\n")))
                    {
                        break;
                    }
                    return true;

                case Keys.Right:
                    // Right is the mirror case: it goes to the grid only when the caret is at the
                    // end with nothing selected.
                    if (((this.txtPath.RightToLeft != RightToLeft.No) || ((this.txtPath.SelectionLength == 0) && (this.txtPath.SelectionStart == this.txtPath.Text.Length)))
                        && ((this.RightToLeft != RightToLeft.Yes) || ((this.txtPath.SelectionLength == 0) && (this.txtPath.SelectionStart == 0))))
                    {
                        break;
                    }
                    return true;

                case Keys.Home:
                case Keys.End:
                    // After PrepareEditingControlForEdit selects all the text, Home and End go to
                    // the grid; any other selection keeps them.
                    if (this.txtPath.SelectionLength != this.txtPath.Text.Length)
                    {
                        return true;
                    }
                    break;

                case Keys.Prior:
                case Keys.Next:
                    if (!this.valueChanged)
                    {
                        break;
                    }
                    return true;

                case Keys.Delete:
                    // Delete goes to the grid only when nothing is selected and the caret is at
                    // the end, where there is nothing left to delete.
                    if ((this.txtPath.SelectionLength <= 0) && !(this.txtPath.SelectionStart < this.txtPath.Text.Length))
                    {
                        break;
                    }
                    return true;

                case Keys.Down:
                {
                    // The selection end is where the search for a following line break starts.
                    int num = this.txtPath.SelectionStart + this.txtPath.SelectionLength;
                    if (this.txtPath.Text.IndexOf("\r\n", num) == -1)
                    {
                        break;
                    }
                    return true;
                }
                case Keys.Return:
                    // Only Shift+Enter, with no Ctrl or Alt, on a multiline box that accepts
                    // Return stays in the editor.
                    if ((((keyData & (Keys.Shift | Keys.Control | Keys.Alt)) != Keys.Shift) || !this.txtPath.Multiline) || !this.txtPath.AcceptsReturn)
                    {
                        break;
                    }
                    return true;
            }
            // For any other key, the editor claims the key only when the grid does not want it.
            return !dataGridViewWantsInputKey;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DataGridViewPathCellEditor));
            this.btnEllipse = new KryptonButton();
            this.txtPath = new KryptonTextBox();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.SuspendLayout();
            manager.ApplyResources(this.btnEllipse, "btnEllipse");
            this.btnEllipse.Name = "btnEllipse";
            this.btnEllipse.StateCommon.Content.LongText.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.btnEllipse.StateCommon.Content.Padding = new Padding(0);
            this.btnEllipse.StateCommon.Content.ShortText.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnEllipse.Values.Text = manager.GetString("btnEllipse.Values.Text");
            this.btnEllipse.Click += new EventHandler(this.btnEllipse_Click);
            this.txtPath.BackColor = Color.White;
            manager.ApplyResources(this.txtPath, "txtPath");
            this.txtPath.Name = "txtPath";
            this.txtPath.StateCommon.Border.Draw = InheritBool.False;
            this.txtPath.StateCommon.Border.DrawBorders = PaletteDrawBorders.All;
            this.txtPath.StateCommon.Content.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtPath.StateCommon.Content.Padding = new Padding(0);
            this.txtPath.TextChanged += new EventHandler(this.txtPath_TextChanged);
            manager.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnEllipse);
            this.Name = "DataGridViewPathCellEditor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                return this.Cursor;
            }
        }

        public object EditingControlFormattedValue {
            get {
                return this.txtPath.Text;
            }
            set {
                // The value must not be null, because ToString is called on it directly.
                this.txtPath.Text = value.ToString();
            }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return this.grid; }
            set { this.grid = value; }
        }

        public int EditingControlRowIndex
        {
            get { return this.row; }
            set { this.row = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return this.valueChanged; }
            set { this.valueChanged = value; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return txtPath.Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            this.txtPath.Focus();
            this.txtPath.SelectAll();
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            this.valueChanged = true;
            // The grid must already be set through EditingControlDataGridView, or this call has no
            // grid to notify.
            this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

    }
}
