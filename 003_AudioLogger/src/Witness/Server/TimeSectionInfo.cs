namespace Witness.Server
{
    /// <summary>
    /// Public form of a section: the file, the byte offset of the first sample wanted, and the
    /// sample count.
    /// </summary>
    public struct TimeSectionInfo
    {
        public string FilePath;
        public uint ByteOffsetToRequestedSample;
        public uint SampleCountToRequest;
    }
}
