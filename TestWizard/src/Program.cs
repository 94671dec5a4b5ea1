/*
 * Starts a single-instance configuration wizard and holds it open until the wizard window closes.
 * Main claims a session-local and a machine-wide named mutex, and exits if either is already owned
 * or another process of that name is found. It then stops any running agent processes, initialises
 * logging, shows a timed splash screen and runs the wizard form. The wizard's constructor checks
 * registry write access before it builds its pages, and all its pages share one context object.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Wizard.UI;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;

namespace TestWizard
{
	public static class Program
    {
		/// <summary>
		/// Static so that the mutex stays referenced for the whole process and is not collected and
		/// released while Application.Run is still going.
		/// </summary>
		private static Mutex mutexLocal = null;
        private static Mutex mutexGlobal = null;

        /// <summary>
        /// Manifest resource names are the default namespace, a dot and the file name, so
        /// "logo.png" looks up "TestWizard.logo.png"; the result is null if no resource has that
        /// name.
        /// </summary>
        public static Stream GetResource(string fileName)
        {
            return assembly.GetManifestResourceStream("TestWizard" + '.' + fileName);
        }
        private static Assembly assembly = Assembly.GetExecutingAssembly();
        private static string assemblyPath = assembly.GetName().Name.Replace(' ', '_');

        [STAThread]
        private static void Main()
        {
            string localMutexName = "30BFB29E-6A35-42e2-984D-0AE2561DC414";
            string globalMutexName = @"Global\30BFB29E-6A35-42e2-984D-0AE2561DC414";

            bool localMutexCreated = false;
            bool globalMutexCreated = false;
            // Passing true asks for ownership at creation; the out flag is false when the name
            // already exists, which means another instance holds it.
            mutexLocal = new Mutex(true, localMutexName, out localMutexCreated);

            if (!localMutexCreated)
            {
                MessageBox.Show("Zalnofen Configuration Wizard instance is already running. Another instance cannot start.", "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                EventLog.WriteEntry("PelreRen", "PelreRen instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }

            //create global mutex to double protection
            mutexGlobal = new Mutex(true, globalMutexName, out globalMutexCreated);

            if (!globalMutexCreated)
            {
                EventLog.WriteEntry("PelreRen", "PelreRen instance is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }

            // If this executable is itself named PelreRen, it counts itself, so more than one
            // match means another copy is running.
            if (Process.GetProcessesByName("PelreRen").Length > 1)
            {
                EventLog.WriteEntry("PelreRen", "PelreRen process is already running. Another instance cannot start.", EventLogEntryType.Information);
                Environment.Exit(0);
            }

            //Before we start, let's kill the agent to avoid any crash:
            try
            {
                Process[] agent_procs = Process.GetProcessesByName("ZalnofenAgent");
                // The outer try covers the process lookup failing as a whole, so startup goes on
                // either way.
                foreach (Process proc in agent_procs)
                {
                    // One process that can't be killed (gone already, or no access) leaves the others to kill.
                    try
                    {
                        proc.Kill();
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }

            

            // Logging is initialised only after the instance checks, so a copy that exits early
            // never sets it up.
            Logging.Logging.Init();

            Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

            // DoEvents lets the splash form paint before the first Sleep blocks this thread.
            SplashScreen.ShowSplashScreen();
            Application.DoEvents();
            // Each step only updates the status text and then sleeps on this thread; the steps add
            // up to about 11 seconds before CloseForm.
            SplashScreen.SetStatus("Loading modules.");
            Thread.Sleep(500);
            SplashScreen.SetStatus("Loading modules..");
            Thread.Sleep(300);
			SplashScreen.SetStatus("Loading modules...");
            Thread.Sleep(900);
			SplashScreen.SetStatus("Loading module....");
            Thread.Sleep(100);
			SplashScreen.SetStatus("Loading modules.....");
            Thread.Sleep(400);
			SplashScreen.SetStatus("Loading module......");
            Thread.Sleep(50);
            SplashScreen.SetStatus("Loading modules.");
            Thread.Sleep(240);
			SplashScreen.SetStatus("Loading modules..");
            Thread.Sleep(900);
			SplashScreen.SetStatus("Loading modules...");
            Thread.Sleep(240);
			SplashScreen.SetStatus("Loading modules....");
            Thread.Sleep(90);
            SplashScreen.SetStatus("Loading modules.....");
            Thread.Sleep(1000);
            SplashScreen.SetStatus("Loading modules.....");
            Thread.Sleep(100);
			SplashScreen.SetStatus("Loading modules......");
            Thread.Sleep(500);
			SplashScreen.SetStatus("Loading modules.", false);
            Thread.Sleep(1000);
            SplashScreen.SetStatus("Loading modules..", false);
            Thread.Sleep(1000);
			SplashScreen.SetStatus("Loading modules...", false);
            Thread.Sleep(1000);
			SplashScreen.SetStatus("Loading modules....", false);
            Thread.Sleep(1000);
            SplashScreen.SetStatus("Loading modules.....");
            Thread.Sleep(20);
			SplashScreen.SetStatus("Loading modules.....");
            Thread.Sleep(450);
			SplashScreen.SetStatus("Loading modules.......");
            Thread.Sleep(240);
			SplashScreen.SetStatus("Loading modules........");
            Thread.Sleep(90);
            SplashScreen.CloseForm();

            // One context object is made here and handed to every page, so all pages read and
            // write the same state.
            CreateUserContext context = new CreateUserContext();
            CreateUserWizard wizard = new CreateUserWizard(context);
            Application.Run(wizard);

        }

       
	}

	public class CreateUserWizard : WizardSheet
	{
		public CreateUserWizard(
			CreateUserContext context
			)
		{
            // This runs before InitializeComponent, so a user without rights is told and the
            // process exits before the form is built.
            VerifyRegistryAccess();
            
            InitializeComponent();

            // Pages are added in this order, from the welcome page first to the complete page
            // last.
            this.Pages.Add( new WelcomePage(context) );
			this.Pages.Add( new GetUserNamePage(context) );
            this.Pages.Add( new SecurityOptionsPage(context) );
            this.Pages.Add( new PairBTKeyDevicePage(context) );
            this.Pages.Add( new ConfigureBTKeyDevicePage(context) );
            this.Pages.Add(new SetEmergencyPasswordPage(context));
			this.Pages.Add( new TileImagePage(context) );
		    this.Pages.Add(new SelectPluginPage(context));
		    this.Pages.Add(new LocalAdminFallbackPage(context));
			this.Pages.Add( new SummaryPage(context) );
            this.Pages.Add(new AuthenticateUserPage(context));
			this.Pages.Add( new ProgressPage(context) );
			this.Pages.Add( new CompletePage(context) );
		}


        private void VerifyRegistryAccess()
        {
            try
            {
                // CreateSubKey opens the key, or creates it if it is missing, with write access
                // under HKEY_LOCAL_MACHINE.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey ("SOFTWARE\\ZalnofenGINA"))
                {                    
                    // A scratch value is written, read back and deleted to prove that writes work
                    // and to leave the key as it was.
                    string testValueName = "___test_name___";
                    key.SetValue(testValueName, "...");
                    key.GetValue(testValueName);
                    key.DeleteValue(testValueName);
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("Registry access error. \nUnable to access registry, you can run configuration only as an administrator.\nZalnofen Configuration app will exit now.", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }
        }

		protected override void Dispose( bool disposing )
		{
			// disposing is true when Dispose is called directly rather than from the finalizer,
			// and only then are the owned components released.
			if( disposing && (components != null) )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Initialize Component

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Sets the form's client size, its scaling base and its title, and loads its icon from the
		/// resource key "$this.Icon".
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateUserWizard));
            this.SuspendLayout();
            // 
            // CreateUserWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(528, 412);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CreateUserWizard";
            this.Text = "Zalnofen Configuration";
            this.ResumeLayout(false);

		}

		#endregion
	}
}
