/*
 * Reports disk geometry and free-space figures for a folder or network share, and returns null
 * when the folder cannot be queried. On Windows the static GetInfo calls two kernel32 functions,
 * the cluster-based query first and then the byte-based one. It fills an instance whose setters
 * are private, through the private constructor. On Unix it reads byte counts from the drive that
 * holds the folder. The credential overload first passes the credentials to
 * ShareUtil.ConnectToSharedPath and then runs the same query.
 */
using System;
using System.Runtime.InteropServices;

namespace Galrovel.Common
{
    /// <summary>
    /// بدست آوردن مشخصات عمومی یک مسیر اشتراک گذاری شده
    /// </summary>
    public class SharedPathInfo
    {
        /// <summary>
        /// SetLastError lets a caller read the failure code with Marshal.GetLastWin32Error after a
        /// false return.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, out ulong lpFreeBytesAvailable, out ulong lpTotalNumberOfBytes, out ulong lpTotalNumberOfFreeBytes);
        
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetDiskFreeSpace(string lpRootPathName, out UInt32 lpSectorsPerCluster, out UInt32 lpBytesPerSector, out UInt32 lpNumberOfFreeClusters, out UInt32 lpTotalNumberOfClusters);

        /// <summary>
        /// گرفتن مشخصات مسیر اشتراک گذاری شده
        /// </summary>
        public static SharedPathInfo GetInfo(string sharedPath)
        {
            uint sectorsPerCluster;
            uint bytesPerSector;
            uint numberOfFreeClusters;
            uint totalNumberOfClusters;
            // kernel32 is missing on Mono: the drive holding the folder gives the byte counts there
            // (cluster data stays 0), and a missing folder yields null as a failed call would.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                if (!System.IO.Directory.Exists(sharedPath)) return null;
                var drive = new System.IO.DriveInfo(System.IO.Path.GetFullPath(sharedPath));
                return new SharedPathInfo() { SharedPath = sharedPath, TotalFreeSpace = (ulong)drive.TotalFreeSpace, TotalNumberOfBytes = (ulong)drive.TotalSize, FreeBytesAvailable = (ulong)drive.AvailableFreeSpace };
            }
            // Both native calls must succeed: a false return from this cluster query ends with
            // null before the byte query is attempted.
            if (!GetDiskFreeSpace(sharedPath, out sectorsPerCluster, out bytesPerSector, out numberOfFreeClusters, out totalNumberOfClusters))
            {
                return null;
            }
            ulong freeBytesAvailable;
            ulong totalNumberOfBytes;
            ulong totalNumberOfFreeBytes;
            // FreeBytesAvailable is the space usable by the calling user and can be below the
            // volume's total free bytes when quotas apply, so both are kept.
            if (!GetDiskFreeSpaceEx(sharedPath, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes))
            {
                return null;
            }
            return new SharedPathInfo()
            {
                SharedPath = sharedPath,

                SectorsPerCluster = sectorsPerCluster,
                BytesPerSector = bytesPerSector,
                NumberOfFreeClusters = numberOfFreeClusters,
                TotalNumberOfClusters = totalNumberOfClusters,
                TotalFreeSpace = totalNumberOfFreeBytes,
                TotalNumberOfBytes = totalNumberOfBytes,
                FreeBytesAvailable = freeBytesAvailable
            };
        }

        /// <summary>
        /// گرفتن مشخصات مسیر اشتراک گذاری شده
        /// </summary>
        /// <param name="sharedPath">مسیر اشتراک گذاری شده</param>
        public static SharedPathInfo GetInfo(string sharedPath, string username, string password, string domain)
        {
            // The connection result is not checked here; the single-argument GetInfo then returns
            // null if the share still cannot be queried.
            ShareUtil.ConnectToSharedPath(sharedPath, username, password, domain);
            return GetInfo(sharedPath);
        }

        /// <summary>
        /// Private, so instances come only from GetInfo's object initializers.
        /// </summary>
        private SharedPathInfo()
        { }

        public string SharedPath { get; private set; }

        /// <summary>
        /// Cluster size in bytes is SectorsPerCluster times BytesPerSector, for example 8 × 512 =
        /// 4096.
        /// </summary>
        public uint SectorsPerCluster { get; private set; }

        public uint BytesPerSector { get; private set; }

        public uint NumberOfFreeClusters { get; private set; }

        public uint TotalNumberOfClusters { get; private set; }


        /// <summary>
        /// Free bytes on the whole volume, regardless of any per-user quota.
        /// </summary>
        public ulong TotalFreeSpace { get; private set; }

        public ulong TotalNumberOfBytes { get; private set; }

        public ulong FreeBytesAvailable { get; private set; }

    }
}
