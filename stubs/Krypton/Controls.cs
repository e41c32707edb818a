// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which cannot be had here.
// Each control is the WinForms control it looks like, with the property bags its designers set
// (Values, StateCommon, palette styles) written through to the plain control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// KryptonForm here is a plain Form; Krypton draws its own palette-styled caption and border
    /// instead of the system one.
    /// </summary>
    public class KryptonForm : Form
    {
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public KryptonPanel()
        {
            StateCommon = new PaletteState(this);
        }

        public PaletteBackStyle PanelBackStyle { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteState StateCommon { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonGroupBox : GroupBox, ISupportInitialize
    {
        public KryptonGroupBox()
        {
            Values = new GroupBoxValues(this);
            Panel = new KryptonPanel { Dock = DockStyle.Fill, Name = "Panel" };
            Controls.Add(Panel);
        }

        /// <summary>The client panel the designer places the group's controls on.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public KryptonPanel Panel { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupBoxValues Values { get; private set; }

        public LabelStyle CaptionStyle { get; set; }

        /// <summary>The panel fills the group even when its size is set while layout is suspended.</summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Panel.Bounds = DisplayRectangle;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new ContentValues(this);
            StateCommon = new PaletteState(this);
            UseVisualStyleBackColor = true;
        }

        public ButtonStyle ButtonStyle { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContentValues Values { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteState StateCommon { get; private set; }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox()
        {
            Values = new ContentValues(this);
            StateCommon = new PaletteState(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContentValues Values { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteState StateCommon { get; private set; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            // Krypton labels size themselves to their text.
            AutoSize = true;
            Values = new ContentValues(this);
            StateCommon = new PaletteState(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContentValues Values { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteState StateCommon { get; private set; }

        public LabelStyle LabelStyle { get; set; }
    }

    public class KryptonTextBox : TextBox
    {
        public KryptonTextBox()
        {
            StateCommon = new PaletteInputState(this);
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>(this, this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteInputState StateCommon { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; private set; }

        public bool AlwaysActive { get; set; }

        public InputControlStyle InputControlStyle { get; set; }
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public KryptonComboBox()
        {
            StateCommon = new PaletteComboBoxState(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteComboBoxState StateCommon { get; private set; }

        public bool AlwaysActive { get; set; }

        public InputControlStyle InputControlStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class KryptonNumericUpDown : NumericUpDown
    {
        public bool AlwaysActive { get; set; }

        /// <summary>
        /// A value outside Minimum..Maximum is brought within it; a data binding pushing an empty
        /// (null) value shows the nearest allowed value instead of failing.
        /// </summary>
        public new decimal Value
        {
            get { return base.Value; }
            // This stub clamps a value outside Minimum..Maximum, while the WinForms NumericUpDown
            // throws ArgumentOutOfRangeException for it.
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public InputControlStyle InputControlStyle { get; set; }
    }

    public class KryptonTrackBar : TrackBar
    {
        public bool DrawBackground { get; set; }
    }

    /// <summary>A one-pixel separator line drawn across the control.</summary>
    public class KryptonBorderEdge : Control
    {
        public KryptonBorderEdge()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            TabStop = false;
        }

        public PaletteBorderStyle BorderStyle { get; set; }

        public Orientation Orientation { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // This stub fills the whole control in one system colour and ignores Orientation and
            // BorderStyle, while Krypton draws the edge from the palette style along the set
            // orientation.
            e.Graphics.Clear(SystemColors.ControlDark);
            base.OnPaint(e);
        }
    }

    public class KryptonDataGridView : DataGridView
    {
        public KryptonDataGridView()
        {
            GridStyles = new DataGridViewStyles(this);
            StateCommon = new PaletteDataGridViewState();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PaletteDataGridViewState StateCommon { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataGridViewStyles GridStyles { get; private set; }
    }
}
