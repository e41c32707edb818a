// Stand-in for ObjectListView's ObjectListView and TreeListView (BrightIdeasSoftware), which can't
// be had: a plain details ListView that shows a tree of model objects (roots, expandable
// children), with checks kept per model, a model filter, per-row and per-cell format events,
// images from the columns' image getters, hyperlink cells, cell tool tips and a cell editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, System.ComponentModel.ISupportInitialize
    {
        public enum CellEditActivateMode
        {
            None,
            SingleClick,
            DoubleClick,
            F2Only
        }

        public static readonly EditorRegistry EditorRegistry = new EditorRegistry();

        private readonly List<OLVColumn> allColumns = new List<OLVColumn>();
        private readonly ToolTip cellToolTip = new ToolTip();
        private IModelFilter modelFilter;
        private Control editor;
        private CellEditEventArgs editArgs;
        private string lastTip;
        private string emptyListMsg;

        /// <summary>Models checked; those shown indeterminate are kept apart.</summary>
        internal readonly HashSet<object> checkedModels = new HashSet<object>();
        internal readonly HashSet<object> indeterminateModels = new HashSet<object>();
        private bool syncingChecks;

        public ObjectListView()
        {
            View = View.Details;
            FullRowSelect = true;
        }

        public event CellEditEventHandler CellEditStarting;
        public event CellEditEventHandler CellEditFinishing;
        public event EventHandler<ToolTipShowingEventArgs> CellToolTipShowing;
        public event EventHandler<FormatRowEventArgs> FormatRow;
        public event EventHandler<FormatCellEventArgs> FormatCell;
        public event EventHandler<IsHyperlinkEventArgs> IsHyperlink;
        public event EventHandler<HyperlinkClickedEventArgs> HyperlinkClicked;

        public List<OLVColumn> AllColumns
        {
            get { return allColumns; }
        }

        public CellEditActivateMode CellEditActivation { get; set; }
        public int HeaderMaximumHeight { get; set; }
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }
        public HyperlinkStyle HyperlinkStyle { get; set; }
        public bool IsSearchOnSortColumn { get; set; }
        public int RowHeight { get; set; }
        public bool SelectColumnsOnRightClick { get; set; }
        public bool ShowImagesOnSubItems { get; set; }
        public bool UseCellFormatEvents { get; set; }
        public bool UseFiltering { get; set; }
        public bool UseHyperlinks { get; set; }

        /// <summary>Drawing is left to the ListView: the rows are real items.</summary>
        public new bool OwnerDraw { get; set; }

        /// <summary>The rows are real items, so the list is never virtual.</summary>
        public new bool VirtualMode { get; set; }

        public string EmptyListMsg
        {
            get { return emptyListMsg; }
            // The message is only stored; an empty list shows nothing here, unlike ObjectListView,
            // which draws this text over an empty list.
            set { emptyListMsg = value; base.Invalidate(); }
        }

        public IModelFilter ModelFilter
        {
            get { return modelFilter; }
            set { modelFilter = value; BuildList(); }
        }

        public IList CheckedObjects
        {
            get { return checkedModels.ToList(); }
        }

        public IList GetCheckedObjects()
        {
            return CheckedObjects;
        }

        public void CheckObject(object model)
        {
            SetCheck(model, CheckState.Checked);
        }

        public void UncheckObject(object model)
        {
            SetCheck(model, CheckState.Unchecked);
        }

        public void CheckIndeterminateObject(object model)
        {
            SetCheck(model, CheckState.Indeterminate);
        }

        private void SetCheck(object model, CheckState state)
        {
            if (model == null)
                return;
            checkedModels.Remove(model);
            indeterminateModels.Remove(model);
            if (state == CheckState.Checked)
                checkedModels.Add(model);
            else if (state == CheckState.Indeterminate)
                indeterminateModels.Add(model);
            OLVListItem item = FindItem(model);
            if (item == null)
                return;
            ShowCheck(item);
            // A check changed in code is announced like one made by the user.
            if (item.Checked != (state == CheckState.Checked))
                item.Checked = state == CheckState.Checked;
        }

        private void ShowCheck(OLVListItem item)
        {
            // An indeterminate model is shown only by grey text and an unchecked box, unlike
            // ObjectListView, which draws a three-state check box.
            item.ForeColor = indeterminateModels.Contains(item.RowObject) ? SystemColors.GrayText : ForeColor;
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            OLVListItem item = e.Item as OLVListItem;
            if (item != null && !syncingChecks)
            {
                if (item.Checked)
                {
                    indeterminateModels.Remove(item.RowObject);
                    checkedModels.Add(item.RowObject);
                }
                else if (checkedModels.Remove(item.RowObject))
                {
                    indeterminateModels.Remove(item.RowObject);
                }
                ShowCheck(item);
            }
            if (!syncingChecks)
                base.OnItemChecked(e);
        }

        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            if (!syncingChecks)
                base.OnItemCheck(e);
        }

        public void ClearCachedInfo()
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public virtual void ClearObjects()
        {
            Items.Clear();
        }

        public virtual void DiscardAllState()
        {
            checkedModels.Clear();
            indeterminateModels.Clear();
        }

        public void RefreshObjects(IList models)
        {
            foreach (object model in models)
            {
                OLVListItem item = FindItem(model);
                if (item != null)
                    FillItem(item, item.Index);
            }
        }

        /// <summary>
        /// Redraws with the models' current values.
        /// </summary>
        public new void Invalidate()
        {
            BeginUpdate();
            try
            {
                foreach (OLVListItem item in Items)
                    FillItem(item, item.Index);
            }
            finally
            {
                EndUpdate();
            }
            base.Invalidate();
        }

        internal OLVListItem FindItem(object model)
        {
            foreach (OLVListItem item in Items)
                if (Equals(item.RowObject, model))
                    return item;
            return null;
        }

        /// <summary>The models to show, in order, with their tree depth.</summary>
        internal virtual IEnumerable<KeyValuePair<object, int>> GetRows()
        {
            yield break;
        }

        internal bool PassesFilter(object model)
        {
            return !UseFiltering || modelFilter == null || modelFilter.Filter(model);
        }

        internal void BuildList()
        {
            BeginUpdate();
            syncingChecks = true;
            try
            {
                Items.Clear();
                foreach (KeyValuePair<object, int> row in GetRows())
                {
                    OLVListItem item = new OLVListItem(row.Key);
                    item.IndentCount = row.Value;
                    item.UseItemStyleForSubItems = false;
                    while (item.SubItems.Count < Columns.Count)
                        item.SubItems.Add(new OLVListSubItem());
                    item.Checked = checkedModels.Contains(row.Key);
                    Items.Add(item);
                    FillItem(item, item.Index);
                    ShowCheck(item);
                }
            }
            finally
            {
                syncingChecks = false;
                EndUpdate();
            }
            base.Invalidate();
        }

        private void FillItem(OLVListItem item, int displayIndex)
        {
            item.BackColor = BackColor;
            for (int i = 0; i < Columns.Count; i++)
            {
                OLVColumn column = Columns[i] as OLVColumn;
                ListViewItem.ListViewSubItem subItem = i == 0 ? item.SubItems[0] : item.SubItems[i];
                subItem.BackColor = BackColor;
                if (column == null)
                    continue;
                string text = column.GetStringValue(item.RowObject);
                if (i == 0)
                {
                    item.Text = text;
                    object image = column.GetImage(item.RowObject);
                    item.ImageIndex = image is int ? (int)image : -1;
                }
                else
                {
                    object image = ShowImagesOnSubItems ? column.GetImage(item.RowObject) : null;
                    // Sub items can't show images in a plain ListView: the image's key stands in.
                    if (image is int && (int)image >= 0 && SmallImageList != null && (int)image < SmallImageList.Images.Count)
                        text = "[" + SmallImageList.Images.Keys[(int)image].Replace(".png", string.Empty) + "] " + text;
                    subItem.Text = text;
                }
                if (UseHyperlinks && column.Hyperlink && IsHyperlink != null)
                {
                    IsHyperlinkEventArgs args = new IsHyperlinkEventArgs() { Item = item, Column = column, Text = text };
                    IsHyperlink(this, args);
                    // HyperlinkStyle is ignored and a link is always blue, unlike ObjectListView,
                    // which draws links with the style's settings.
                    subItem.ForeColor = args.Url != null ? Color.Blue : ForeColor;
                    if (subItem is OLVListSubItem)
                        ((OLVListSubItem)subItem).Url = args.Url;
                }
            }
            if (!UseCellFormatEvents)
                return;
            if (FormatRow != null)
                FormatRow(this, new FormatRowEventArgs() { ListView = this, Item = item, RowIndex = displayIndex, DisplayIndex = displayIndex });
            for (int i = 0; i < Columns.Count; i++)
            {
                if (i > 0)
                    item.SubItems[i].BackColor = item.BackColor;
                OLVListSubItem subItem = item.SubItems[i] as OLVListSubItem;
                if (FormatCell != null && Columns[i] is OLVColumn && subItem != null)
                    FormatCell(this, new FormatCellEventArgs() { ListView = this, Item = item, RowIndex = displayIndex, DisplayIndex = displayIndex, ColumnIndex = i, Column = (OLVColumn)Columns[i], SubItem = subItem });
            }
        }

        private bool HitCell(Point location, out OLVListItem item, out int columnIndex)
        {
            ListViewHitTestInfo hit = HitTest(location);
            item = hit.Item as OLVListItem;
            columnIndex = item == null || hit.SubItem == null ? -1 : item.SubItems.IndexOf(hit.SubItem);
            return item != null && columnIndex >= 0 && columnIndex < Columns.Count && Columns[columnIndex] is OLVColumn;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            OLVListItem item;
            int columnIndex;
            if (!HitCell(e.Location, out item, out columnIndex))
                return;
            OLVListSubItem subItem = item.SubItems[columnIndex] as OLVListSubItem;
            if (UseHyperlinks && subItem != null && subItem.Url != null && HyperlinkClicked != null)
            {
                HyperlinkClickedEventArgs args = new HyperlinkClickedEventArgs() { Item = item, Column = (OLVColumn)Columns[columnIndex], Url = (string)subItem.Url };
                // A click the handler leaves unhandled opens nothing here, unlike ObjectListView,
                // which starts the URL itself.
                HyperlinkClicked(this, args);
            }
            if (CellEditActivation == CellEditActivateMode.SingleClick)
                StartCellEdit(item, columnIndex);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            OLVListItem item;
            int columnIndex;
            if (CellEditActivation == CellEditActivateMode.DoubleClick && HitCell(e.Location, out item, out columnIndex))
                StartCellEdit(item, columnIndex);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            OLVListItem item;
            int columnIndex;
            string tip = null;
            if (HitCell(e.Location, out item, out columnIndex) && CellToolTipShowing != null)
            {
                ToolTipShowingEventArgs args = new ToolTipShowingEventArgs() { Item = item, Column = (OLVColumn)Columns[columnIndex] };
                CellToolTipShowing(this, args);
                tip = args.Text;
            }
            if (tip != lastTip)
            {
                lastTip = tip;
                cellToolTip.SetToolTip(this, tip);
            }
        }

        private void StartCellEdit(OLVListItem item, int columnIndex)
        {
            FinishCellEdit(true);
            OLVColumn column = (OLVColumn)Columns[columnIndex];
            if (!column.IsEditable)
                return;
            Control control = EditorRegistry.GetEditor(item.RowObject, column, column.GetValue(item.RowObject));
            if (control == null)
                return;
            CellEditEventArgs args = new CellEditEventArgs(column, control, item, columnIndex);
            if (CellEditStarting != null)
                CellEditStarting(this, args);
            if (args.Cancel)
                return;
            editor = args.Control;
            editArgs = args;
            Rectangle bounds = item.SubItems[columnIndex].Bounds;
            if (editor.Parent != this)
                editor.Parent = this;
            editor.Bounds = new Rectangle(bounds.X, bounds.Y, Math.Max(bounds.Width, 60), bounds.Height);
            editor.Visible = true;
            editor.BringToFront();
            editor.Leave += new EventHandler(editor_Leave);
            editor.KeyDown += new KeyEventHandler(editor_KeyDown);
            editor.Focus();
        }

        private void editor_Leave(object sender, EventArgs e)
        {
            FinishCellEdit(false);
        }

        private void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                FinishCellEdit(e.KeyCode == Keys.Escape);
        }

        private void FinishCellEdit(bool cancel)
        {
            if (editor == null)
                return;
            Control control = editor;
            CellEditEventArgs args = editArgs;
            editor = null;
            editArgs = null;
            control.Leave -= new EventHandler(editor_Leave);
            control.KeyDown -= new KeyEventHandler(editor_KeyDown);
            args.Cancel = cancel;
            // NewValue is never written back to the model, unlike ObjectListView, which stores the
            // edited value through the column unless the edit is cancelled.
            if (CellEditFinishing != null)
                CellEditFinishing(this, args);
            control.Visible = false;
            FillItem(args.ListViewItem, args.ListViewItem.Index);
        }
    }

    /// <summary>
    /// The tree: roots with their children (from ChildrenGetter) shown when expanded.
    /// </summary>
    public class TreeListView : ObjectListView
    {
        private IEnumerable roots = new object[0];
        private readonly HashSet<object> expanded = new HashSet<object>();

        public ChildrenGetterDelegate ChildrenGetter { get; set; }
        public CanExpandGetterDelegate CanExpandGetter { get; set; }

        public IEnumerable Roots
        {
            get { return roots; }
            set
            {
                roots = value ?? new object[0];
                BuildList();
            }
        }

        public void Expand(object model)
        {
            if (expanded.Add(model))
                BuildList();
        }

        private void Collapse(object model)
        {
            if (expanded.Remove(model))
                BuildList();
        }

        public void ExpandAll()
        {
            foreach (object root in roots)
                if (CanExpand(root))
                    expanded.Add(root);
            BuildList();
        }

        public void CollapseAll()
        {
            expanded.Clear();
            BuildList();
        }

        public override void ClearObjects()
        {
            roots = new object[0];
            base.ClearObjects();
        }

        public override void DiscardAllState()
        {
            expanded.Clear();
            base.DiscardAllState();
        }

        private bool CanExpand(object model)
        {
            return CanExpandGetter != null && ChildrenGetter != null && CanExpandGetter(model);
        }

        private IEnumerable<object> Children(object model)
        {
            return CanExpand(model) ? ChildrenGetter(model).Cast<object>() : Enumerable.Empty<object>();
        }

        /// <summary>
        /// A root stays when it or one of its children passes the filter; a child only when it
        /// passes.
        /// </summary>
        internal override IEnumerable<KeyValuePair<object, int>> GetRows()
        {
            foreach (object root in roots)
            {
                List<object> children = Children(root).Where(PassesFilter).ToList();
                if (!PassesFilter(root) && children.Count == 0)
                    continue;
                yield return new KeyValuePair<object, int>(root, 0);
                if (!expanded.Contains(root))
                    continue;
                // Only direct children of roots are shown, and children never expand, unlike
                // TreeListView, which nests to any depth.
                foreach (object child in children)
                    yield return new KeyValuePair<object, int>(child, 1);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            OLVListItem item = GetItemAt(e.X, e.Y) as OLVListItem;
            if (item != null && item.IndentCount == 0 && CanExpand(item.RowObject))
            {
                if (expanded.Contains(item.RowObject))
                    Collapse(item.RowObject);
                else
                    Expand(item.RowObject);
                return;
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            OLVListItem item = FocusedItem as OLVListItem;
            if (item != null && (e.KeyCode == Keys.Right || e.KeyCode == Keys.Add))
                Expand(item.RowObject);
            else if (item != null && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Subtract))
                Collapse(item.RowObject);
            // F2 never starts a cell edit in this stub, whatever CellEditActivation is, unlike
            // ObjectListView.
            base.OnKeyDown(e);
        }
    }
}
