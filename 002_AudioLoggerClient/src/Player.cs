using System;
using AudioLogger.Common;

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
    }
}
