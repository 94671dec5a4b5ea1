using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Registration
{
    /// <summary>
    /// Registers, removes, enables and disables the ZalnofenGINA credential provider in the
    /// registry: its COM class under HKEY_CLASSES_ROOT\CLSID (and Wow6432Node\CLSID for 32-bit
    /// programs on a 64-bit OS) and its entry in the Credential Providers list under HKLM. All of
    /// it needs administrator rights; registry errors are passed on to the caller.
    /// </summary>
    public class CredProviderManager
    {
        private static readonly string PROVIDER_GUID = "{5C1F2A8E-7B3D-4E69-9A0C-D84B6F13E275}";
        private static readonly string PROVIDER_NAME = "ZalnofenGINA Credential Provider";
        private static readonly string PROVIDER_DLL = "ZalnofenGINACredentialProvider.dll";

        private static readonly string CLSID_KEY = "CLSID\\" + PROVIDER_GUID;
        private static readonly string CLSID_6432_KEY = "Wow6432Node\\CLSID\\" + PROVIDER_GUID;
        private static readonly string PROVIDER_KEY =
            "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Authentication\\Credential Providers\\" + PROVIDER_GUID;
        private static readonly string DISABLED_VALUE = "Disabled";

        private CredProviderInfo m_cpInfo = new CredProviderInfo();

        private CredProviderManager()
        {
        }

        /// <summary>
        /// Returns a new manager, its OpMode set to INSTALL.
        /// </summary>
        public static CredProviderManager GetManager()
        {
            return new CredProviderManager();
        }

        /// <summary>
        /// Holds the OpMode that ExecuteDefaultAction carries out.
        /// </summary>
        public CredProviderInfo CpInfo
        {
            get { return m_cpInfo; }
        }

        /// <summary>
        /// Carries out CpInfo.OpMode. ENABLE and DISABLE do nothing when the provider is not
        /// registered.
        /// </summary>
        public void ExecuteDefaultAction()
        {
            switch (m_cpInfo.OpMode)
            {
                case OperationMode.INSTALL:
                    Install();
                    break;

                case OperationMode.UNINSTALL:
                    Uninstall();
                    break;

                case OperationMode.ENABLE:
                    SetDisabled(0);
                    break;

                case OperationMode.DISABLE:
                    SetDisabled(1);
                    break;
            }
        }

        /// <summary>
        /// True when both the COM class and the Credential Providers entry exist.
        /// </summary>
        public bool Registered()
        {
            return KeyExists(Registry.ClassesRoot, CLSID_KEY) && KeyExists(Registry.LocalMachine, PROVIDER_KEY);
        }

        /// <summary>
        /// True when registered and the entry's Disabled value is absent or 0.
        /// </summary>
        public bool Enabled()
        {
            if (!Registered())
            {
                return false;
            }

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PROVIDER_KEY))
            {
                object disabled = key.GetValue(DISABLED_VALUE);
                return disabled == null || Convert.ToInt32(disabled) == 0;
            }
        }

        /// <summary>
        /// True when the COM class is registered for 32-bit programs (Wow6432Node\CLSID).
        /// </summary>
        public bool Registered6432()
        {
            return KeyExists(Registry.ClassesRoot, CLSID_6432_KEY);
        }

        private void Install()
        {
            string dllPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), PROVIDER_DLL);

            WriteClsid(CLSID_KEY, dllPath);
            if (OsInfo.Is64Bit())
            {
                WriteClsid(CLSID_6432_KEY, dllPath);
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PROVIDER_KEY))
            {
                key.SetValue("", PROVIDER_NAME);
            }
        }

        private void Uninstall()
        {
            Registry.LocalMachine.DeleteSubKeyTree(PROVIDER_KEY, false);
            Registry.ClassesRoot.DeleteSubKeyTree(CLSID_KEY, false);
            Registry.ClassesRoot.DeleteSubKeyTree(CLSID_6432_KEY, false);
        }

        private void SetDisabled(int disabled)
        {
            if (!Registered())
            {
                return;
            }

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PROVIDER_KEY, true))
            {
                key.SetValue(DISABLED_VALUE, disabled, RegistryValueKind.DWord);
            }
        }

        private static void WriteClsid(string clsidKey, string dllPath)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(clsidKey))
            {
                key.SetValue("", PROVIDER_NAME);
                using (RegistryKey server = key.CreateSubKey("InprocServer32"))
                {
                    server.SetValue("", dllPath);
                    server.SetValue("ThreadingModel", "Apartment");
                }
            }
        }

        private static bool KeyExists(RegistryKey root, string path)
        {
            using (RegistryKey key = root.OpenSubKey(path))
            {
                return key != null;
            }
        }
    }
}
