using System;
using System.Diagnostics;

namespace Zalnofen.Core.Utils
{
    public static class WebHelper
    {
        /// <summary>
        /// Opens a page or web address in the user's browser. Mono can't open a document through
        /// the shell, so on Unix xdg-open does it.
        /// </summary>
        public static void ShowHtml(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + path.Replace('\\', '/') + "\"") { UseShellExecute = false });
            else
                Process.Start(path);
        }
    }
}
