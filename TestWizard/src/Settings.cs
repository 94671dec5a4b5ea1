using System;
using Microsoft.Win32;

namespace TestWizard
{
    /// <summary>
    /// The ZalnofenGINA settings, kept as values of HKLM\SOFTWARE\ZalnofenGINA (the key
    /// ProgressPage.ROOT_KEY names). Writing needs administrator rights.
    /// </summary>
    public class Settings
    {
        private static readonly string ROOT_KEY = "SOFTWARE\\ZalnofenGINA";

        private static readonly Settings m_instance = new Settings();

        private Settings()
        {
        }

        /// <summary>
        /// The one instance of the settings.
        /// </summary>
        public static Settings Get
        {
            get { return m_instance; }
        }

        /// <summary>
        /// The image file shown on the login tile (the value "TileImage"); null when not set.
        /// </summary>
        public string TileImage
        {
            get { return GetSetting("TileImage") as string; }
            set { SetSetting("TileImage", value); }
        }

        /// <summary>
        /// Writes a setting, creating the key if it does not exist yet. A string[] is stored as
        /// REG_MULTI_SZ, an int as DWORD and anything else as its string (REG_SZ).
        /// </summary>
        public void SetSetting(string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ROOT_KEY))
            {
                if (value is string[])
                {
                    key.SetValue(name, value, RegistryValueKind.MultiString);
                }
                else if (value is int)
                {
                    key.SetValue(name, value, RegistryValueKind.DWord);
                }
                else
                {
                    key.SetValue(name, Convert.ToString(value), RegistryValueKind.String);
                }
            }
        }

        private object GetSetting(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ROOT_KEY))
            {
                if (key != null)
                {
                    return key.GetValue(name);
                }
            }

            return null;
        }
    }
}
