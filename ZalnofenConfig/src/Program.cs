using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace ZalnofenConfig
{
    static class Program
    {
        //Unique id for global mutex - Application can only run once
        static Mutex mutexLocal;
        static Mutex mutexGlobal;

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>

        [STAThread]
        static void Main()
        {
            const string appGuidLocal = "01AF9D28-D55F-450a-9A26-92A1E05E9BB8";
            // The Global\ prefix puts this mutex in the machine-wide namespace, shared across user
            // sessions; the unprefixed name is per session.
            string appGuidGlobal = "Global\\" + appGuidLocal;

            bool mutexCreatedLocal = false;
            bool mutexCreatedGlobal = false;

            // Initiate single instance application in this session
            mutexLocal = new Mutex(
                true,
                appGuidLocal,
                out mutexCreatedLocal);

            // If mutex was not created inside of this session, another instance is already running
            if (!mutexCreatedLocal)
            {
                EventLog.WriteEntry("Zalnofen Device Configuration",
                    "Zalnofen Device Configuration instance is already running. Another instance cannot start.",
                    EventLogEntryType.Information);
                // Exit is called while mutexLocal is still referenced, so the held mutex is
                // released only as the process ends.
                Environment.Exit(0);
            }

            mutexGlobal = new Mutex(
                true,
                appGuidGlobal,
                out mutexCreatedGlobal);

            // If mutex was not created outside of this session, another instance is already running
            if (!mutexCreatedGlobal)
            {
                EventLog.WriteEntry("Zalnofen Device Configuration",
                    "Zalnofen Device Configuration instance is already running. Another instance cannot start.",
                    EventLogEntryType.Information);
                Environment.Exit(0);
            }

            // If still not running, check the process list to see if it is running at all
            if (Process.GetProcessesByName("ZalnofenDevConfig").Length > 1)
            {
                EventLog.WriteEntry("Zalnofen Device Configuration",
                    "Zalnofen Device Configuration process is already running. Another instance cannot start.",
                    EventLogEntryType.Information);
                Environment.Exit(0);
            }

            Logging.Logging.Init();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The mutexes stay in static fields, so they are held for as long as the form runs.
            Application.Run(new ConfigureForm());
        }
    }
}
