using System;
using System.Windows.Forms;
using System.Drawing.Text;

namespace AudioLogger.Client
{
    public class DataGridViewPathCell : DataGridViewTextBoxCell
    {
        public override Type EditType
        {
            get
            {
                return typeof(DataGridViewPathCellEditor);
            }
        }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The text box cell's base is not called: Mono's puts its own text box in as the grid's
            // editor. EditType makes the grid create this editor type, so the cast is expected to
            // succeed; Mono names the grid to it only after this call, so it is named here.
            DataGridViewPathCellEditor ctl = DataGridView.EditingControl as DataGridViewPathCellEditor;
            ctl.EditingControlDataGridView = DataGridView;
            // A null cell value opens as empty text rather than failing on ToString.
            ctl.EditingControlFormattedValue = (Value == null ? string.Empty : Value.ToString());
        }
    }

    public class DataGridViewPathColumn : DataGridViewTextBoxColumn
    {
        /// <summary>
        /// Every new column uses a path cell as its template, so its rows get the path editor.
        /// </summary>
        private DataGridViewTextBoxCell cell = new DataGridViewPathCell();

        public override DataGridViewCell CellTemplate
        {
            get
            {
                return cell;
            }
            set
            {
                // Setting a template that is not a text box cell throws an invalid cast exception.
                cell = (DataGridViewTextBoxCell)value;
            }
        }
    }
    
}
