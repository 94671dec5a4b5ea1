using System;

namespace Registration
{
    /// <summary>
    /// Facts about the operating system the wizard runs on.
    /// </summary>
    public static class OsInfo
    {
        /// <summary>
        /// True on a 64-bit operating system, also when this process runs as 32-bit.
        /// </summary>
        public static bool Is64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// True on Windows Vista or later (Windows NT 6.0 and up), where credential providers
        /// replace the GINA. False on any other platform.
        /// </summary>
        public static bool IsVistaOrLater()
        {
            OperatingSystem os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
        }
    }
}
