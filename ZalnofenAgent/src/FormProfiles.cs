using System.Windows.Forms;

namespace ZalnofenAgent
{
    /// <summary>
    /// The OTP profiles form; the agent uses only its PIN cache, which "Clear Cached PIN" resets.
    /// </summary>
    class FormProfiles : Form
    {
        internal static string CachedPIN = "";
        internal static bool IsPINCached;
    }
}
