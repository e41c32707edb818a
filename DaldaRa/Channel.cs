using System;

namespace DaldaRa
{
    /// <summary>
    /// An audio input or output of a device. Channels are kept in the binary-serialized settings
    /// and compared by value, so a channel read back equals the one a device list offers.
    /// </summary>
    [Serializable]
    public abstract class Channel
    {
        private int deviceID;
        private bool isInput;
        private string description;

        protected Channel(int deviceID, bool isInput, string description)
        {
            this.deviceID = deviceID;
            this.isInput = isInput;
            this.description = description;
        }

        /// <summary>
        /// Gets the device number; -1 selects the default device.
        /// </summary>
        public int DeviceID
        {
            get { return deviceID; }
        }

        public bool IsInput
        {
            get { return isInput; }
        }

        /// <summary>
        /// Gets the name shown to the user.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        public override string ToString()
        {
            return description;
        }

        /// <summary>
        /// Equal when of the same type, direction and device; the description is only a name.
        /// </summary>
        public override bool Equals(object obj)
        {
            Channel other = obj as Channel;
            return other != null && other.GetType() == GetType() &&
                other.deviceID == deviceID && other.isInput == isInput;
        }

        public override int GetHashCode()
        {
            return deviceID ^ (isInput ? 1 : 0) ^ GetType().GetHashCode();
        }
    }

    /// <summary>
    /// A DirectSound device; an empty Guid selects the default device.
    /// </summary>
    [Serializable]
    public class DirectSoundChannel : Channel
    {
        private Guid deviceGuid;

        public DirectSoundChannel(Guid deviceGuid, bool isInput, string description)
            : base(0, isInput, description)
        {
            this.deviceGuid = deviceGuid;
        }

        public Guid DeviceGuid
        {
            get { return deviceGuid; }
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((DirectSoundChannel)obj).deviceGuid == deviceGuid;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ deviceGuid.GetHashCode();
        }
    }
}
