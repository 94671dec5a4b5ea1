using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace ZalnofenAgent
{
    static class Program
    {
        public static readonly string localMutexName = "6B1E2A0C-8F3D-4C55-9A71-3E0D2B7F4C19";
        public static readonly string globalMutexName = "Global\\" + localMutexName;

        /// <summary>
        /// Held for the whole run, so that a second copy of the agent cannot start; UACSelfElevation
        /// releases them before it starts the elevated copy.
        /// </summary>
        public static Mutex mutexLocal;
        public static Mutex mutexGlobal;

        /// <summary>
        /// The installer starts the agent with the argument "Installer", while the configuration is
        /// still expected to be incomplete.
        /// </summary>
        public static bool startedByInstaller;

        /// <summary>
        /// UACSelfElevation restarts the agent with "RunAsAdmin", or with "RunAsAdmincancelled" when
        /// the elevation was declined; both start it as usual.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool createdLocal;
            bool createdGlobal;

            mutexLocal = new Mutex(true, localMutexName, out createdLocal);
            if (!createdLocal)
            {
                EventLog.WriteEntry("Zalnofen Agent", "Zalnofen Agent instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }
            mutexGlobal = new Mutex(true, globalMutexName, out createdGlobal);
            if (!createdGlobal)
            {
                EventLog.WriteEntry("Zalnofen Agent", "Zalnofen Agent instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }

            startedByInstaller = args.Length > 0 && args[0].Equals("Installer", StringComparison.OrdinalIgnoreCase);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (NotifyIcon icon = new NotifyIcon())
            {
                icon.Icon = Properties.Resources.TrayIcon;
                icon.Text = "Zalnofen Workstation Agent";
                // The menu is made once the message loop runs, so that the Application.Exit with
                // which Create ends a tampered configuration ends the agent.
                EventHandler start = null;
                start = (sender, e) =>
                {
                    Application.Idle -= start;
                    icon.ContextMenuStrip = new ContextMenus().Create();
                    icon.Visible = true;
                };
                Application.Idle += start;
                Application.Run();
                icon.Visible = false;
            }
        }
    }
}
