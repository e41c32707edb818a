using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace AudioLogger.Client
{
    /// <summary>
    /// The client's window: it holds the presenter, asks for the settings when there are none,
    /// lets the presenter log in and closes when the presenter asks to exit.
    /// </summary>
    public class MainForm : KryptonForm
    {
        private AudioLoggerPresenter presenter;

        public MainForm()
        {
            Text = "AudioLogger";
            ClientSize = new Size(1024, 720);
            StartPosition = FormStartPosition.CenterScreen;
            presenter = new AudioLoggerPresenter();
            presenter.Dock = DockStyle.Fill;
            presenter.ExitRequested += new EventHandler<ExitRequestedEventArgs>(presenter_ExitRequested);
            Controls.Add(presenter);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The presenter asks for settings only when it is given a role, so a first start is
            // asked here before the login.
            if (!Settings.ReadSettingsFromFile())
            {
                Settings settings = new SettingsUI().ShowDialog(this, new Settings());
                if (settings == null)
                {
                    Close();
                    return;
                }
                Settings.SetSettings(settings, true);
            }
            try
            {
                // The texts are Persian by default, and the server's audio host reads dates on the
                // Persian calendar, so the schedule (and the exports it names) take fa-IR.
                if (!presenter.Initialize(null, null, null, "fa-IR"))
                    Close();
            }
            catch (ServerException ex)
            {
                // The presenter reports a schedule it could not load as a ServerException.
                KryptonMessageBox.Show(this, ex.Message + Environment.NewLine + ex.InnerException.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        private void presenter_ExitRequested(object sender, ExitRequestedEventArgs e)
        {
            e.ExitConfirmed = true;
            Close();
        }
    }
}
