/*
 * Builds typed remoting proxies by wrapping the proxy from Activator.GetObject in ProxyWrapper,
 * and hosts a process-wide ServerUnavailable event that ProxyWrapper raises on socket failures.
 */
using System;

namespace Galrovel.Common.Remoting
{
    public static class ActivatorHelper
    {
        /// <summary>
        /// The tokens fill the {0}, {1}… placeholders of urlFormat in order.
        /// </summary>
        public static T GetService<T>(string urlFormat, params string[] tokens)
        {
            return GetService<T>(string.Format(urlFormat, tokens));
        }
        public static T GetService<T>(string url)
        {
            return (T)new ProxyWrapper(Activator.GetObject(typeof(T), url)).GetTransparentProxy();
        }
        public static event Action<MethodCallFailureEventArgs> ServerUnavailable;
        internal static void RaiseServerUnavailable(MethodCallFailureEventArgs e)
        {
            if (ServerUnavailable != null) ServerUnavailable(e);
        }
    }
}
