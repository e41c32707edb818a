using System.IO;
using System.Runtime.InteropServices;
using DaldaRa;

namespace AudioLogger.Common
{
    /// <summary>
    /// A server's stream as the client reads it over remoting. The client knows this type, and its
    /// Read marks the buffer [In, Out], so the bytes read into it on the server come back; Mono's
    /// Stream.Read does not mark it, and there the client's buffer would stay as it was sent.
    /// </summary>
    public class RemoteReadStream : SampleStreamWrapper
    {
        public RemoteReadStream(Stream baseStream) : base(baseStream)
        {
        }

        public override int Read([In, Out] byte[] buffer, int offset, int count)
        {
            return baseStream.Read(buffer, offset, count);
        }

        public override long Length
        {
            get { return baseStream.Length; }
        }

        public override long Position
        {
            get { return baseStream.Position; }
            set { baseStream.Position = value; }
        }
    }
}
