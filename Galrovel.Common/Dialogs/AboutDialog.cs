using System.Drawing;
using System.Windows.Forms;

namespace Galrovel.Common.Dialogs
{
    /// <summary>
    /// Shows the product's name, picture, version and licence text, with an OK button.
    /// </summary>
    public class AboutDialog : Form
    {
        private readonly PictureBox _picture = new PictureBox();
        private readonly Label _name = new Label();
        private readonly Label _version = new Label();
        private readonly TextBox _licenseInfo = new TextBox();
        private readonly Button _ok = new Button();

        /// <summary>
        /// A fixed dialog laid out in absolute pixels. The right edges line up at 408 (120+288 for
        /// the labels, 333+75 for OK), leaving 12 px to the 420 px edge.
        /// </summary>
        public AboutDialog()
        {
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 260);

            _picture.SetBounds(12, 12, 96, 96);
            _picture.SizeMode = PictureBoxSizeMode.Zoom;
            _name.SetBounds(120, 12, 288, 24);
            // Bold copy of the form's own font, so it follows any font the form inherits.
            _name.Font = new Font(Font, FontStyle.Bold);
            _version.SetBounds(120, 40, 288, 24);
            _licenseInfo.SetBounds(120, 70, 288, 140);
            _licenseInfo.Multiline = true;
            _licenseInfo.ReadOnly = true;
            _licenseInfo.ScrollBars = ScrollBars.Vertical;
            _ok.SetBounds(333, 222, 75, 26);
            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            // OK is both accept and cancel, so Enter and Esc both close with DialogResult.OK.
            AcceptButton = CancelButton = _ok;

            Controls.AddRange(new Control[] { _picture, _name, _version, _licenseInfo, _ok });
        }

        public string SoftwareName
        {
            get { return _name.Text; }
            set { _name.Text = value; }
        }

        public Image SoftwareImage
        {
            get { return _picture.Image; }
            set { _picture.Image = value; }
        }

        public string PackageVersion
        {
            get { return _version.Text; }
            set { _version.Text = value; }
        }

        public string LicenseInfo
        {
            get { return _licenseInfo.Text; }
            set { _licenseInfo.Text = value; }
        }
    }
}
