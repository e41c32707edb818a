// Stand-in for ObjectListView (BrightIdeasSoftware), which can't be had: the columns, styles,
// delegates and event arguments the audio logger's list of programmes uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public delegate object AspectGetterDelegate(object rowObject);
    public delegate string AspectToStringConverterDelegate(object value);
    public delegate object ImageGetterDelegate(object rowObject);
    public delegate IEnumerable ChildrenGetterDelegate(object model);
    public delegate bool CanExpandGetterDelegate(object model);
    public delegate Control EditorCreatorDelegate(object model, OLVColumn column, object value);
    public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

    public interface IModelFilter
    {
        bool Filter(object modelObject);
    }

    /// <summary>
    /// A column that takes its text and image from the row's model.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        public OLVColumn()
        {
            IsEditable = true;
            MaximumWidth = -1;
            MinimumWidth = -1;
        }

        public AspectGetterDelegate AspectGetter { get; set; }
        public string AspectName { get; set; }
        public AspectToStringConverterDelegate AspectToStringConverter { get; set; }
        public string AspectToStringFormat { get; set; }
        public ImageGetterDelegate ImageGetter { get; set; }
        public bool FillsFreeSpace { get; set; }
        public bool Hyperlink { get; set; }
        public bool IsEditable { get; set; }
        public bool IsHeaderVertical { get; set; }
        public int MaximumWidth { get; set; }
        public int MinimumWidth { get; set; }
        public bool WordWrap { get; set; }

        public HorizontalAlignment HeaderTextAlign
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        internal object GetValue(object model)
        {
            if (AspectGetter != null)
                return AspectGetter(model);
            if (string.IsNullOrEmpty(AspectName) || model == null)
                return null;
            PropertyDescriptor property = TypeDescriptor.GetProperties(model).Find(AspectName, true);
            return property == null ? null : property.GetValue(model);
        }

        internal string GetStringValue(object model)
        {
            object value = GetValue(model);
            if (AspectToStringConverter != null)
                return AspectToStringConverter(value) ?? string.Empty;
            if (value == null)
                return string.Empty;
            if (!string.IsNullOrEmpty(AspectToStringFormat))
                return string.Format(AspectToStringFormat, value);
            return value.ToString();
        }

        internal object GetImage(object model)
        {
            return ImageGetter == null ? null : ImageGetter(model);
        }
    }

    public class CellStyle
    {
        public Font Font { get; set; }
        public FontStyle FontStyle { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class HyperlinkStyle : Component
    {
        public CellStyle Normal { get; set; }
        public CellStyle Over { get; set; }
        public CellStyle Visited { get; set; }
        public Cursor OverCursor { get; set; }
    }

    public class HeaderStateStyle
    {
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class HeaderFormatStyle : Component
    {
        public HeaderStateStyle Hot { get; set; }
        public HeaderStateStyle Normal { get; set; }
        public HeaderStateStyle Pressed { get; set; }
    }

    public class OLVListItem : ListViewItem
    {
        public OLVListItem(object rowObject)
        {
            RowObject = rowObject;
        }

        public object RowObject { get; private set; }
    }

    public class OLVListSubItem : ListViewItem.ListViewSubItem
    {
        public object Url { get; set; }
    }

    public class FormatRowEventArgs : EventArgs
    {
        public ObjectListView ListView { get; internal set; }
        public OLVListItem Item { get; internal set; }
        public object Model { get { return Item.RowObject; } }
        public int RowIndex { get; internal set; }
        public int DisplayIndex { get; internal set; }
    }

    public class FormatCellEventArgs : FormatRowEventArgs
    {
        public int ColumnIndex { get; internal set; }
        public OLVColumn Column { get; internal set; }
        public OLVListSubItem SubItem { get; internal set; }
    }

    public class CellEditEventArgs : EventArgs
    {
        public CellEditEventArgs(OLVColumn column, Control control, OLVListItem item, int subItemIndex)
        {
            Column = column;
            Control = control;
            ListViewItem = item;
            SubItemIndex = subItemIndex;
            Value = column.GetValue(item.RowObject);
        }

        public bool Cancel { get; set; }
        public Control Control { get; set; }
        public OLVColumn Column { get; private set; }
        public object RowObject { get { return ListViewItem.RowObject; } }
        public OLVListItem ListViewItem { get; private set; }
        public int SubItemIndex { get; private set; }
        public object Value { get; private set; }
        public object NewValue { get; set; }
    }

    public class IsHyperlinkEventArgs : EventArgs
    {
        public OLVListItem Item { get; internal set; }
        public object Model { get { return Item.RowObject; } }
        public OLVColumn Column { get; internal set; }
        public string Text { get; internal set; }
        public string Url { get; set; }
    }

    public class HyperlinkClickedEventArgs : CancelEventArgs
    {
        public OLVListItem Item { get; internal set; }
        public object Model { get { return Item.RowObject; } }
        public OLVColumn Column { get; internal set; }
        public string Url { get; internal set; }
        public bool Handled { get; set; }
    }

    public class ToolTipShowingEventArgs : EventArgs
    {
        public OLVListItem Item { get; internal set; }
        public object Model { get { return Item.RowObject; } }
        public OLVColumn Column { get; internal set; }
        public string Text { get; set; }
        public bool IsBalloon { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The cell editors registered per value type; the first creator that gives a control wins.
    /// </summary>
    public class EditorRegistry
    {
        private readonly Dictionary<Type, List<EditorCreatorDelegate>> creators = new Dictionary<Type, List<EditorCreatorDelegate>>();

        /// <summary>
        /// Every creator registered for a type is kept and tried in order here, while
        /// ObjectListView keeps one creator per type, and a later registration replaces the earlier
        /// one.
        /// </summary>
        public void Register(Type type, EditorCreatorDelegate creator)
        {
            List<EditorCreatorDelegate> list;
            if (!creators.TryGetValue(type, out list))
                creators[type] = list = new List<EditorCreatorDelegate>();
            list.Add(creator);
        }

        internal Control GetEditor(object model, OLVColumn column, object value)
        {
            if (value == null)
                return null;
            List<EditorCreatorDelegate> list;
            // A value type with no registered creator gets no editor in this stub, unlike
            // ObjectListView, which has built-in editors for common types such as strings, numbers
            // and bools.
            if (!creators.TryGetValue(value.GetType(), out list))
                return null;
            foreach (EditorCreatorDelegate creator in list)
            {
                Control control = creator(model, column, value);
                if (control != null)
                    return control;
            }
            return null;
        }
    }
}
