/*
 * Ensures only one copy runs before the Windows Forms UI starts. It creates and takes ownership of
 * a named mutex in the session namespace, then one with the same name in the global namespace. If
 * either name already exists, it logs an event and exits; otherwise it runs the main form's
 * message loop.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace ProximityLocker
{
    static class Program
    {
        /// <summary>
        /// Kept in static fields so both mutexes stay referenced and owned while the process runs.
        /// </summary>
        private static Mutex mutexLocal;
        private static Mutex mutexGlobal;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string strGUID_MUTEX_LOCAL = "15205470-D4D8-4e15-8FDA-DF9113F989BF";
            // The "Global\" prefix puts the name in the machine-wide namespace, so instances in
            // other sessions also collide.
            string strGUID_MUTEX_GLOBAL = "Global\\" + strGUID_MUTEX_LOCAL;

            bool bGotLocalMutex = false;
            bool bGotGlobalMutex = false;

            // The out flag is false when another process already created this name; exiting with
            // code 0 treats that as a normal shutdown.
            mutexLocal = new Mutex(true, strGUID_MUTEX_LOCAL, out bGotLocalMutex);
            if (!bGotLocalMutex)
            {
                // Instance is already running
                EventLog.WriteEntry("Proximity Locker Configuration", "Proximity Locker Configuration instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                System.Environment.Exit(0);                
            }

            mutexGlobal = new Mutex(true, strGUID_MUTEX_GLOBAL, out bGotGlobalMutex);
            if (!bGotGlobalMutex)
            {
                // Instance is already running
                EventLog.WriteEntry("Proximity Locker Configuration", "Proximity Locker Configuration instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                System.Environment.Exit(0);
            }

            Application.EnableVisualStyles();            
            Application.SetCompatibleTextRenderingDefault(false);

            // Blocks until the form closes.
            Application.Run(new ProximityLocker());            
        }
    }
}
