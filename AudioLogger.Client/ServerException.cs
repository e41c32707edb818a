using System;

namespace AudioLogger.Client
{
    /// <summary>
    /// A failure talking to the server, with the failure it came from.
    /// </summary>
    [Serializable]
    public class ServerException : Exception
    {
        public ServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
