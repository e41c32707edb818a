using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Galrovel.Common.Remoting;
using MultiLang;

namespace AudioLogger.Client
{
    /// <summary>
    /// The server's log: the log files on the left, the chosen file's lines on the right.
    /// </summary>
    public class LogViewer : KryptonForm
    {
        private ListBox lstFiles;
        private TextBox txtLines;

        public LogViewer()
        {
            Text = ml.ml_string(458, "گزارش سرور");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(900, 560);
            txtLines = new TextBox() { Name = "txtLines", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };
            lstFiles = new ListBox() { Name = "lstFiles", Dock = DockStyle.Left, Width = 220 };
            lstFiles.SelectedIndexChanged += new EventHandler(lstFiles_SelectedIndexChanged);
            // The Fill box must be added before the Left list. Docking lays out the last-added
            // control first, so the list takes its strip and the text fills the rest.
            Controls.Add(txtLines);
            Controls.Add(lstFiles);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                string[] files = ServiceLocator.Locator.LogService.GetFileList();
                // Sorted, then reversed, so names are listed in descending order and the highest
                // is opened first.
                Array.Sort(files);
                Array.Reverse(files);
                lstFiles.Items.AddRange(files);
                // Selecting the first file raises SelectedIndexChanged, which loads its lines.
                if (lstFiles.Items.Count > 0)
                    lstFiles.SelectedIndex = 0;
            }
            catch (ServiceCallCancelledException)
            {
            }
        }

        private void lstFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstFiles.SelectedItem == null)
                return;
            try
            {
                txtLines.Lines = ServiceLocator.Locator.LogService.GetLogLines((string)lstFiles.SelectedItem);
                // Puts the caret at the start so the view opens at the first line.
                txtLines.Select(0, 0);
            }
            catch (ServiceCallCancelledException)
            {
            }
        }
    }
}
