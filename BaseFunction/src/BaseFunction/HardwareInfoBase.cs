/*
 * Looks up a drive by its letter among the system's drives and reports its total size or free
 * space. Free space is given in bytes, or in K, M or G by repeated integer division by 1024.
 */
namespace BaseFunction
{//此类用于提供硬件设置相关的方法
    public class HardwareInfoBase
    {
        #region 获取磁盘容量和剩余空间

        public static long GetHardDiskSpace(string str_HardDiskName)
        {
            long totalSize = 0;
            // A letter such as "C" becomes "C:\\" and is compared exactly with DriveInfo.Name. A
            // lowercase letter or an unknown drive therefore matches nothing, and 0 is returned.
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalSize;
                    break;
                }
            }
            return totalSize;
        }
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            long freeSpace = 0;
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    // TotalFreeSpace counts every free byte on the volume, including any that
                    // quotas keep from the current user.
                    freeSpace = drive.TotalFreeSpace;
                    break;
                }
            }
            return freeSpace;
        }
        public static long GetHardDiskFreeSpace_K(string str_HardDiskName)
        {
            long freeSpace = GetHardDiskFreeSpace(str_HardDiskName);
            return freeSpace / (1024);
        }
        public static long GetHardDiskFreeSpace_M(string str_HardDiskName)
        {
            long freeSpace = GetHardDiskFreeSpace_K(str_HardDiskName);
            return freeSpace / (1024);
        }
        public static long GetHardDiskFreeSpace_G(string str_HardDiskName)
        {
            // Each step truncates: 1,610,612,736 bytes give 1,572,864 K, then 1536 M, then 1 G.
            long freeSpace = GetHardDiskFreeSpace_M(str_HardDiskName);
            return freeSpace / (1024);
        }

        #endregion
    }
}
