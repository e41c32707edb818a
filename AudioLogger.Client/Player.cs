using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using AudioLogger.Client;
using AudioLogger.Common;
using Syncfusion.Schedule;

namespace Galrovel.Common.Dialogs
{
    /// <summary>
    /// Asks for the silences of a radio between two times; a handler fills SilenceRanges.
    /// </summary>
    public class SilenceQueryEventArgs : EventArgs
    {
        public SilenceQueryEventArgs(int radioID, DateTime start, DateTime end)
        {
            RadioID = radioID;
            Start = start;
            End = end;
        }

        public int RadioID { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public SilenceDescriptor[] SilenceRanges { get; set; }
    }

    /// <summary>
    /// The programme preview: the radio and server it plays from, what the logged-on user may do
    /// in it, and the exporter that rebuilds a programme; SilenceQuery gives a programme's
    /// silences. (It lives beside the other dialogs the presenter imports, as the
    /// continuous player's Player is DaldaRa's.)
    /// </summary>
    public static class Player
    {
        public static event EventHandler<SilenceQueryEventArgs> SilenceQuery;

        public static Radio Radio { get; private set; }
        public static string ServerName { get; private set; }
        public static string WorkingFolder { get; private set; }
        public static bool AllowEdit { get; private set; }
        public static bool AllowManagerEdit { get; private set; }
        public static bool AllowRebuild { get; private set; }
        public static bool AllowAdministration { get; private set; }
        public static IProgramExporter Exporter { get; private set; }

        public static void SetParameters(Radio radio, string serverName, string workingFolder, bool allowEdit, bool allowManagerEdit, bool allowRebuild, bool allowAdministration, IProgramExporter exporter)
        {
            Radio = radio;
            ServerName = serverName;
            WorkingFolder = workingFolder;
            AllowEdit = allowEdit;
            AllowManagerEdit = allowManagerEdit;
            AllowRebuild = allowRebuild;
            AllowAdministration = allowAdministration;
            Exporter = exporter;
        }

        /// <summary>
        /// Plays a programme of the radio set above in a window with the player control: its audio
        /// comes from the server's HTTP host (as the exporter asks for it) into a temporary file,
        /// and its silences, asked through SilenceQuery, are listed under the player.
        /// </summary>
        public static void Preview(IWin32Window owner, ScheduleAppointment programme)
        {
            SilenceQueryEventArgs query = new SilenceQueryEventArgs(Radio.ID, programme.StartTime, programme.EndTime);
            EventHandler<SilenceQueryEventArgs> handler = SilenceQuery;
            if (handler != null)
                handler(null, query);
            CultureInfo culture = ((ProgramExporter)Exporter).Culture;
            string url = string.Format("http://{0}:4000/audiologger_{1}~{2}.wav?RadioID={3}", ServerName,
                programme.StartTime.ToString("yyyyMMdd-HHmmss", culture), programme.EndTime.ToString("yyyyMMdd-HHmmss", culture), Radio.ID);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
            try
            {
                using (WebClient client = new WebClient())
                    client.DownloadFile(url, file);
                using (Form form = new Form())
                using (LanroTia.Player player = new LanroTia.Player())
                {
                    form.Text = programme.Subject;
                    form.ClientSize = new Size(520, 260);
                    form.StartPosition = FormStartPosition.CenterParent;
                    player.Dock = DockStyle.Fill;
                    form.Controls.Add(player);
                    if (query.SilenceRanges != null && query.SilenceRanges.Length != 0)
                        form.Controls.Add(new Label()
                        {
                            Dock = DockStyle.Bottom,
                            AutoSize = true,
                            Text = string.Join(Environment.NewLine, query.SilenceRanges.Select(r => string.Format(MultiLang.ml.ml_string(404, "از  {0:HH:mm:ss} تا  {1:HH:mm:ss}"),
                                DateTime.Today.Add(r.From), DateTime.Today.Add(r.To))).ToArray())
                        });
                    form.Shown += delegate { player.SetSoundItem(file); };
                    form.FormClosing += delegate { player.CloseMedia(); };
                    form.ShowDialog(owner);
                }
            }
            catch (WebException ex)
            {
                MessageBox.Show(owner, ex.Message, programme.Subject, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
