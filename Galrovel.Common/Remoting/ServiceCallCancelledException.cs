/*
 * Exception reporting that a service call was cancelled because the service could not be reached.
 * It records the service type, the called method and optional caller data. The shorter constructor
 * passes null user data to the full one, which builds the message from the type and method names.
 * The serialization constructor reads back the same three keys that GetObjectData writes, so the
 * properties survive when the exception is copied.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Galrovel.Common.Remoting
{
    /// <summary>
    /// Serializable: Mono copies an exception that a proxy's return message carries.
    /// </summary>
    [Serializable]
    public class ServiceCallCancelledException : ApplicationException
    {
        public Type ServiceType { get; private set; }
        public MethodBase Method { get; private set; }
        public object UserData { get; private set; }

        public ServiceCallCancelledException(Type serviceType, MethodBase method, Exception innerException)
            : this(serviceType, method, innerException, null)
        { }
        /// <summary>
        /// serviceType and method must be non-null, because their Name is read while the base
        /// message is built, before any property is set.
        /// </summary>
        public ServiceCallCancelledException(Type serviceType, MethodBase method, Exception innerException, object userData)
            : base(string.Format("Service call to service:{0}.{1} was cancelled due to unaccessibility.", serviceType.Name, method.Name), innerException)
        {
            ServiceType = serviceType;
            Method = method;
            UserData = userData;
        }

        /// <summary>
        /// Keys must match those written in GetObjectData exactly, or GetValue throws during
        /// deserialization.
        /// </summary>
        protected ServiceCallCancelledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ServiceType = (Type)info.GetValue("ServiceType", typeof(Type));
            Method = (MethodBase)info.GetValue("Method", typeof(MethodBase));
            UserData = info.GetValue("UserData", typeof(object));
        }

        /// <summary>
        /// The base call stores the message and inner exception; UserData must itself be
        /// serializable, or serializing the exception fails.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ServiceType", ServiceType);
            info.AddValue("Method", Method);
            info.AddValue("UserData", UserData);
        }
    }
}
