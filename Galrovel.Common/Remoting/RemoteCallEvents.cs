using System;

namespace Galrovel.Common.Remoting
{
    /// <summary>
    /// Failure events of one proxy from ActivatorHelper. Cast the proxy to RemoteCallEvents to
    /// subscribe; the calls run locally and never reach the server.
    /// </summary>
    public class RemoteCallEvents : MarshalByRefObject
    {
        /// <summary>
        /// The server answered that no service is registered at the proxy's URL.
        /// </summary>
        public event Action<MethodCallFailureEventArgs> ServiceNotAvailable;

        /// <summary>
        /// The server could not be reached (socket failure).
        /// </summary>
        public event Action<MethodCallFailureEventArgs> ServerUnavailable;

        /// <summary>
        /// Any other remoting failure.
        /// </summary>
        public event Action<MethodCallFailureEventArgs> GeneralRemotingError;

        internal void RaiseServiceNotAvailable(MethodCallFailureEventArgs e)
        {
            if (ServiceNotAvailable != null) ServiceNotAvailable(e);
        }

        internal void RaiseServerUnavailable(MethodCallFailureEventArgs e)
        {
            if (ServerUnavailable != null) ServerUnavailable(e);
        }

        internal void RaiseGeneralRemotingError(MethodCallFailureEventArgs e)
        {
            if (GeneralRemotingError != null) GeneralRemotingError(e);
        }
    }
}
