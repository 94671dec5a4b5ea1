/*
 * Starts the Windows Forms UI only when no other instance holds either of two named mutexes, one
 * per session and one machine-wide; otherwise it logs an informational event and exits before any
 * window opens.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace MelbeVik {
    static class Program {
        /// <summary>
        /// Static fields keep both mutex objects referenced while the form runs.
        /// </summary>
        static Mutex mutexLocal;
        static Mutex mutexGlobal;

        [STAThread]
        static void Main() {

            String unique_id = "4910C225-5228-4ba9-9967-95719A9E5A74";
            String global_id = @"Global\4910C225-5228-4ba9-9967-95719A9E5A74";

            Boolean mutexLocalOK;
            Boolean mutexGlobalOK;

            // The out flag is false when the name already exists, meaning another instance in this
            // session created it.
            mutexLocal = new Mutex(true, unique_id, out mutexLocalOK);
            if (!mutexLocalOK) {
                String message;
                message = "Emergency Login Setup instance is already running. ";
                message += "Another instance cannot start.";
                EventLog.WriteEntry("Zalnofen Emergency Login Setup", message, EventLogEntryType.Information);
                Environment.Exit(0);
            }
            // The Global\ prefix also detects instances in other logon sessions.
            mutexGlobal = new Mutex(true, global_id, out mutexGlobalOK);
            if (!mutexGlobalOK) {
                String message;
                message = "Emergency Login Setup instance is already running. ";
                message += "Another instance cannot start.";
                EventLog.WriteEntry("Zalnofen Emergency Login Setup", message, EventLogEntryType.Information);
                Environment.Exit(0);
            }

            // Both calls must come before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // MelbeVik here is the form class, not the namespace.
            Application.Run(new MelbeVik());
        }
    }
}
