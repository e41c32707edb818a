using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using AudioLogger.Recorder.Setting;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// Clear Storage: lists the day folders (yyyy-MM-dd) under a recorder's WAV and MP3
    /// destinations, oldest first, and deletes the ones the user ticks.
    /// </summary>
    public class Cleanup : KryptonForm
    {
        /// <summary>
        /// Only names of exactly four, two and two digits joined by dashes are listed, so no other
        /// folder can be deleted from here.
        /// </summary>
        private static readonly Regex DayFolder = new Regex(@"^\d{4}-\d{2}-\d{2}$");
        private CheckedListBox lstFolders;
        private KryptonLabel lblHint;
        private KryptonButton btnDelete;
        private KryptonButton btnClose;

        public Cleanup(RecorderSetting recorder)
        {
            InitializeComponent();
            Text = "Clear Storage - " + recorder.Name;
            // A disabled format's directory is left out. Distinct lists a directory shared by WAV
            // and MP3 only once. Sorting the yyyy-MM-dd names puts the oldest day first.
            var roots = new[] { recorder.WavEnabled ? recorder.WavDestinationDirectory : null, recorder.Mp3Enabled ? recorder.Mp3DestinationDirectory : null };
            foreach (var root in roots.Where(r => !string.IsNullOrEmpty(r) && Directory.Exists(r)).Distinct())
                foreach (var day in Directory.GetDirectories(root).Where(d => DayFolder.IsMatch(Path.GetFileName(d))).OrderBy(d => Path.GetFileName(d)))
                    lstFolders.Items.Add(day);
        }

        public static void ShowDialog(IWin32Window owner, RecorderSetting recorder)
        {
            using (var form = new Cleanup(recorder))
                form.ShowDialog(owner);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Copied to an array first, because removing items inside the loop changes
            // CheckedItems.
            var folders = lstFolders.CheckedItems.Cast<string>().ToArray();
            if (folders.Length == 0)
                return;
            if (KryptonMessageBox.Show(this, "Delete the recordings of " + folders.Length + " day(s)?", "Clear Storage", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            foreach (var folder in folders)
            {
                try
                {
                    // Recursive: everything in the day folder goes. A folder that fails stays
                    // listed and the loop moves on to the next one.
                    Directory.Delete(folder, true);
                    lstFolders.Items.Remove(folder);
                }
                catch (Exception ex)
                {
                    KryptonMessageBox.Show(this, "Unable to delete " + folder + ":\r\n" + ex.Message, "Clear Storage", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void InitializeComponent()
        {
            this.lblHint = new KryptonLabel();
            this.lstFolders = new CheckedListBox();
            this.btnDelete = new KryptonButton();
            this.btnClose = new KryptonButton();
            this.SuspendLayout();
            this.lblHint.Location = new Point(12, 9);
            this.lblHint.Name = "lblHint";
            this.lblHint.Values.Text = "Tick the days to delete:";
            this.lstFolders.CheckOnClick = true;
            this.lstFolders.Location = new Point(12, 32);
            this.lstFolders.Name = "lstFolders";
            this.lstFolders.Size = new Size(420, 244);
            this.lstFolders.TabIndex = 0;
            this.btnDelete.Location = new Point(276, 286);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(75, 24);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Values.Text = "Delete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(357, 286);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Values.Text = "Close";
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(444, 322);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.lstFolders);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Cleanup";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
