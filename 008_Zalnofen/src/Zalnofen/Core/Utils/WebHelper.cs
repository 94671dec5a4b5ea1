using System.Diagnostics;

namespace Zalnofen.Core.Utils
{
    public static class WebHelper
    {
        /// <summary>
        /// Opens a page or web address in the user's browser.
        /// </summary>
        public static void ShowHtml(string path)
        {
            Process.Start(path);
        }
    }
}
