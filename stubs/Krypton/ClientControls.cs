// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which cannot be had here:
// the controls the audio logger client's designers use beyond the recorder's, each the WinForms
// control it looks like, with the property bags its designers set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum PaletteRelativeAlign
    {
        Near, Center, Far, Inherit
    }

    public enum PaletteRelativeEdgeAlign
    {
        Near, Far, Inherit
    }

    public enum PaletteButtonSpecStyle
    {
        Generic, Close, Context, Next, Previous, ArrowLeft, ArrowRight, ArrowUp, ArrowDown,
        DropDown, PinVertical, PinHorizontal, FormClose, FormMin, FormMax, FormRestore,
        PendantClose, PendantMin, PendantRestore, WorkspaceMaximize, WorkspaceRestore,
        RibbonMinimize, RibbonExpand
    }

    public enum ButtonEnabled
    {
        Container, True, False
    }

    public enum PaletteImageEffect
    {
        Inherit, Normal, Disabled, GrayScale, Light, LightLight, Dark, DarkDark, Inverted
    }

    public enum PaletteDrawBorders
    {
        Inherit, None, Top, Bottom, Left, Right, TopBottom, LeftRight, TopLeft, TopRight,
        BottomLeft, BottomRight, TopLeftRight, BottomLeftRight, TopBottomLeft, TopBottomRight, All
    }

    public enum PaletteModeManager
    {
        ProfessionalSystem, ProfessionalOffice2003, Office2007Blue, Office2007Silver, Office2007Black, SparkleBlue, Custom
    }

    public enum TabBorderStyle
    {
        SquareEqualSmall, SquareEqualMedium, SquareEqualLarge, SquareOutsizeSmall, SquareOutsizeMedium,
        SquareOutsizeLarge, RoundedEqualSmall, RoundedEqualMedium, RoundedEqualLarge, RoundedOutsizeSmall,
        RoundedOutsizeMedium, RoundedOutsizeLarge, SlantEqualNear, SlantEqualFar, SlantEqualBoth,
        SlantOutsizeNear, SlantOutsizeFar, SlantOutsizeBoth, OneNote, SmoothEqual, SmoothOutsize
    }

    public enum InheritBool
    {
        Inherit, True, False
    }

    public enum LabelStyle
    {
        NormalControl, BoldControl, ItalicControl, NormalPanel, BoldPanel, ItalicPanel, TitleControl, TitlePanel,
        GroupBoxCaption, ToolTip, SuperTip, KeyTip, Custom1, Custom2, Custom3
    }

    /// <summary>How a content image is placed and drawn.</summary>
    public class PaletteImage
    {
        public PaletteImage(Control owner)
        {
        }

        public PaletteImageEffect Effect { get; set; }

        public PaletteRelativeAlign ImageH { get; set; }
    }

    public class PaletteInputBorder
    {
        public InheritBool Draw { get; set; }

        public PaletteDrawBorders DrawBorders { get; set; }
    }

    /// <summary>The common state of an input control: its border and its content.</summary>
    public class PaletteInputState
    {
        public PaletteInputState(Control owner)
        {
            Border = new PaletteInputBorder();
            Content = new PaletteContent(owner);
        }

        public PaletteInputBorder Border { get; private set; }

        public PaletteContent Content { get; private set; }
    }

    public class PaletteHeaderContent
    {
        public InheritBool MultiLine { get; set; }
    }

    public class PaletteGridHeader
    {
        public PaletteGridHeader()
        {
            Content = new PaletteHeaderContent();
        }

        public PaletteHeaderContent Content { get; private set; }
    }

    public class PaletteDataGridViewState
    {
        public PaletteDataGridViewState()
        {
            HeaderColumn = new PaletteGridHeader();
        }

        public PaletteBackStyle BackStyle { get; set; }

        public PaletteGridHeader HeaderColumn { get; private set; }
    }

    /// <summary>The captions of the message box buttons, shared by every KryptonManager.</summary>
    public class KryptonGlobalStrings
    {
        public string Abort { get; set; }
        public string Cancel { get; set; }
        public string Close { get; set; }
        public string Ignore { get; set; }
        public string No { get; set; }
        public string OK { get; set; }
        public string Retry { get; set; }
        public string Yes { get; set; }

        internal string Get(DialogResult result)
        {
            string text = null;
            switch (result)
            {
                case DialogResult.Abort: text = Abort; break;
                case DialogResult.Cancel: text = Cancel; break;
                case DialogResult.Ignore: text = Ignore; break;
                case DialogResult.No: text = No; break;
                case DialogResult.OK: text = OK; break;
                case DialogResult.Retry: text = Retry; break;
                case DialogResult.Yes: text = Yes; break;
            }
            return string.IsNullOrEmpty(text) ? result.ToString() : text;
        }
    }

    public class KryptonManager : Component
    {
        private static readonly KryptonGlobalStrings globalStrings = new KryptonGlobalStrings();

        public KryptonManager()
        {
        }

        public KryptonManager(IContainer container)
        {
            container.Add(this);
        }

        public KryptonPalette GlobalPalette { get; set; }

        public PaletteModeManager GlobalPaletteMode { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public KryptonGlobalStrings GlobalStrings
        {
            get { return globalStrings; }
        }

        internal static KryptonGlobalStrings Strings
        {
            get { return globalStrings; }
        }
    }

    /// <summary>A font setting of the palette.</summary>
    public class PaletteFont
    {
        public Font Font { get; set; }
        public PaletteRelativeAlign TextH { get; set; }
    }

    public class PaletteFontContent
    {
        public PaletteFontContent()
        {
            ShortText = new PaletteFont();
            LongText = new PaletteFont();
        }

        public PaletteFont ShortText { get; private set; }
        public PaletteFont LongText { get; private set; }
    }

    public class PaletteFontState
    {
        public PaletteFontState()
        {
            Content = new PaletteFontContent();
            ItemTextStandard = new PaletteFontContent();
        }

        public PaletteFontContent Content { get; private set; }
        public PaletteFontContent ItemTextStandard { get; private set; }
        public PaletteFont ShortText { get { return Content.ShortText; } }
    }

    public class PaletteFontStates
    {
        public PaletteFontStates()
        {
            StateCommon = new PaletteFontState();
        }

        public PaletteFontState StateCommon { get; private set; }
    }

    public class PaletteLabelStyles
    {
        public PaletteLabelStyles()
        {
            LabelTitleControl = new PaletteFontStates();
        }

        public PaletteFontStates LabelTitleControl { get; private set; }
    }

    public class PaletteStripFonts
    {
        public PaletteStripFonts()
        {
            MenuStrip = new PaletteStripFont();
            StatusStrip = new PaletteStripFont();
            ToolStrip = new PaletteStripFont();
        }

        public PaletteStripFont MenuStrip { get; private set; }
        public PaletteStripFont StatusStrip { get; private set; }
        public PaletteStripFont ToolStrip { get; private set; }
    }

    public class PaletteStripFont
    {
        public Font MenuStripFont { get; set; }
        public Font StatusStripFont { get; set; }
        public Font ToolStripFont { get; set; }
    }

    /// <summary>The fonts a palette gives; the stand-in controls keep their WinForms looks.</summary>
    public class KryptonPalette : Component
    {
        public KryptonPalette()
        {
            Common = new PaletteFontStates();
            ContextMenu = new PaletteFontStates();
            LabelStyles = new PaletteLabelStyles();
            ToolMenuStatus = new PaletteStripFonts();
        }

        public KryptonPalette(IContainer container) : this()
        {
            container.Add(this);
        }

        public PaletteFontStates Common { get; private set; }
        public PaletteFontStates ContextMenu { get; private set; }
        public PaletteLabelStyles LabelStyles { get; private set; }
        public PaletteStripFonts ToolMenuStatus { get; private set; }
    }

    /// <summary>The look of a label's state: font and text colour written through to the label.</summary>
    public class PaletteLabelState : PaletteState
    {
        private readonly Control owner;

        public PaletteLabelState(Control owner) : base(owner)
        {
            this.owner = owner;
        }

        public Font Font
        {
            get { return owner.Font; }
            set { owner.Font = value; }
        }

        public Color TextColor
        {
            get { return owner.ForeColor; }
            set { owner.ForeColor = value; }
        }
    }

    public class KryptonLinkLabel : LinkLabel
    {
        public KryptonLinkLabel()
        {
            AutoSize = true;
            Values = new ContentValues(this);
            StateCommon = new PaletteState(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContentValues Values { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteState StateCommon { get; private set; }

        public new event EventHandler LinkClicked;

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            if (LinkClicked != null)
                LinkClicked(this, e);
        }
    }

    public class KryptonWrapLabel : Label
    {
        public KryptonWrapLabel()
        {
            StateCommon = new PaletteLabelState(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteLabelState StateCommon { get; private set; }
    }

    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton()
        {
            Values = new ContentValues(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContentValues Values { get; private set; }
    }

    public class ButtonSpecImageStates
    {
        public Image ImagePressed { get; set; }
        public Image ImageTracking { get; set; }
    }

    /// <summary>
    /// A small button a control shows at its edge; it raises Click when pressed.
    /// </summary>
    public class ButtonSpec : Component
    {
        private ButtonEnabled enabled = ButtonEnabled.True;
        private Image image;
        private string text = string.Empty;

        public ButtonSpec()
        {
            ImageStates = new ButtonSpecImageStates();
            Button = new Button() { Dock = DockStyle.Right, Width = 20, FlatStyle = FlatStyle.Flat, TabStop = false, Cursor = Cursors.Default };
            Button.FlatAppearance.BorderSize = 0;
            Button.Click += (s, e) => OnClick(e);
        }

        internal Button Button { get; private set; }

        public Control Owner { get; internal set; }

        public string UniqueName { get; set; }

        public ButtonSpecImageStates ImageStates { get; private set; }

        public PaletteButtonSpecStyle Type { get; set; }

        public PaletteRelativeEdgeAlign Edge { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                Button.Text = text;
                Button.Width = text.Length == 0 ? 20 : TextRenderer.MeasureText(text, Button.Font).Width + 16;
            }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Button.Image = value; }
        }

        public ButtonEnabled Enabled
        {
            get { return enabled; }
            set { enabled = value; Button.Enabled = value != ButtonEnabled.False; }
        }

        public event EventHandler Click;

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }
    }

    public class ButtonSpecAny : ButtonSpec
    {
    }

    public class ButtonSpecHeaderGroup : ButtonSpec
    {
    }

    /// <summary>The button specs of a control: each added spec shows its button on the owner.</summary>
    public class ButtonSpecCollection<T> : IEnumerable<T> where T : ButtonSpec
    {
        private readonly List<T> specs = new List<T>();
        private readonly Control owner;
        private readonly Control host;

        internal ButtonSpecCollection(Control owner, Control host)
        {
            this.owner = owner;
            this.host = host;
        }

        public T this[int index]
        {
            get { return specs[index]; }
        }

        public int Count
        {
            get { return specs.Count; }
        }

        public void Add(T spec)
        {
            spec.Owner = owner;
            specs.Add(spec);
            host.Controls.Add(spec.Button);
        }

        public void AddRange(T[] items)
        {
            foreach (T spec in items)
                Add(spec);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return specs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return specs.GetEnumerator();
        }
    }

    /// <summary>
    /// A date and time picker whose value may also be DateTime.MinValue, the "no value" a cleared
    /// picker holds; it then shows midnight.
    /// </summary>
    public class KryptonDateTimePicker : DateTimePicker
    {
        private bool empty;

        public KryptonDateTimePicker()
        {
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>(this, this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; private set; }

        public new DateTime Value
        {
            get { return empty ? DateTime.MinValue : base.Value; }
            set
            {
                bool wasEmpty = empty;
                empty = value < MinDate;
                DateTime shown = empty ? base.Value.Date : value;
                if (base.Value != shown)
                    base.Value = shown;
                else if (wasEmpty != empty)
                    OnValueChanged(EventArgs.Empty);
            }
        }

        public object ValueNullable
        {
            get { return empty ? null : (object)base.Value; }
            set { Value = value == null ? DateTime.MinValue : (DateTime)value; }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (Focused)
                empty = false;
            base.OnValueChanged(eventargs);
        }
    }

    public class PaletteComboBoxState
    {
        public PaletteComboBoxState(Control owner)
        {
            ComboBox = new PaletteState(owner);
        }

        public PaletteState ComboBox { get; private set; }
    }

    public class PaletteBorder
    {
        public PaletteDrawBorders DrawBorders { get; set; }
    }

    public class PaletteHeaderGroupState
    {
        public PaletteHeaderGroupState()
        {
            Border = new PaletteBorder();
        }

        public PaletteBorder Border { get; private set; }
    }

    public class HeaderValues
    {
        private readonly Label caption;
        private Image image;

        internal HeaderValues(Label caption)
        {
            this.caption = caption;
        }

        public string Heading
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                caption.Image = value;
                caption.ImageAlign = ContentAlignment.MiddleLeft;
            }
        }
    }

    /// <summary>
    /// A group with a heading bar (heading, image and button specs) over the panel that holds
    /// its controls.
    /// </summary>
    public class KryptonHeaderGroup : Control, ISupportInitialize
    {
        private const int HeaderHeight = 26;
        private readonly Panel header;
        private readonly Label caption;

        public KryptonHeaderGroup()
        {
            header = new Panel() { BackColor = SystemColors.ActiveCaption };
            caption = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText, Font = new Font(Font, FontStyle.Bold) };
            header.Controls.Add(caption);
            Panel = new KryptonPanel() { Name = "Panel" };
            Controls.Add(header);
            Controls.Add(Panel);
            ValuesPrimary = new HeaderValues(caption);
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecHeaderGroup>(this, header);
            StateCommon = new PaletteHeaderGroupState();
            HeaderVisibleSecondary = true;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public KryptonPanel Panel { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public HeaderValues ValuesPrimary { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonSpecCollection<ButtonSpecHeaderGroup> ButtonSpecs { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteHeaderGroupState StateCommon { get; private set; }

        public PaletteBackStyle GroupBackStyle { get; set; }

        public bool HeaderVisibleSecondary { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Arrange();
            base.OnLayout(levent);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            Arrange();
            base.OnSizeChanged(e);
        }

        private void Arrange()
        {
            header.SetBounds(0, 0, Width, HeaderHeight);
            Panel.SetBounds(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
        }
    }

    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn
    {
    }

    public class KryptonDataGridViewCheckBoxColumn : DataGridViewCheckBoxColumn
    {
    }

    /// <summary>A text column whose editor shows the mask's characters or the password character.</summary>
    public class KryptonDataGridViewMaskedTextBoxColumn : DataGridViewTextBoxColumn
    {
        public string Mask { get; set; }

        public bool UseSystemPasswordChar { get; set; }

        public KryptonDataGridViewMaskedTextBoxColumn()
        {
            CellTemplate = new MaskedTextBoxCell();
        }

        public override object Clone()
        {
            KryptonDataGridViewMaskedTextBoxColumn column = (KryptonDataGridViewMaskedTextBoxColumn)base.Clone();
            column.Mask = Mask;
            column.UseSystemPasswordChar = UseSystemPasswordChar;
            return column;
        }

        private class MaskedTextBoxCell : DataGridViewTextBoxCell
        {
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                object formatted = base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
                KryptonDataGridViewMaskedTextBoxColumn column = OwningColumn as KryptonDataGridViewMaskedTextBoxColumn;
                string text = formatted as string;
                if (column != null && column.UseSystemPasswordChar && text != null && (context & DataGridViewDataErrorContexts.Display) != 0)
                    return new string('\u25CF', text.Length);
                return formatted;
            }

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                TextBox box = DataGridView.EditingControl as TextBox;
                KryptonDataGridViewMaskedTextBoxColumn column = OwningColumn as KryptonDataGridViewMaskedTextBoxColumn;
                if (box != null && column != null)
                {
                    box.UseSystemPasswordChar = column.UseSystemPasswordChar;
                    box.Text = Value == null ? string.Empty : Value.ToString();
                }
            }
        }
    }

    /// <summary>A text column that takes whole numbers from Minimum to Maximum.</summary>
    public class KryptonDataGridViewNumericUpDownColumn : DataGridViewTextBoxColumn
    {
        public KryptonDataGridViewNumericUpDownColumn()
        {
            Maximum = 100;
        }

        public decimal Maximum { get; set; }

        public decimal Minimum { get; set; }

        public override object Clone()
        {
            KryptonDataGridViewNumericUpDownColumn column = (KryptonDataGridViewNumericUpDownColumn)base.Clone();
            column.Maximum = Maximum;
            column.Minimum = Minimum;
            return column;
        }
    }
}

namespace ComponentFactory.Krypton.Navigator
{
    using ComponentFactory.Krypton.Toolkit;

    public enum ButtonDisplay
    {
        Hide, ShowDisabled, ShowEnabled, Logic
    }

    public enum ButtonDisplayLogic
    {
        None, Context, NextPrevious, ContextNextPrevious
    }

    public enum CloseButtonAction
    {
        None, RemovePage, RemovePageAndDispose, HidePage
    }

    public class NavigatorBar
    {
        public TabBorderStyle TabBorderStyle { get; set; }
    }

    public class NavigatorButton
    {
        public ButtonDisplayLogic ButtonDisplayLogic { get; set; }
        public CloseButtonAction CloseButtonAction { get; set; }
        public ButtonDisplay CloseButtonDisplay { get; set; }
    }

    public class KryptonPageCancelEventArgs : CancelEventArgs
    {
        public KryptonPageCancelEventArgs(KryptonPage page, int index)
        {
            Item = page;
            Index = index;
        }

        public KryptonPage Item { get; private set; }

        public int Index { get; private set; }
    }

    /// <summary>A page of the navigator; a page made not Visible has no tab.</summary>
    public class KryptonPage : Panel, ISupportInitialize
    {
        private bool pageVisible = true;

        public Size AutoHiddenSlideSize { get; set; }
        public int Flags { get; set; }
        public bool LastVisibleSet { get; set; }
        public string UniqueName { get; set; }

        internal KryptonNavigator Navigator { get; set; }

        public new bool Visible
        {
            get { return pageVisible; }
            set
            {
                pageVisible = value;
                if (Navigator != null)
                    Navigator.UpdateTabs();
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (Navigator != null)
                    Navigator.UpdateTabs();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonPageCollection : IEnumerable<KryptonPage>
    {
        private readonly List<KryptonPage> pages = new List<KryptonPage>();
        private readonly KryptonNavigator owner;

        internal KryptonPageCollection(KryptonNavigator owner)
        {
            this.owner = owner;
        }

        public KryptonPage this[int index]
        {
            get { return pages[index]; }
        }

        public int Count
        {
            get { return pages.Count; }
        }

        public int IndexOf(KryptonPage page)
        {
            return pages.IndexOf(page);
        }

        public void Add(KryptonPage page)
        {
            page.Navigator = owner;
            pages.Add(page);
            owner.UpdateTabs();
        }

        public void AddRange(KryptonPage[] items)
        {
            foreach (KryptonPage page in items)
                Add(page);
        }

        public IEnumerator<KryptonPage> GetEnumerator()
        {
            return pages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return pages.GetEnumerator();
        }
    }

    /// <summary>
    /// Pages behind a row of tabs. Leaving a page raises Deselecting and entering one raises
    /// Selecting; either can cancel the change.
    /// </summary>
    public class KryptonNavigator : Control, ISupportInitialize
    {
        private const int TabHeight = 28;
        private readonly FlowLayoutPanel tabs;
        private readonly Panel client;
        private int selectedIndex = -1;

        public KryptonNavigator()
        {
            tabs = new FlowLayoutPanel() { Height = TabHeight, WrapContents = false, Padding = new Padding(2, 2, 2, 0) };
            client = new Panel();
            Controls.Add(tabs);
            Controls.Add(client);
            Pages = new KryptonPageCollection(this);
            Bar = new NavigatorBar();
            Button = new NavigatorButton();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public KryptonPageCollection Pages { get; private set; }

        public NavigatorBar Bar { get; private set; }

        public NavigatorButton Button { get; private set; }

        public PaletteBackStyle PageBackStyle { get; set; }

        public event EventHandler<KryptonPageCancelEventArgs> Selecting;
        public event EventHandler<KryptonPageCancelEventArgs> Deselecting;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { Select(value); }
        }

        public KryptonPage SelectedPage
        {
            get { return selectedIndex < 0 || selectedIndex >= Pages.Count ? null : Pages[selectedIndex]; }
            set { Select(Pages.IndexOf(value)); }
        }

        private void Select(int index)
        {
            if (index == selectedIndex || index < 0 || index >= Pages.Count)
                return;
            if (selectedIndex >= 0 && Deselecting != null)
            {
                KryptonPageCancelEventArgs leaving = new KryptonPageCancelEventArgs(SelectedPage, selectedIndex);
                Deselecting(this, leaving);
                if (leaving.Cancel)
                    return;
            }
            if (Selecting != null)
            {
                KryptonPageCancelEventArgs entering = new KryptonPageCancelEventArgs(Pages[index], index);
                Selecting(this, entering);
                if (entering.Cancel)
                    return;
            }
            selectedIndex = index;
            UpdateTabs();
        }

        internal void UpdateTabs()
        {
            tabs.Controls.Clear();
            client.Controls.Clear();
            for (int i = 0; i < Pages.Count; i++)
            {
                KryptonPage page = Pages[i];
                if (!page.Visible)
                    continue;
                int index = i;
                RadioButton tab = new RadioButton()
                {
                    Appearance = Appearance.Button,
                    AutoSize = true,
                    Text = page.Text,
                    Checked = i == selectedIndex,
                    Margin = new Padding(0, 0, 2, 0)
                };
                tab.Click += (s, e) =>
                {
                    Select(index);
                    UpdateTabs();
                };
                tabs.Controls.Add(tab);
            }
            KryptonPage selected = SelectedPage;
            if (selected != null && selected.Visible)
            {
                selected.Dock = DockStyle.Fill;
                client.Controls.Add(selected);
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            tabs.FlowDirection = RightToLeft == RightToLeft.Yes ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Arrange();
            base.OnLayout(levent);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            Arrange();
            base.OnSizeChanged(e);
        }

        private void Arrange()
        {
            tabs.SetBounds(0, 0, Width, TabHeight);
            client.SetBounds(0, TabHeight, Width, Math.Max(0, Height - TabHeight));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            UpdateTabs();
        }
    }
}
