using System;
using System.Runtime.InteropServices;

namespace AudioLogger.Common
{
    /// <summary>
    /// A folder, local or on a share (\\computer\share\...), with the account that reaches the share.
    /// Two paths are the same folder when their Directory is, whatever its case.
    /// </summary>
    [Serializable]
    public class DirectoryPath
    {
        public string Directory { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }

        public bool IsUNCPath
        {
            get { return Directory != null && Directory.StartsWith(@"\\"); }
        }

        /// <summary>
        /// The computer a share path names, or "localhost" for a local one.
        /// </summary>
        public string GetComputerName()
        {
            if (!IsUNCPath) return "localhost";
            int end = Directory.IndexOf('\\', 2);
            return end < 0 ? Directory.Substring(2) : Directory.Substring(2, end - 2);
        }

        public static bool DirectoryExists(DirectoryPath path)
        {
            return path != null && !string.IsNullOrEmpty(path.Directory) && System.IO.Directory.Exists(path.Directory);
        }

        /// <summary>
        /// Logs on to the share of every share path with its account. Only Windows has such a
        /// connection; elsewhere a share is reached through its mount point, a local path.
        /// </summary>
        public static void EnsureConnectionToDirectoriesOnShare(params DirectoryPath[] paths)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            foreach (DirectoryPath path in paths)
            {
                if (path == null || !path.IsUNCPath)
                    continue;
                NetResource resource = new NetResource();
                resource.Type = 1; // RESOURCETYPE_DISK
                resource.RemoteName = path.GetShareName();
                string user = string.IsNullOrEmpty(path.UserName) ? null : string.IsNullOrEmpty(path.Domain) ? path.UserName : path.Domain + "\\" + path.UserName;
                WNetAddConnection2(resource, user == null ? null : path.Password, user, 0);
            }
        }

        private string GetShareName()
        {
            int end = Directory.IndexOf('\\', 2);
            if (end >= 0)
                end = Directory.IndexOf('\\', end + 1);
            return end < 0 ? Directory : Directory.Substring(0, end);
        }

        public override bool Equals(object obj)
        {
            DirectoryPath other = obj as DirectoryPath;
            return other != null && string.Equals(other.Directory, Directory, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return Directory == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Directory);
        }

        [StructLayout(LayoutKind.Sequential)]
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

        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2(NetResource netResource, string password, string userName, int flags);
    }
}
