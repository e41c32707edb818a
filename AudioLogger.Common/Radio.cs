using System;

namespace AudioLogger.Common
{
    /// <summary>
    /// A radio as the server stores it; ID -1 means none or not stored yet. Radios with the same ID
    /// are the same radio.
    /// </summary>
    [Serializable]
    public class Radio
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public RecordFormat RecordFormat { get; set; }
        public bool Stereo { get; set; }
        public Mp3Settings Mp3Settings { get; set; }

        public override bool Equals(object obj)
        {
            Radio other = obj as Radio;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
