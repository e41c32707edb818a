using System;
using System.Reflection;

namespace Galrovel.Common.Remoting
{
    public class ServiceCallCancelledException : ApplicationException
    {
        public Type ServiceType { get; private set; }
        public MethodBase Method { get; private set; }
        public object UserData { get; private set; }

        /// <summary>
        /// UserData is left null when this overload is used.
        /// </summary>
        public ServiceCallCancelledException(Type serviceType, MethodBase method, Exception innerException)
            : this(serviceType, method, innerException, null)
        { }
        /// <summary>
        /// The message is built from serviceType.Name and method.Name, so both arguments must be
        /// non-null or construction itself throws.
        /// </summary>
        public ServiceCallCancelledException(Type serviceType, MethodBase method, Exception innerException, object userData)
            : base(string.Format("Service call to service:{0}.{1} was cancelled due to unaccessibility.", serviceType.Name, method.Name), innerException)
        {
            ServiceType = serviceType;
            Method = method;
            UserData = userData;
        }
    }
}
