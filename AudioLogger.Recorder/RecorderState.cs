using System;

namespace AudioLogger.Recorder
{
    /// <summary>
    /// The problems a recorder can have at once; RecorderStateLevel is derived from them.
    /// </summary>
    [Flags]
    public enum RecorderStateDetail
    {
        None = 0,
        CriticalMp3DiskSpace = 1,
        CriticalWaveDiskSpace = 2,
        InsufficientMp3DiskSpace = 4,
        InsufficientWavDiskSpace = 8,
        InvalidRecordChannel = 16,
        LicenseProblem = 32,
        ProblemInMp3Directory = 64,
        ProblemInWavDirectory = 128
    }

    /// <summary>
    /// Normal records, Warning records with a problem shown, Dead does not record.
    /// </summary>
    public enum RecorderStateLevel
    {
        Normal,
        Warning,
        Dead
    }

    /// <summary>
    /// The free-space state of a drive as FreespaceManager last saw it.
    /// </summary>
    public enum DriveState
    {
        Normal,
        Warning,
        NoSpace
    }
}
