/*
 * Allows only one running copy by taking a named mutex in the session namespace and then in the
 * machine-wide Global namespace, and exits if either name already exists. It then looks for
 * DevicePairingWizard.exe in the system directory, falling back to a depth-first search of the
 * Windows directory through FileSearch. If the file is found it is started; if not, a message box
 * is shown and Main returns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Threading;

namespace PairBTDeviceWizard
{
    class Program
    {
        /// <summary>
        /// Kept in static fields so both mutexes stay referenced for the life of Main.
        /// </summary>
        private static Mutex mutexLocal, mutexGlobal;

        [STAThread]
        static void Main(string[] args)
        {
            string uniqueName = "B2F95AF8-9E39-4c0f-96BE-B84A0F1A5D68";
            string uniqueNameGlobal = @"Global\" + "B2F95AF8-9E39-4c0f-96BE-B84A0F1A5D68";
            bool isNewLocal = false;
            bool isNewGlobal = false;

            // If the name already exists, isNewLocal comes back false and the process exits before
            // it tries the global name.
            mutexLocal = new Mutex(true, uniqueName, out isNewLocal);
            if (!isNewLocal)
            {
                EventLog.WriteEntry("Zalnofen Add Device Wizard", "Add Device Wizard instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }
            // The Global\ prefix places the name in the namespace shared by all sessions, so a
            // copy running under another user session is detected too.
            mutexGlobal = new Mutex(true, uniqueNameGlobal, out isNewGlobal);
            if (!isNewGlobal)
            {
                EventLog.WriteEntry("Zalnofen Add Device Wizard", "Add Device Wizard instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }

            string wizPath = Environment.SystemDirectory + @"\" + @"DevicePairingWizard.exe";
            if (!File.Exists(wizPath))
            {
                string sDir = Environment.GetEnvironmentVariable("windir");
                wizPath = FileSearch(sDir);
                if (wizPath.Equals("FileNotFound"))
                {
                    System.Windows.Forms.MessageBox.Show("Windows Bluetooth Device Pairing Wizard not found on this system", "Zalnofen Message", 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    System.Windows.Forms.Application.Exit();
                    return;
                }
            }
            ProcessStartInfo procInfo = new ProcessStartInfo();
            procInfo.FileName = wizPath;
            // Process.Start does not wait for the wizard to exit, and disposing the object frees
            // only this handle, not the wizard.
            using (Process process = Process.Start(procInfo))
            {
            }
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Returns the full path of the first match, checking each subfolder's own files before
        /// recursing into it; "FileNotFound" is the no-match sentinel that callers compare against.
        /// </summary>
        static string FileSearch(string sDir)
        {
            try
            {
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    // A folder whose files can't be listed is passed over, not the rest of sDir.
                    try
                    {
                        foreach (string f in Directory.GetFiles(d, "*.exe"))
                        {
                            // Only *.exe files are listed and case is ignored, so a path ending in
                            // DEVICEPAIRINGWIZARD.EXE also matches.
                            if (f.EndsWith("DevicePairingWizard.exe", StringComparison.CurrentCultureIgnoreCase))
                            {
                                return f;
                            }
                        }
                    }
                    catch (System.Exception excpt)
                    {
                        Console.WriteLine(excpt.Message);
                    }
                    string found = FileSearch(d);
                    if (!found.Equals("FileNotFound"))
                    {
                        return found;
                    }
                }
            }
            catch (System.Exception excpt)
            {
                Console.WriteLine(excpt.Message);
            }

            return "FileNotFound";
        }
    }
}
