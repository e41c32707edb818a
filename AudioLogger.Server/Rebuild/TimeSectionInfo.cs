namespace AudioLogger.Server.Rebuild
{
    /// <summary>
    /// Public form of a section: the file, the byte offset of the first sample wanted, the
    /// sample count and the bytes they take.
    /// </summary>
    public struct TimeSectionInfo
    {
        public string FilePath;
        public uint ByteOffsetToRequestedSample;
        public uint SampleCountToRequest;
        public long ByteCountToRequest;
    }
}
