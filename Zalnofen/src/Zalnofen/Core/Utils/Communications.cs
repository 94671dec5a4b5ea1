using System.Windows.Forms;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Utils
{
    /// <summary>
    /// Tells the user what went wrong.
    /// </summary>
    public interface ICommunications
    {
        void InformUser(string message, string caption);
        void Error(string message);
    }

    public class Communications : ICommunications
    {
        public void InformUser(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void Error(string message)
        {
            MessageBox.Show(message, Strings.MsgError, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
