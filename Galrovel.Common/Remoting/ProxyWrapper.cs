/*
 * Wraps a remoting transparent proxy in a second RealProxy so every call passes through Invoke.
 * Invoke forwards the call to the underlying proxy and, on a failure that is not an
 * InternalServerException, sorts the error into service-not-found, socket or general. It then
 * raises the matching events and acts on the ActionToTake the handlers set: cancel, retry, replace
 * the reply, or swap in a recovered proxy and retry. Calls to RemoteCallEvents members are served
 * locally by a per-proxy events object, not sent to the server. MethodCallFailureEventArgs carries
 * the failure to handlers and their choice back.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Galrovel.Common.Remoting
{
    class ProxyWrapper : RealProxy, IRemotingTypeInfo
    {
        #region IRemotingTypeInfo Members

        /// <summary>
        /// Lets the wrapped proxy be cast to RemoteCallEvents so callers can reach this proxy's
        /// events; every other cast is answered by the underlying proxy.
        /// </summary>
        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.Equals(typeof(RemoteCallEvents)) || (((IRemotingTypeInfo)_underlyingProxy).CanCastTo(fromType, o));
        }

        public string TypeName
        {
            get
            {
                return ((IRemotingTypeInfo)_underlyingProxy).TypeName;
            }
            set
            {
                ((IRemotingTypeInfo)_underlyingProxy).TypeName = value;
            }
        }

        #endregion

        private string _url;
        private RealProxy _underlyingProxy;


        /// <summary>
        /// The base class gets the underlying proxy's proxied type, so the new transparent proxy
        /// presents the same service type; the URI kept here reaches handlers as ServiceURL.
        /// </summary>
        public ProxyWrapper(object transparentProxy) : base(RemotingServices.GetRealProxy(transparentProxy).GetProxiedType())
        {
            if (!RemotingServices.IsTransparentProxy(transparentProxy))
            {
                throw new ArgumentException("The object passed to ProxyWrapper constructor is not a transparent proxy");
            }

            _underlyingProxy = RemotingServices.GetRealProxy(transparentProxy);
            _url = RemotingServices.GetObjectUri((MarshalByRefObject)transparentProxy);
        }

        [NonSerialized]
        private RemoteCallEvents _callEvents;

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage mc = msg as IMethodCallMessage;
            // Members declared on RemoteCallEvents or a type it derives from, except those
            // declared on object, run on the local events object, created on first use. Object
            // members such as ToString still go to the server.
            if (mc != null && mc.MethodBase.DeclaringType != typeof(object) && mc.MethodBase.DeclaringType.IsAssignableFrom(typeof(RemoteCallEvents)))
            {
                if (_callEvents == null) _callEvents = new RemoteCallEvents();
                return RemotingServices.ExecuteMessage(_callEvents, mc);
            }
            IMethodReturnMessage retMessage;
            // A shallow copy of the call taken before any attempt, so each retry sends a fresh
            // copy rather than the message the failed attempt used.
            IMessage origMsg = CloneMessage(msg);
            while (true)
            {
                retMessage = (IMethodReturnMessage)_underlyingProxy.Invoke(msg);
                // An InternalServerException marks an error thrown by service code and wrapped by
                // ServerExceptionPolicySink, so it is returned as is, with no events or retry.
                if (retMessage.Exception != null && !(retMessage.Exception is InternalServerException))
                {
                    MethodCallFailureEventArgs e = new MethodCallFailureEventArgs(_url, (IMethodCallMessage)msg, retMessage.Exception);
                    // If no handler changes this, DoNothing matches no case and the failed reply
                    // is returned.
                    e.ActionToTake = ServerUnavailableAction.DoNothing;
                    // "Service not found", in any case (Mono's is "Requested service not found"),
                    // raises only this proxy's event. Socket errors raise the global event and then
                    // this proxy's. All other errors raise the general error event.
                    if (retMessage.Exception is RemotingException && retMessage.Exception.Message.IndexOf("Service not found", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // The per-proxy events object only exists once a RemoteCallEvents member
                        // was called through this proxy; until then nothing is raised here.
                        if (_callEvents != null) _callEvents.RaiseServiceNotAvailable(e);
                    }
                    else if (retMessage.Exception is System.Net.Sockets.SocketException || IsMonoSocketFailure(retMessage.Exception))
                    {
                        ActivatorHelper.RaiseServerUnavailable(e);
                        if (_callEvents != null) _callEvents.RaiseServerUnavailable(e);
                    }
                    else
                    {
                        if (_callEvents != null) _callEvents.RaiseGeneralRemotingError(e);
                    }
                    // Cancel returns a ServiceCallCancelledException that carries CancelUserData.
                    // Retry loops with no attempt limit until a handler picks another action.
                    switch (e.ActionToTake)
                    {
                        case ServerUnavailableAction.Cancel:
                            return new ReturnMessage(new ServiceCallCancelledException(retMessage.MethodBase.DeclaringType, retMessage.MethodBase, retMessage.Exception, e.CancelUserData), (IMethodCallMessage)msg);
                        case ServerUnavailableAction.Retry:
                            msg = CloneMessage(origMsg);
                            continue;
                        case ServerUnavailableAction.ReplaceReturnMessage:
                            // A null replacement falls through to returning the original failed
                            // reply.
                            if (e.ReturnMessageToReplace != null) return e.ReturnMessageToReplace;
                            break;
                        case ServerUnavailableAction.ReplaceRecoveredProxyAndRetry:
                            // Without a recovered proxy, this also ends in returning the original
                            // failed reply.
                            if (e.RecoveredPoxy == null) break;
                            RealProxy recoveredRealProxy = RemotingServices.GetRealProxy(e.RecoveredPoxy);
                            // If the recovered proxy is itself a ProxyWrapper, its inner proxy is
                            // taken so wrappers never nest. The swap persists for all later calls
                            // on this wrapper.
                            ProxyWrapper wrapper = recoveredRealProxy as ProxyWrapper;
                            if (wrapper == null)
                            {
                                _underlyingProxy = recoveredRealProxy;
                            }
                            else
                            {
                                _underlyingProxy = wrapper._underlyingProxy;
                            }
                            msg = CloneMessage(origMsg);
                            continue;
                    }
                }
                break;
            }
            return retMessage;
        }

        /// <summary>
        /// Mono's TCP channel reports a socket failure (refused, reset or closed connection) as a
        /// RemotingException raised in its client transport sink.
        /// </summary>
        private static bool IsMonoSocketFailure(Exception ex)
        {
            return ex is RemotingException && ex.StackTrace != null && ex.StackTrace.Contains("TcpClientTransportSink");
        }

        private static MethodInfo messageMemberwiseClone;

        /// <summary>
        /// Invokes the protected Object.MemberwiseClone through reflection, caching its MethodInfo.
        /// The result is a shallow copy whose argument references are shared with the source.
        /// </summary>
        private static IMessage CloneMessage(IMessage msg)
        {
            if (messageMemberwiseClone == null)
                messageMemberwiseClone = typeof(Object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

            return ((IMessage)messageMemberwiseClone.Invoke(msg, null));
        }

        /// <summary>
        /// ObjRef creation is delegated, so marshaling this proxy refers to the same remote object
        /// as the underlying proxy.
        /// </summary>
        public override ObjRef CreateObjRef(Type requestedType)
        {
            return _underlyingProxy.CreateObjRef(requestedType);
        }
    }

    /// <summary>
    /// Handlers read the failed call, URL and exception from these args, and write back
    /// ActionToTake plus whatever data the chosen action needs.
    /// </summary>
    public class MethodCallFailureEventArgs : EventArgs
    {
        public ServerUnavailableAction ActionToTake { get; set; }

        public Type ServiceType
        {
            get
            {
                // The ReflectedType of the called method, that is, the type through which the
                // method was reached.
                return MethodCallMessage.MethodBase.ReflectedType;
            }
        }

        public MethodBase Method
        {
            get { return MethodCallMessage.MethodBase; }
        }

        public IMethodCallMessage MethodCallMessage { get; private set; }
        public string ServiceURL { get; private set; }
        public Exception Exception { get; private set; }
        public object CancelUserData { get; set; }
        private MarshalByRefObject recoveredProxy;
        public MarshalByRefObject RecoveredPoxy
        {
            get { return recoveredProxy; }
            // Rejects anything that is not a transparent proxy, because Invoke calls GetRealProxy
            // on this value.
            set
            {
                if (!RemotingServices.IsTransparentProxy(value))
                    throw new ArgumentException("The recovered proxy must be a transparent proxy to the service.", "value");
                recoveredProxy = value;
            }
        }


        /// <summary>
        /// Read only under ReplaceReturnMessage, where it is returned to the caller in place of the
        /// failed reply.
        /// </summary>
        public IMethodReturnMessage ReturnMessageToReplace { get; set; }

        public MethodCallFailureEventArgs(string serviceURL, IMethodCallMessage methodCallMessage)
            : this(serviceURL, methodCallMessage, null)
        { }

        public MethodCallFailureEventArgs(string serviceURL, IMethodCallMessage methodCallMessage, Exception ex)
        {
            ServiceURL = serviceURL;
            MethodCallMessage = methodCallMessage;
            Exception = ex;
        }
    }
}
