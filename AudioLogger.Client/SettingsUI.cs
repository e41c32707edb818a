using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MultiLang;

namespace AudioLogger.Client
{
    /// <summary>
    /// Asks for the client's settings: the server name and the working folder.
    /// </summary>
    public class SettingsUI : KryptonForm
    {
        private KryptonTextBox txtServerName;
        private KryptonTextBox txtWorkingFolder;
        private KryptonButton btnBrowse;
        private KryptonButton btnOk;
        private KryptonButton btnCancel;

        public SettingsUI()
        {
            Text = ml.ml_string(445, "تنظيمات");
            // Right-to-left layout: labels sit at x=300 and the boxes end at x=295 (10+285 and
            // 45+250), which leaves x=10..40 for the browse button.
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 130);

            KryptonLabel lblServerName = new KryptonLabel() { Text = ml.ml_string(446, "نام سرور:"), Location = new Point(300, 15), Size = new Size(110, 22) };
            txtServerName = new KryptonTextBox() { Name = "txtServerName", Location = new Point(10, 15), Size = new Size(285, 22) };
            KryptonLabel lblWorkingFolder = new KryptonLabel() { Text = ml.ml_string(447, "پوشه كاري:"), Location = new Point(300, 50), Size = new Size(110, 22) };
            txtWorkingFolder = new KryptonTextBox() { Name = "txtWorkingFolder", Location = new Point(45, 50), Size = new Size(250, 22) };
            btnBrowse = new KryptonButton() { Text = "...", Location = new Point(10, 50), Size = new Size(30, 22) };
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            // These DialogResult values close the form; AcceptButton and CancelButton let Enter
            // and Esc do the same.
            btnOk = new KryptonButton() { Name = "btnOk", Text = ml.ml_string(448, "تاييد"), Location = new Point(215, 90), Size = new Size(90, 28), DialogResult = DialogResult.OK };
            btnCancel = new KryptonButton() { Name = "btnCancel", Text = ml.ml_string(449, "انصراف"), Location = new Point(115, 90), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblServerName, txtServerName, lblWorkingFolder, txtWorkingFolder, btnBrowse, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Returns the settings entered, or null when the dialog is cancelled.
        /// </summary>
        public Settings ShowDialog(IWin32Window owner, Settings settings)
        {
            // The boxes are refilled from the given settings on every call.
            txtServerName.Text = settings.ServerName;
            txtWorkingFolder.Text = settings.WorkingFolder;
            if (ShowDialog(owner) != DialogResult.OK)
                return null;
            // A new Settings is returned and the one passed in is not changed. Only these two
            // values are filled, trimmed, so " rec1 " becomes "rec1".
            Settings result = new Settings();
            result.ServerName = txtServerName.Text.Trim();
            result.WorkingFolder = txtWorkingFolder.Text.Trim();
            return result;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The browser opens at the folder already typed.
                dialog.SelectedPath = txtWorkingFolder.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    txtWorkingFolder.Text = dialog.SelectedPath;
            }
        }
    }
}
