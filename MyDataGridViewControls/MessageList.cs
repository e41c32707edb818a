/*
 * Shows messages in a read-only grid, with the most recently added first. Outside design mode the
 * constructor binds a BindingList of MessageListItem to the designer's binding source, and the
 * grid columns read that item's properties. Add inserts at the top, and RemoveAll drops items by
 * key while binding is suspended. CellFormatting turns each stored MessageIcon into an image. The
 * grid's colors follow the control's ForeColor and BackColor on load and on every later change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace MyDataGridViewControls {
    public partial class MessageList : UserControl {
        private readonly BindingList<MessageListItem> items;
        public MessageList() {
            InitializeComponent();

            TabStop=false;
              

            // In design mode items stays null, so Items also returns null there.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime) {
                items=new BindingList<MessageListItem>();

                messageListItemBindingSource.DataSource=items;
                // Mono does not resize the AllCells columns when the bound list changes.
                messageListItemBindingSource.ListChanged+=delegate {
                    // Only the visible AllCells columns are resized here: caption and context are
                    // hidden, and details fills the remaining width.
                    messageGrid.AutoResizeColumn(iconDataGridViewImageColumn.Index);
                    messageGrid.AutoResizeColumn(textDataGridViewTextBoxColumn.Index);
                };
            } // if not design time
        } // ctor

        public System.Collections.Generic.IList<MessageListItem> Items {
            get {
                return items;
            }
        } // Items

        public void RemoveAll(object key) {
            messageListItemBindingSource.SuspendBinding();
            try {
                // Matches are collected first because removing from the BindingList while
                // enumerating it with foreach would throw InvalidOperationException.
                List<MessageListItem> itemsToRemove=new List<MessageListItem>();
                foreach (MessageListItem item in items) {
                    // Both sides are typed object, so this compares references: two separately
                    // boxed ints of 5 do not match.
                    if (item.Key==key) {
                        itemsToRemove.Add(item);
                    } // if
                } // foreach item
                foreach (MessageListItem deleteItem in itemsToRemove) {
                    items.Remove(deleteItem);
                } // foreach item to remove
            } finally {
                // The finally block resumes binding even if a removal throws.
                messageListItemBindingSource.ResumeBinding();
            } // try/finally
        } // RemoveAll

        public void Add(MessageIcon icon, string caption, string text, string context, string details, object key, object data, Image customIcon) {
            MessageListItem mItem=new MessageListItem();
            mItem.Icon=icon;
            mItem.Caption=caption;
            mItem.Text=text;
            mItem.Context=context;
            mItem.CustomIcon=customIcon;
            mItem.Details=details;
            mItem.Data=data;
            mItem.Key=key;
            // Inserting at index 0 raises ListChanged, which triggers the column resize wired up
            // in the constructor.
            Items.Insert(0, mItem);                
        } // Add

        private void messageGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            // i use this approach rather than a converter for the cases where we have a CustomIcon as data.
            // this allows for reduced complexity
            if (e.RowIndex>=0 && e.RowIndex<items.Count && e.ColumnIndex==iconDataGridViewImageColumn.Index) {
                // e.Value holds the raw Icon property, a boxed MessageIcon, until it is replaced
                // below.
                MessageIcon icon =(MessageIcon) e.Value;
                if (icon==MessageIcon.Custom) {
                    e.Value=items[e.RowIndex].CustomIcon;
                } else {
                    e.Value=MessageListIconFactory.GetIconImage(icon);
                } // if custom or not
                // Without this flag the grid would try to convert the enum value to an image by
                // itself.
                e.FormattingApplied=true;
            } // if icon field
        } // oCF

        protected override void OnLoad(EventArgs e) {
            SetGridColors();
            base.OnLoad(e);
        } // OnLoad

        private void SetGridColors() {
            messageGrid.ForeColor=ForeColor;
            messageGrid.BackgroundColor=BackColor;
            messageGrid.BackColor=BackColor;
            messageGrid.DefaultCellStyle.BackColor=BackColor;
            messageGrid.DefaultCellStyle.SelectionBackColor=BackColor;
            // This replaces the Gainsboro alternating row color set by the designer, so all rows
            // share BackColor.
            messageGrid.AlternatingRowsDefaultCellStyle.BackColor=BackColor;
            // Setting the selection colors equal to the normal colors makes a selected row look
            // the same as the others.
            messageGrid.AlternatingRowsDefaultCellStyle.SelectionBackColor=BackColor;

            messageGrid.DefaultCellStyle.ForeColor=ForeColor;
            messageGrid.DefaultCellStyle.SelectionForeColor=ForeColor;
            messageGrid.AlternatingRowsDefaultCellStyle.ForeColor=ForeColor;
            messageGrid.AlternatingRowsDefaultCellStyle.SelectionForeColor=ForeColor;
        } // SetGridColors

        protected override void OnBackColorChanged(EventArgs e) {
            SetGridColors();
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e) {
            SetGridColors();
            base.OnForeColorChanged(e);
        } // OnForeColorChanged
    } // MessageList
} // namespace
