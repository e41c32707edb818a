// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), which cannot be had here:
// the property bags (Values, StateCommon, GridStyles) the designers set. Each bag writes what it
// is given through to the plain WinForms control it belongs to.
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>Text, extra text and image of a content control; the text shown is Text + ExtraText.</summary>
    public class ContentValues
    {
        private readonly Control _owner;
        private string _text = string.Empty;
        private string _extraText = string.Empty;
        private Image _image;

        public ContentValues(Control owner)
        {
            _owner = owner;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; Apply(); }
        }

        public string ExtraText
        {
            get { return _extraText; }
            set { _extraText = value ?? string.Empty; Apply(); }
        }

        public Color ImageTransparentColor { get; set; }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                var button = _owner as ButtonBase;
                if (button != null)
                {
                    button.Image = value;
                    button.ImageAlign = ContentAlignment.MiddleLeft;
                    button.TextImageRelation = TextImageRelation.ImageBeforeText;
                }
            }
        }

        private void Apply()
        {
            _owner.Text = _text + _extraText;
        }
    }

    /// <summary>Heading and description of a group box; the caption shown is Heading + Description.</summary>
    public class GroupBoxValues
    {
        private readonly Control _owner;
        private string _heading = string.Empty;
        private string _description = string.Empty;

        public GroupBoxValues(Control owner)
        {
            _owner = owner;
        }

        public string Heading
        {
            get { return _heading; }
            set { _heading = value ?? string.Empty; Apply(); }
        }

        public Color ImageTransparentColor { get; set; }

        public string Description
        {
            get { return _description; }
            set { _description = value ?? string.Empty; Apply(); }
        }

        private void Apply()
        {
            _owner.Text = _description.Length == 0 ? _heading : (_heading + " " + _description).Trim();
        }
    }

    /// <summary>Font of the short text; setting it sets the owner's font.</summary>
    public class PaletteContentText
    {
        private readonly Control _owner;

        public PaletteContentText(Control owner)
        {
            _owner = owner;
        }

        public Font Font
        {
            get { return _owner.Font; }
            set { _owner.Font = value; }
        }

        public PaletteRelativeAlign TextH { get; set; }
    }

    /// <summary>Content padding and texts of a state.</summary>
    public class PaletteContent
    {
        private readonly Control _owner;

        public PaletteContent(Control owner)
        {
            _owner = owner;
            ShortText = new PaletteContentText(owner);
            LongText = new PaletteContentText(owner);
        }

        public Padding Padding
        {
            get { return _owner.Padding; }
            set { _owner.Padding = value; }
        }

        public PaletteContentText ShortText { get; private set; }

        public PaletteContentText LongText { get; private set; }

        public Font Font
        {
            get { return _owner.Font; }
            set { _owner.Font = value; }
        }

        public PaletteImage Image
        {
            get { return _image ?? (_image = new PaletteImage(_owner)); }
        }

        private PaletteImage _image;
    }

    /// <summary>The common state of a control: its content, and for content-only controls the texts directly.</summary>
    public class PaletteState
    {
        private readonly Control _owner;

        public PaletteState(Control owner)
        {
            _owner = owner;
            Content = new PaletteContent(owner);
        }

        public PaletteContent Content { get; private set; }

        public PaletteContentText ShortText { get { return Content.ShortText; } }

        public PaletteContentText LongText { get { return Content.LongText; } }

        public Padding Padding
        {
            get { return _owner.Padding; }
            set { _owner.Padding = value; }
        }
    }

    /// <summary>Grid palette choices of a KryptonDataGridView.</summary>
    public class DataGridViewStyles
    {
        private readonly DataGridView _owner;
        private DataGridViewStyle _style = DataGridViewStyle.List;

        public DataGridViewStyles(DataGridView owner)
        {
            _owner = owner;
        }

        public DataGridViewStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public PaletteBackStyle StyleBackground { get; set; }

        public GridStyle StyleColumn { get; set; }

        public GridStyle StyleRow { get; set; }

        public GridStyle StyleDataCells { get; set; }
    }
}
