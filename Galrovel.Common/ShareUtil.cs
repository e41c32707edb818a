using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Galrovel.Common
{
    /// <summary>
    /// Connects to a shared folder under given credentials.
    /// </summary>
    internal static class ShareUtil
    {
        private const int ResourceTypeDisk = 1;
        private const int ErrorSessionCredentialConflict = 1219;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class NetResource
        {
            public int Scope;
            public int Type;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string username, int flags);

        /// <summary>
        /// On Windows logs on to the share (an existing connection to it is kept). Mono has no
        /// share logon: the path is used as a local folder, as it is mounted.
        /// </summary>
        public static void ConnectToSharedPath(string sharedPath, string username, string password, string domain)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                return;
            var user = string.IsNullOrEmpty(domain) ? username : domain + "\\" + username;
            var result = WNetAddConnection2(new NetResource { Type = ResourceTypeDisk, RemoteName = sharedPath.TrimEnd('\\') }, password, user, 0);
            if (result != 0 && result != ErrorSessionCredentialConflict)
                throw new Win32Exception(result);
        }
    }
}
