using System.Windows.Forms;

namespace ZalnofenAgent
{
    /// <summary>
    /// A message box with an exclamation icon that stays above other windows, which the tray has
    /// none of to own it.
    /// </summary>
    static class TopMostMessageBoxWithExclamation
    {
        public static DialogResult Show(string text, string caption)
        {
            using (Form owner = new Form { TopMost = true })
            {
                return MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
