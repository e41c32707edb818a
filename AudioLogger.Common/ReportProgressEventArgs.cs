using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// The args of IProgramExporter.ReportProgress.
    /// </summary>
    public class ReportProgressEventArgs : EventArgs
    {
        public DbScheduleAppointment Program { get; set; }

        /// <summary>
        /// Percent done, 0 to 100.
        /// </summary>
        public double Progress { get; set; }
    }
}
