using System;

namespace DaldaRa
{
    /// <summary>
    /// Address of a media file. A value type: unset fields are compared with <see cref="Empty"/>.
    /// </summary>
    [Serializable]
    public struct MediaURI
    {
        public static readonly MediaURI Empty = new MediaURI();

        private string uri;

        public MediaURI(string uri)
        {
            this.uri = uri;
        }

        public string URI
        {
            get { return uri; }
        }

        public override string ToString()
        {
            return uri;
        }
    }
}
