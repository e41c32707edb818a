using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// The main window: one RecorderUI panel per running recorder, added and removed as the
    /// builder reports, and the menu that opens the advanced settings. It has to be the first
    /// open form, because the recorders bind their sound devices to Application.OpenForms[0].
    /// </summary>
    public class Main : KryptonForm
    {
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnuSettings;
        private ToolStripMenuItem mnuAdvancedSettings;
        private ToolStripMenuItem mnuExit;
        private FlowLayoutPanel pnlRecorders;

        public Main()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribed before Initialize, which raises RecordersAdded at once for the saved
            // recorders; the window handle the recorders need exists by now.
            var builder = RecorderBuilder.Instance;
            builder.RecordersAdded += new EventHandler<RecorderBuilderEventArg>(RecorderBuilder_RecordersAdded);
            builder.RecordersRemoved += new EventHandler<RecorderBuilderEventArg>(RecorderBuilder_RecordersRemoved);
            builder.Initialize();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // A closing handler may have cancelled, in which case the form stays open, the
            // recorders keep running and the subscriptions stay.
            if (e.Cancel)
                return;
            // The handlers are detached before the recorders are disposed, so the builder no
            // longer calls into a form that is closing. A new delegate for the same method and
            // target removes the one added in OnLoad.
            RecorderBuilder.Instance.RecordersAdded -= new EventHandler<RecorderBuilderEventArg>(RecorderBuilder_RecordersAdded);
            RecorderBuilder.Instance.RecordersRemoved -= new EventHandler<RecorderBuilderEventArg>(RecorderBuilder_RecordersRemoved);
            RecorderBuilder.Instance.DisposeAllRecorders();
        }

        private void RecorderBuilder_RecordersAdded(object sender, RecorderBuilderEventArg e)
        {
            if (InvokeRequired)
            {
                // Invoke blocks the raising thread until the panels exist, so the controls are
                // always created on the UI thread.
                Invoke(new EventHandler<RecorderBuilderEventArg>(RecorderBuilder_RecordersAdded), sender, e);
                return;
            }
            foreach (var recorder in e.Recorders)
                pnlRecorders.Controls.Add(new RecorderUI(recorder));
        }

        private void RecorderBuilder_RecordersRemoved(object sender, RecorderBuilderEventArg e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<RecorderBuilderEventArg>(RecorderBuilder_RecordersRemoved), sender, e);
                return;
            }
            // ToArray takes a snapshot first, because removing panels from Controls while
            // enumerating it would change the collection mid-loop.
            foreach (var ui in pnlRecorders.Controls.OfType<RecorderUI>().Where(ui => e.Recorders.Contains(ui.Recorder)).ToArray())
            {
                pnlRecorders.Controls.Remove(ui);
                // Remove does not dispose the control, so each removed panel is disposed here.
                ui.Dispose();
            }
        }

        private void mnuAdvancedSettings_Click(object sender, EventArgs e)
        {
            AdvancedSettings.Edit(this);
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Close goes through OnFormClosing, so exiting from the menu also disposes the
            // recorders.
            Close();
        }

        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.mnuSettings = new ToolStripMenuItem();
            this.mnuAdvancedSettings = new ToolStripMenuItem();
            this.mnuExit = new ToolStripMenuItem();
            this.pnlRecorders = new FlowLayoutPanel();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.mnuSettings });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(824, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // mnuSettings
            // 
            this.mnuSettings.DropDownItems.AddRange(new ToolStripItem[] { this.mnuAdvancedSettings, this.mnuExit });
            this.mnuSettings.Name = "mnuSettings";
            this.mnuSettings.Text = "&Settings";
            // 
            // mnuAdvancedSettings
            // 
            this.mnuAdvancedSettings.Name = "mnuAdvancedSettings";
            this.mnuAdvancedSettings.Text = "&Advanced Settings...";
            this.mnuAdvancedSettings.Click += new EventHandler(this.mnuAdvancedSettings_Click);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new EventHandler(this.mnuExit_Click);
            // 
            // pnlRecorders
            // 
            this.pnlRecorders.AutoScroll = true;
            this.pnlRecorders.BackColor = Color.White;
            this.pnlRecorders.Dock = DockStyle.Fill;
            this.pnlRecorders.Location = new Point(0, 24);
            this.pnlRecorders.Name = "pnlRecorders";
            this.pnlRecorders.Size = new Size(824, 406);
            this.pnlRecorders.TabIndex = 1;
            // 
            // Main
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(824, 430);
            this.Controls.Add(this.pnlRecorders);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Main";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Audio Logger Recorder";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
