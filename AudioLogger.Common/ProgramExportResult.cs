using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// How exporting one program ended; a file name means it succeeded.
    /// </summary>
    public class ProgramExportResult
    {
        /// <summary>
        /// FileName stays null here, even when state is Success.
        /// </summary>
        public ProgramExportResult(DbScheduleAppointment program, ProgramExportResultState state)
            : this(program, state, null)
        {
        }

        public ProgramExportResult(DbScheduleAppointment program, ProgramExportResultState state, Exception exception)
        {
            Program = program;
            State = state;
            Exception = exception;
        }

        /// <summary>
        /// The only constructor that sets FileName; it always reports Success with a null
        /// Exception.
        /// </summary>
        public ProgramExportResult(DbScheduleAppointment program, string fileName, bool fromAutoExport)
            : this(program, ProgramExportResultState.Success)
        {
            FileName = fileName;
            FromAutoExport = fromAutoExport;
        }

        public DbScheduleAppointment Program { get; private set; }
        public ProgramExportResultState State { get; private set; }
        public Exception Exception { get; private set; }
        public string FileName { get; private set; }
        public bool FromAutoExport { get; private set; }
    }
}
