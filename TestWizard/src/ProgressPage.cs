/*
 * Runs the wizard's configuration step on a background worker and shows its progress on this page.
 * When the page becomes active, ProgressPage_SetActive starts a BackgroundWorker. Its DoWork
 * handler takes one of two paths, chosen by the context's TypeofSecurity. "Website" registers the
 * device, records the security type, uninstalls the credential provider and restarts one service.
 * Any other value saves and suspends proximity locking, then registers the device, stores the
 * emergency questions, tile image, local admin fallback and .tap file association, restarts both
 * services, records the type, installs and enables the credential provider, and restores locking.
 * Both paths then write a completion marker and start helper processes, while ReportProgress feeds
 * worker_ProgressChanged and worker_RunWorkerCompleted either advances the wizard or rolls locking
 * back and stays.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Configuration;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using Wizard.UI;
using log4net;
using ZalnofenConfig;
using System.ServiceProcess;
using System.DirectoryServices.AccountManagement;

namespace TestWizard
{
    public partial class ProgressPage : InternalWizardPage
    {
        /// <summary>
        /// Registry path under HKLM that GetSettingFromRegistry and SetSettingInRegistry read and
        /// write; the local admin fallback flag named by VALUE_NAME is stored here as a string.
        /// </summary>
        public  static readonly string ROOT_KEY = "SOFTWARE\\ZalnofenGINA";
        public static readonly string VALUE_NAME = "LocalAdminFallback";
        /// <summary>
        /// HKLM key holding the DWORD "Locking" value; the non-Website path saves it, forces it to
        /// 0 during setup, and writes the saved value back at the end or on failure.
        /// </summary>
        public static readonly string PROXIMITY_KEY = "SOFTWARE\\Zalnofen\\Proximity";
        /// <summary>
        /// Holds the "Completed" DWORD written near the end of DoWork on both paths.
        /// </summary>
        public static readonly string WIZARDCOMPLETED_KEY = "SOFTWARE\\Zalnofen\\Wizard";
        /// <summary>
        /// Holds the "Type" string, set to "Website", "Workstation" or "Both" by DoWork.
        /// </summary>
        public static readonly string TYPEOFSECURITY_KEY = "SOFTWARE\\Zalnofen\\TypeOfSecurity";

        /// <summary>
        /// One named log4net logger shared by every instance and by the static service helpers.
        /// </summary>
        private static ILog m_Logger = LogManager.GetLogger("ZalnofenConfiguration");
        
        /// <summary>
        /// The name is matched exactly against ServiceController.ServiceName to find the service to
        /// restart; the executable path is relative to curPath and is run with "--start" to bring
        /// it back up.
        /// </summary>
        private static readonly string ZALNOFEN_SERVICE_NAME     = "Zalnofen";
        private static readonly string ZALNOFEN_SERVICE_EXE      = "BluetoothService\\ZalnofenService.exe";

        /// <summary>
        /// Same pairing as above, for the second service, which is restarted only on the
        /// non-Website path.
        /// </summary>
        private static readonly string ZALNOFENGINA_SERVICE_NAME = "ZalnofenGina";
        private static readonly string ZALNOFENGINA_SERVICE_EXE  = "ZalnofenGina.Service.ServiceHost.exe";

        /// <summary>
        /// Directory of the running assembly, computed once; every helper executable and the icon
        /// are located relative to it.
        /// </summary>
        private static string curPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Carries the choices from earlier wizard pages: user name, device address and name,
        /// security type, emergency questions and answers, photo file and local admin option.
        /// </summary>
        private readonly CreateUserContext _context;
        /// <summary>
        /// Changed only by SetState, which also rewrites the page title.
        /// </summary>
        private State m_state;
        private bool m_UpdateInProgress;

        /// <summary>
        /// Not changed anywhere in this class, so the "Completed" value written is 1.
        /// </summary>
        private int wizardCompleted = 1;
        /// <summary>
        /// Locking value saved before the non-Website path sets it to 0. On a first run it stays 0
        /// when the key is absent or the value is not a DWORD, so 0 is what gets written back.
        /// </summary>
        private int plValueInRegistry;
        

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context"></param>
        public ProgressPage(CreateUserContext context)
        {
            // The context must not be null: DoWork and the completion handler read its properties
            // without checks.
            _context = context;
            InitializeComponent();

            // Replaces the designer's placeholder text before the page is shown.
            progressMsgLabel.Text = "Configuration in progress...";
            
            m_Logger.InfoFormat("Zalnofen configuration started...");
        }


        private void ProgressPage_SetActive(object sender, CancelEventArgs e)
        {
            // The worker only reports values from 0 to 100, which fit the range set here.
            progressBar.Value = 0;
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            // Hides navigation while the worker runs; worker_RunWorkerCompleted later offers Back,
            // or Back and Next.
            SetWizardButtons(WizardButtons.None);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // A new worker is built each time the page becomes active, so returning to this page
            // runs the whole configuration again.
            BackgroundWorker worker = new BackgroundWorker();

            worker.WorkerReportsProgress = true;
            // With cancellation off, the worker ends early only when a failed step sets e.Cancel
            // itself.
            worker.WorkerSupportsCancellation = false;

            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged
                += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted
                += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Returns at once; DoWork runs on a thread-pool thread, while ProgressChanged and
            // RunWorkerCompleted are raised back on the UI thread that started the worker.
            worker.RunWorkerAsync(_context);
        }


        /// <summary>
        /// Runs every configuration step in sequence on the worker thread. Each step is followed by
        /// a loop that sleeps 200 ms per tick and reports the shared counter i. On the non-Website
        /// path the bar therefore moves 0–9, 10–19, 20–29, 30–49, 50–69, 70–74, 75–79, 80–89 and
        /// 90–99, ending at 100. On the Website path it moves 0–9, 10–29 and 30–89, ending at 90.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Picks the tail steps: 1 for Website, 2 for every other type; only 2 starts the
            // locker process after completion.
            int wizardTo = 1;

            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;

            // One counter shared by all loops, so each loop picks up where the last stopped and
            // the reported values only rise.
            int i = 0;

            if (worker.CancellationPending == true)
            {
                e.Cancel = true;
                System.Threading.Thread.Sleep(100);
                return;
            }
            // Ten ticks of 200 ms: about two seconds, reporting 0 to 9 and leaving i at 10.
            for (; i < 10; i++)
            {
                System.Threading.Thread.Sleep(200);
                worker.ReportProgress(i);
            }

            // OrdinalIgnoreCase, so "website" or "WEBSITE" also come here; every other value takes
            // the else branch. A null TypeofSecurity throws here, and that reaches the completion
            // handler as e.Error.
            if (_context.TypeofSecurity.Equals("Website", StringComparison.OrdinalIgnoreCase))
            {
                wizardTo = 1;

                // Passing a user state changes the label through worker_ProgressChanged without
                // moving the bar beyond i.
                worker.ReportProgress(i, "Registering Bluetooth Key Device...");
                m_Logger.InfoFormat("Registering Bluetooth Key Device...");

                bool result;

                // Returns false when writing to the profile key fails; RegisterDeviceToUser has
                // already logged the reason in the event log.
                result = RegisterDeviceToUser(_context.UserName, _context.BluetoothDeviceAddress, _context.BluetoothDeviceName);

                if (!result)
                {
                    MessageBox.Show("Device Registration failure.", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Cancel plus return makes RunWorkerCompleted see Cancelled. This message box
                    // is the only one shown for this failure, because the completion handler shows
                    // a message only for e.Error.
                    e.Cancel = true;
                    return;
                }

                for (; i < 30; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }

                m_Logger.InfoFormat("Registering Bluetooth Key Device completed.");

                //5-Register type of security
                worker.ReportProgress(i, "Registering type of security...");

                // If CreateSubKey fails, it throws outside the try and ends the worker with
                // e.Error; a failed SetValue only warns, and configuration continues.
                using (var key = Registry.LocalMachine.CreateSubKey(TYPEOFSECURITY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    try
                    {
                        key.SetValue("Type", "Website", RegistryValueKind.String);
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show("Unable to register type of security. Run configuration wizard again." + "\n" + ex.Message,
                            "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                m_Logger.InfoFormat("Register type of security completed.");

                // Fixed pauses between steps only slow the run; they do not wait on any result.
                System.Threading.Thread.Sleep(1000);

                //6-Uninstall the Credential Provider
                worker.ReportProgress(i, "Disabling Zalnofen Credential Provider...");
                // The Website path removes the credential provider that the other path installs
                // and enables.
                UninstallCredentialProvider();

                System.Threading.Thread.Sleep(2000);

                //7 - Stop and restart service
                worker.ReportProgress(i, "Stopping and starting Zalnofen service with new configuration...");
                m_Logger.InfoFormat("Stopping and starting Zalnofen service with new configuration...");
                // Blocks until the service has stopped and the start executable has exited. A
                // nonzero exit code throws and ends the worker with e.Error, so the completion
                // marker is never written.
                StopAndStartZalnofenService();
                // Moves the bar from 30 to 89 after the restart; on this path the bar finishes at
                // 90.
                for (; i < 90; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }
                m_Logger.InfoFormat("Stopping and starting Zalnofen service with new configuration completed.");
                
                System.Threading.Thread.Sleep(3000);
            }
            else
            {
                // Any TypeofSecurity other than Website comes here; the numbered step comments
                // below follow this path.
                wizardTo = 2;

                //1-Save old value of proximity locking
                using (var key = Registry.LocalMachine.OpenSubKey(PROXIMITY_KEY, false))
                {
                    // A missing key leaves plValueInRegistry unchanged.
                    if(key != null)
                    {
                        try
                        {
                            // GetValue returns the -1 default only when the value is absent. A
                            // value that is not a DWORD makes the cast throw; the catch swallows
                            // it and the earlier saved value remains.
                            plValueInRegistry = (int)key.GetValue("Locking", -1);

                            if(plValueInRegistry == -1)
                            {
                                // An absent value is saved as 0, so 0 is what gets written back.
                                plValueInRegistry = 0; //disabled
                            }
                        }
                        catch (Exception)
                        {
                            //Nothing to do here
                        }
                    }
                }

                //2-Disable proximity locking that ensures the locker does not fire until user registration complete
                using (var key = Registry.LocalMachine.CreateSubKey(PROXIMITY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                   try
                    {
                        // Forcing 0 here is undone by step 11 on success, or by
                        // worker_RunWorkerCompleted on cancel or error.
                        key.SetValue("Locking", 0, RegistryValueKind.DWord);
                    }
                    catch (Exception ex)
                   {
                       MessageBox.Show("Unable to register request for proximity locking. You can register for proximity locking after configurtion wizard completes." + "\n" + ex.Message,
                           "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                   }
                }

                m_Logger.InfoFormat("Register Proximity Locking initiated.");

                for (; i < 20; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }

                worker.ReportProgress(i, "Registering Bluetooth Key Device...");
                m_Logger.InfoFormat("Registering Bluetooth Key Device...");
                
                bool result;

                result = RegisterDeviceToUser(_context.UserName, _context.BluetoothDeviceAddress, _context.BluetoothDeviceName);

                // Locking is already forced to 0 at this point; cancelling lets
                // worker_RunWorkerCompleted write plValueInRegistry back.
                if (!result)
                {      
                    MessageBox.Show("Device Registration failure.", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }

                for (; i < 30; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }

                m_Logger.InfoFormat("Registering Bluetooth Key Device completed.");

                //3-Setup emergency password
                worker.ReportProgress(i, "Setting up emergency password...");
                m_Logger.InfoFormat("Setting up emergency password...");

                // The questions and answers come from _context. A null answer throws a
                // NullReferenceException instead of returning false, which ends the worker with
                // e.Error.
                result = SetupEmergencyPassword(_context.UserName);

                if (!result)
                {
                    MessageBox.Show("Emergency Password setup failure.", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
                for (; i < 50; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }
                
                m_Logger.InfoFormat("Setting up emergency password completed.");


                //4-Setup tile image
                worker.ReportProgress(i, "Setting up login tile image...");
                m_Logger.InfoFormat("Setting up login tile image...");
                
                // The photo file name chosen earlier becomes the tile image through the Settings
                // object's property setter.
                Settings.Get.TileImage = _context.MyPhotoFileName;

                for (; i < 70; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }

                m_Logger.InfoFormat("Setting up login tile image completed.");

                //5-Enable local fallback
                worker.ReportProgress(i, "Setting up local admin fallback...");
                m_Logger.InfoFormat("Setting up local admin fallback...");

                // Ordinal, case-sensitive comparison: only exactly "True" stores "True". "true",
                // an empty string or anything else stores "False", and a null option throws.
                if (_context.LocalAdminOption.Equals("True"))
                {
                    // The value is passed as a string, so SetValue stores it as a REG_SZ under
                    // ROOT_KEY.
                    SetSettingInRegistry(VALUE_NAME, "True");
                }
                else
                {
                    SetSettingInRegistry(VALUE_NAME, "False");
                }

                for (; i < 75; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }

                m_Logger.InfoFormat("Setting up local admin fallback completed.");

                //6-Tap extention
                worker.ReportProgress(i, "Setting up tap extention...");
                m_Logger.InfoFormat("Setting up tap extention...");

                // Any failure in the association writes is shown in a message box, and
                // configuration continues.
                try
                {
                    string extension = ".tap";

                    // The program will be opened with its full path
                    RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension);
                    // The empty value name sets the key's default value, which names the file type
                    // for .tap.
                    key.SetValue("", "ZalnofenQRCodeReader");
                    key.Close();

                    key = Registry.ClassesRoot.CreateSubKey(extension + @"\Shell\Open\command");
                    // The executable path is quoted so spaces in curPath survive, and the shell
                    // replaces "%L" with the opened file's long path. For curPath C:\App the
                    // command becomes the quoted C:\App\ executable followed by the quoted file
                    // path.
                    key.SetValue("", "\"" + curPath + @"\ZalnofenQRCodeReader.exe" + "\" \"%L\"");
                    key.Close();

                    key = Registry.ClassesRoot.CreateSubKey(extension + @"\DefaultIcon");
                    key.SetValue("", curPath + @"\qrcode.ico");
                    key.Close();
                }
                catch (Exception exc)
                {
                    MessageBox.Show("Exception in output: " + exc.Message, "TEST");
                }

                for (; i < 80; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }
                m_Logger.InfoFormat("Setting up tap extention completed.");


                //7-Restart zalnofen service to pick the new configuration
                worker.ReportProgress(i, "Stopping and starting Zalnofen service with new configuration...");
                m_Logger.InfoFormat("Stopping and starting Zalnofen service with new configuration...");
                // Restarts the first service; as on the Website path, a failed start throws and
                // ends the worker.
                StopAndStartZalnofenService();
                for (; i < 90; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }
                m_Logger.InfoFormat("Stopping and starting Zalnofen service with new configuration completed.");

                //8-Restart GINA service to pick the new configuration
                worker.ReportProgress(i, "Stopping and starting ZalnofenGina service with new configuration...");
                m_Logger.InfoFormat("Stopping and starting ZalnofenGina service with new configuration...");
                // Restarts the second service, which only this path touches; a failed start also
                // throws.
                StopAndStartpGinaService();
                // This loop leaves i at 100, the bar's Maximum, and the later reports reuse that
                // value.
                for (; i < 100; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    worker.ReportProgress(i);
                }
                m_Logger.InfoFormat("Stopping and starting ZalnofenGina service with new configuration completed.");

                System.Threading.Thread.Sleep(3000);

                //9-Register type of security
                worker.ReportProgress(i, "Registering type of security...");

                using (var key = Registry.LocalMachine.CreateSubKey(TYPEOFSECURITY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    try
                    {
                        // Only "Workstation" or "Both", in any case, is written; any other value
                        // just logs an error and leaves Type as it was.
                        if (_context.TypeofSecurity.Equals("Workstation", StringComparison.OrdinalIgnoreCase))
                        {
                            key.SetValue("Type", "Workstation", RegistryValueKind.String);
                        }
                        else
                            if (_context.TypeofSecurity.Equals("Both", StringComparison.OrdinalIgnoreCase))
                            {
                                key.SetValue("Type", "Both", RegistryValueKind.String);
                            }
                            else
                            {
                                m_Logger.ErrorFormat("Failed to Register type of security.");
                            }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to register type of security. Run configuration wizard again." + "\n" + ex.Message,
                            "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                m_Logger.InfoFormat("Register type of security completed.");

                //10-Enable Credential Provider
                System.Threading.Thread.Sleep(2000);
                worker.ReportProgress(i, "Registering and Enabling Credential Provider...");
                // Installs and then enables; see RegisterAndEnableCredentialProvider for the
                // ordering.
                RegisterAndEnableCredentialProvider();

                System.Threading.Thread.Sleep(2000);
                //11-Register proximity locking value
                worker.ReportProgress(i, "Registering Proximity Locking option...");
                using (var key = Registry.LocalMachine.CreateSubKey(PROXIMITY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    try
                    {
                        // Writes back the value saved at step 1, so the earlier locking setting
                        // returns once every earlier step has succeeded.
                        key.SetValue("Locking", plValueInRegistry, RegistryValueKind.DWord);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to register request for proximity locking. You can register for proximity locking after configurtion wizard completes." + "\n" + ex.Message,
                            "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                m_Logger.InfoFormat("Register Proximity Locking completed.");
            }//System mode

            // Both paths rejoin here, and only if no step cancelled or threw.
            System.Threading.Thread.Sleep(1000);
            
            //Register Wizard completion
            using (var key = Registry.LocalMachine.CreateSubKey(WIZARDCOMPLETED_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                try
                {
                    // Written as the value of wizardCompleted, which is 1.
                    key.SetValue("Completed", wizardCompleted, RegistryValueKind.DWord);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to register Wizard completion. Run configuration wizard again." + "\n" + ex.Message,
                        "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            m_Logger.InfoFormat("Register Wizard Completion completed.");

            System.Threading.Thread.Sleep(1000);

            // Only the non-Website path starts the locker, which relies on the proximity locking
            // set up above.
            if (wizardTo == 2)
            {
                //Start ZalnofenLocker for proximity locking
                Process[] process = Process.GetProcessesByName("ZalnofenLocker");
                // An instance already running under that process name is left alone, so a rerun
                // does not start a second one.
                if(process.Length == 0)
                {
                    try
                    {
                        Process.Start(curPath + "\\BluetoothService\\ZalnofenLocker.exe");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to start ZalnofenLocker instance for proximity locking.\n" + ex.Message,
                            "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                m_Logger.InfoFormat("Start ZalnofenLocker completed.");

            }//wizardTo == 2

            System.Threading.Thread.Sleep(3000);
            //Start ZalnofenAgent
            Process[] zalnofenAgent = Process.GetProcessesByName("ZalnofenAgent");
            // Same rule for the agent process, which is started on both paths.
            if(zalnofenAgent.Length == 0)
            {
                try
                {
                    Process.Start(System.IO.Path.Combine(curPath, "ZalnofenAgent.exe"));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to start Zalnofen Workstation Agent.\n" + ex.Message,
                        "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            m_Logger.InfoFormat("Start ZalnofenAgent completed.");

            System.Threading.Thread.Sleep(100);
            // Final label update; the bar stays at i, which is 100 on the non-Website path and 90
            // on the Website path.
            worker.ReportProgress(i, "Configuration completed.");

            m_Logger.InfoFormat("Zalnofen configuration completed.");
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, throws or cancels, and decides whether the
        /// wizard moves on.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;

            // A step that failed or threw ends the configuration here: proximity locking, switched
            // off on the workstation path, gets its old value back and the wizard stays on this page.
            if (e.Error != null || e.Cancelled)
            {
                // Only the non-Website path changed Locking, so only that path restores it.
                if (!_context.TypeofSecurity.Equals("Website", StringComparison.OrdinalIgnoreCase))
                {
                    using (var key = Registry.LocalMachine.CreateSubKey(PROXIMITY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                        key.SetValue("Locking", plValueInRegistry, RegistryValueKind.DWord);
                }
                // A cancelled run has already shown its own message from DoWork, so only
                // exceptions get this one.
                if (e.Error != null)
                    MessageBox.Show("Configuration failed. Run configuration wizard again.\n" + e.Error.Message,
                        "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                progressMsgLabel.Text = "Configuration failed.";
                // With only Back offered, the user must leave and re-enter the page to run
                // configuration again, which builds a new worker.
                SetWizardButtons(WizardButtons.Back);
                return;
            }

            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            // Presses Next in code, so a successful run moves on without user input.
            this.PressButton(WizardButtons.Next);
        }

        void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reported values stay between 0 and 100, inside the range set in
            // ProgressPage_SetActive; a value outside that range would make this setter throw.
            progressBar.Value = e.ProgressPercentage;
            // The worker hands each step's message here, so the label is set on the UI thread.
            if (e.UserState != null)
                progressMsgLabel.Text = (string)e.UserState;
        }


        /// <summary>
        /// Writes the device address and name, and an emergency password taken from the app config
        /// if one is set, under PROFILE_PATH plus the user name. It returns true only if every
        /// write succeeds; a write exception is logged to the event log and yields false. The
        /// CreateSubKey call sits outside the try, so its exceptions reach the caller.
        /// </summary>
        public bool RegisterDeviceToUser(string userName, string deviceAddress, string deviceName)
        {
	        bool status = false;

            using (var key = Registry.LocalMachine.CreateSubKey(RegistrySettings.PROFILE_PATH + "\\" + userName))
            {
                if(key != null)
                {
                    try
                    {
                        key.SetValue(RegistrySettings.REG_VALUE_DEVICE_ADDR,    deviceAddress, RegistryValueKind.String);
                        key.SetValue(RegistrySettings.REG_VALUE_DEVICE_NAME,    deviceName, RegistryValueKind.String);
                        // The emergency password is the one set in the wizard's configuration, if any.
                        string emergencyPass = ConfigurationManager.AppSettings["EmergencyPassword"];
                        // The app setting is optional; when it is absent, any emergency password
                        // value already in the key is left as is.
                        if (emergencyPass != null)
                            key.SetValue(RegistrySettings.REG_VALUE_EMERGENCY_PASS, emergencyPass, RegistryValueKind.String);
                        status = true;
                    }
                    catch (Exception ex)
                    {
                        EventLog.WriteEntry("Zalnofen", ex.Message, EventLogEntryType.Error, 403);
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Encrypts each of the three answers with a key made by lowercasing all three answers and
        /// joining them, then writes the questions and encrypted answers to the user's profile key.
        /// For example, answers "Red", "Cat" and "Oslo" give the key "redcatoslo". Returns false if
        /// the key cannot be created or a write fails.
        /// </summary>
        public bool SetupEmergencyPassword(string username)
        {
            bool status = false;

            string q1 = _context.EmergencyQuestion1;
            string q2 = _context.EmergencyQuestion2;
            string q3 = _context.EmergencyQuestion3;

            string answer1 = _context.EmergencyAnswer1;
            string answer2 = _context.EmergencyAnswer2;
            string answer3 = _context.EmergencyAnswer3;

            // A null answer throws here, before any registry write and outside the try.
            string encKey = answer1.ToLower() + answer2.ToLower() + answer3.ToLower();

            string a1 = EncryptDecrypt.EncryptString(answer1, encKey);
            string a2 = EncryptDecrypt.EncryptString(answer2, encKey);
            string a3 = EncryptDecrypt.EncryptString(answer3, encKey);

            using (var key = Registry.LocalMachine.CreateSubKey("Software\\Zalnofen\\Profiles\\" + username))
            {
                if(key == null)
                {
                    return false;
                }
                try
                {
                    key.SetValue("q1", q1, RegistryValueKind.String);
                    key.SetValue("q2", q2, RegistryValueKind.String);
                    key.SetValue("q3", q3, RegistryValueKind.String);

                    key.SetValue("a1", a1, RegistryValueKind.String);
                    key.SetValue("a2", a2, RegistryValueKind.String);
                    key.SetValue("a3", a3, RegistryValueKind.String);

                    status = true;
                }
                catch (Exception)
                {       
                    return false;
                }
            }

            return status;
        }

        /// <summary>
        /// Searches all installed services for an exact, case-sensitive ServiceName match. It
        /// returns null when the service is not installed, and the restart method then does
        /// nothing.
        /// </summary>
        private static ServiceController GetZalnofenServiceController()
        {
            ServiceController zalnofenServiceController = null;

            foreach (ServiceController serviceController in ServiceController.GetServices())
            {
                if (serviceController.ServiceName == ZALNOFEN_SERVICE_NAME)
                {
                    zalnofenServiceController = serviceController;
                    break;
                }
            }

            return zalnofenServiceController;
        }

        /// <summary>
        /// Stops the service only if it is Running, waiting with no timeout until it reports
        /// Stopped, and then starts it if it is Stopped. A service found Paused or in a pending
        /// state is left untouched.
        /// </summary>
        private static void StopAndStartZalnofenService()
        {
            using (ServiceController zalnofenServiceController = GetZalnofenServiceController())
            {
                if (zalnofenServiceController != null)
                {
                    if (zalnofenServiceController.Status == ServiceControllerStatus.Running)
                    {
                        m_Logger.InfoFormat("Stopping Zalnofen service...");
                        zalnofenServiceController.Stop();
                        zalnofenServiceController.WaitForStatus(ServiceControllerStatus.Stopped);
                        m_Logger.InfoFormat("Zalnofen service stopped successfully...");
                    }
                    
                    // WaitForStatus refreshes Status, so this sees Stopped after a stop; a service
                    // already stopped on entry is started here too.
                    if (zalnofenServiceController.Status == ServiceControllerStatus.Stopped)
                    {
                        StartZalnofenService();
                    }
                }
            }

        }

        /// <summary>
        /// Starts the service by running its executable with "--start" and waiting for it to exit,
        /// not through ServiceController.Start. A nonzero exit code is logged and thrown; thrown
        /// from DoWork, it reaches worker_RunWorkerCompleted as e.Error. A missing executable also
        /// makes Process.Start throw.
        /// </summary>
        private static void StartZalnofenService()
        {
            m_Logger.InfoFormat("Starting Zalnofen service...");
            using (Process process = new Process())
            {
                process.StartInfo.FileName = curPath + @"\" + ZALNOFEN_SERVICE_EXE;
                process.StartInfo.Arguments = "--start";
                process.Start();
                process.WaitForExit();

                if (process.ExitCode != 0)
                {
                    m_Logger.ErrorFormat("Failed to start Zalnofen service (exit code {0}).", process.ExitCode);
                    throw new Exception("Failed to start Zalnofen service.");
                }
            }

            m_Logger.InfoFormat("Zalnofen service started successfully...");
        }

        //This is for ZalnofenGina.Service.ServiceHost.exe service
        private static ServiceController GetpGinaServiceController()
        {
            // Same exact-name search as GetZalnofenServiceController, for
            // ZALNOFENGINA_SERVICE_NAME; the result stays null when that service is not installed.
            ServiceController zalnofenGinaServiceController = null;

            foreach (ServiceController serviceController in ServiceController.GetServices())
            {
                if (serviceController.ServiceName == ZALNOFENGINA_SERVICE_NAME)
                {
                    zalnofenGinaServiceController = serviceController;
                    break;
                }
            }

            return zalnofenGinaServiceController;
        }

        /// <summary>
        /// Same stop-then-start sequence as StopAndStartZalnofenService, for the second service;
        /// only the non-Website path calls it.
        /// </summary>
        private static void StopAndStartpGinaService()
        {
            using (ServiceController zalnofenGinaServiceController = GetpGinaServiceController())
            {
                if (zalnofenGinaServiceController != null)
                {
                    if (zalnofenGinaServiceController.Status == ServiceControllerStatus.Running)
                    {
                        m_Logger.InfoFormat("Stopping ZalnofenGina service...");
                        zalnofenGinaServiceController.Stop();
                        zalnofenGinaServiceController.WaitForStatus(ServiceControllerStatus.Stopped);
                        m_Logger.InfoFormat("ZalnofenGina service stopped successfully...");
                    }

                    if (zalnofenGinaServiceController.Status == ServiceControllerStatus.Stopped)
                    {
                        StartpGinaService();
                    }
                }
            }

        }

        /// <summary>
        /// Same exit-code rule: a nonzero exit is logged and thrown to the caller.
        /// </summary>
        private static void StartpGinaService()
        {
            m_Logger.InfoFormat("Starting ZalnofenGina service...");
            using (Process process = new Process())
            {
                process.StartInfo.FileName = curPath + @"\" + ZALNOFENGINA_SERVICE_EXE;
                process.StartInfo.Arguments = "--start";
                process.Start();
                process.WaitForExit();

                if (process.ExitCode != 0)
                {
                    m_Logger.ErrorFormat("Failed to start ZalnofenGina service (exit code {0}).", process.ExitCode);
                    throw new Exception("Failed to start ZalnofenGina service.");
                }
            }

            m_Logger.InfoFormat("ZalnofenGina service started successfully...");
        }

        /// <summary>
        /// One manager is reused and OpMode is set before each ExecuteDefaultAction, so INSTALL
        /// runs before ENABLE.
        /// </summary>
        private static void RegisterAndEnableCredentialProvider()
        {
            Registration.CredProviderManager manager = Registration.CredProviderManager.GetManager();

            m_Logger.Info("Registering CP/GINA....");
            manager.CpInfo.OpMode = Registration.OperationMode.INSTALL;
            manager.ExecuteDefaultAction();

            m_Logger.Info("Enabling CP/GINA...");
            manager.CpInfo.OpMode = Registration.OperationMode.ENABLE;
            manager.ExecuteDefaultAction();
        }

        /// <summary>
        /// Sets UNINSTALL on the manager and runs it; only the Website path calls this.
        /// </summary>
        private static void UninstallCredentialProvider()
        {
            Registration.CredProviderManager manager = Registration.CredProviderManager.GetManager();

            m_Logger.Info("Uninstalling CP/GINA....");
            manager.CpInfo.OpMode = Registration.OperationMode.UNINSTALL;
            manager.ExecuteDefaultAction();
        }


        /// <summary>
        /// Returns null when ROOT_KEY does not exist or the named value is absent.
        /// </summary>
        private object GetSettingFromRegistry(string name)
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

        /// <summary>
        /// Creates ROOT_KEY under HKLM if needed and writes the value. Registry errors are not
        /// caught here, so when called from DoWork they end the worker with e.Error.
        /// </summary>
        public void SetSettingInRegistry(string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ROOT_KEY))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// Set's the current operational state.
        /// </summary>
        /// <param name="state">new state</param>
        private void SetState(State state)
        {
            m_state = state;

            string text = "Zalnofen Device Configuration - ";
            switch (state)
            {
                case State.STATE_NOT_CONNECTED:
                    // Only the not-connected state also clears the update flag.
                    SetUpdateInProgress(false);
                    text += "Not connected to service";
                    break;
                case State.STATE_NOT_PAIRED:
                    text += "Not paired";
                    break;
                case State.STATE_PAIRED:
                    text += "Paired";
                    break;
                case State.STATE_REFRESHED:
                    text += "Refreshed";
                    break;
                case State.STATE_NOT_SET:
                    text += "Device not set";
                    break;
            }
            // A state with no case above leaves the title as the bare prefix.
            this.Text = text;
        }

        /// <summary>
        /// Set's the current state of the 'Update In Progress' flag.
        /// </summary>

        private void SetUpdateInProgress(bool updateInProgress)
        {
            m_UpdateInProgress = updateInProgress;
        }
    }
}
