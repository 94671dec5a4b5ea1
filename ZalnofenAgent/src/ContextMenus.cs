/*
 * Builds the tray icon's context menu and handles each of its items, mostly by launching helper
 * executables that sit beside the running assembly. Create reads three values under
 * HKEY_LOCAL_MACHINE: the proximity lock flag, the wizard completion flag and the security type.
 * It uses them to set check marks and to decide which groups of items are enabled. Create stores
 * the assembly directory and three menu items in static fields, and the click handlers later read
 * those fields, so Create must run before any handler fires. The Inviolate handlers share the
 * opened main form through an instance field, and together they switch Inviolate and its deletion
 * item between enabled and disabled.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

using ZalnofenAgent.inviolate;

using Microsoft.Win32;

using System.Security.AccessControl;
using System.Security.Principal;

namespace ZalnofenAgent
{
    /// <summary>
    /// Holds no menu of its own between calls; each Create call builds a fresh strip and repoints
    /// the static item fields at it, so handlers always update the most recently created menu.
    /// </summary>
    class ContextMenus
    {
        /// <summary>
        /// All three key paths are opened under HKEY_LOCAL_MACHINE with read-only rights, so
        /// nothing in this class writes them.
        /// </summary>
        public static readonly string PROXIMITY_KEY = @"SOFTWARE\Zalnofen\Proximity";
        public static readonly string WIZARDCOMPLETED_KEY = @"SOFTWARE\Zalnofen\Wizard";
        public static readonly string TYPEOFSECURITY_KEY = @"SOFTWARE\Zalnofen\TypeOfSecurity";
        
        /// <summary>
        /// Mirrors the registry "Locking" value; Create and ProximityLock_Click are the only
        /// writers, and any read failure leaves it false.
        /// </summary>
        private static bool proximityLockOn = false;
        /// <summary>
        /// The initial "NotFound" matters: if the security-type key is absent, GetTypeOfSecurity
        /// leaves this value in place, and Create then treats it as tampered and exits.
        /// </summary>
        private static string typeOfSecurity = "NotFound";
        
        /// <summary>
        /// Only decides the initial check mark of the Safe Mode item in Create.
        /// </summary>
        private static bool safeModeOn = true;

        /// <summary>
        /// Re-entrancy guard for About_Click, kept per instance rather than shared statically.
        /// </summary>
        private bool isAboutLoaded;

        /// <summary>
        /// Kept static so ProximityLock_Click can re-sync its check mark after the configuration
        /// applet exits.
        /// </summary>
        static ToolStripMenuItem proximityLockItem;
        /// <summary>
        /// Set by Create and used by every launcher handler as the base folder; until Create runs
        /// it is null, and Path.Combine would then throw.
        /// </summary>
        static string assemblyPath;
        
        /// <summary>
        /// Inviolate is disabled while its session is open. Deletion is enabled once a session has
        /// closed, until the account is deleted.
        /// </summary>
        static ToolStripMenuItem inviolateItem;
        /// <summary>
        /// Starts disabled in Create; Inviolate_Click enables it after a session closes, and
        /// DeleteInviolateAccount_Click disables it again.
        /// </summary>
        static ToolStripMenuItem deleteInviolateAccount;

        /// <summary>
        /// Set by Inviolate_Click and closed by DeleteInviolateAccount_Click. Deletion is only
        /// enabled after an Inviolate session has run, so the field is assigned before the delete
        /// handler can be reached.
        /// </summary>
        private MainForm mf;

        /// <summary>
        /// Reads the proximity flag, builds every item and submenu in display order, and then
        /// applies enablement from the wizard flag and the security type. On a tampered or missing
        /// type it shows a warning and calls Application.Exit, but it still continues and returns
        /// the built menu.
        /// </summary>
        public ContextMenuStrip Create()
        {
            // Every handler resolves its executable against this directory, not against the
            // current working directory.
            assemblyPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location); //Directory name of app location

            // Add the default menu options.
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem item;
            ToolStripSeparator sep;

            // A missing key returns null rather than throwing, which is why the null branch below
            // is separate from the try/catch.
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(PROXIMITY_KEY, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
            {
                if (registryKey != null)
                {
                    try
                    {
                        // Unboxing throws NullReferenceException when the value is absent, and
                        // InvalidCastException when it is not stored as a DWORD; both land in the
                        // catch and mean off. For example, Locking=1 gives checked, while
                        // Locking=0 or 2 gives unchecked.
                        int locked = (int)registryKey.GetValue("Locking");
                        if (locked == 1) { proximityLockOn = true; }
                        else { proximityLockOn = false; }
                    }
                    catch (Exception) { proximityLockOn = false; }
                }
                else { proximityLockOn = false; }
            }
            
            item = new ToolStripMenuItem();
            item.Text = "Start Configuration Wizard";
            item.Click += new EventHandler(StartWizard_Click);
            item.Image = Properties.Resources.setting1;
            menu.Items.Add(item);

            // Administration only groups submenus and has no Click handler; Key Device, CP/GINA,
            // Emergency Login and Local Admin Fallback are attached to it further down.
            ToolStripMenuItem administrationItem = new ToolStripMenuItem();
            administrationItem.Text = "Administration";
            administrationItem.Image = Properties.Resources.user_admin;

            ToolStripMenuItem keyDeviceItem = new ToolStripMenuItem();
            keyDeviceItem.Text = "Key Device";
            keyDeviceItem.Image = Properties.Resources.bluetooth;

            ToolStripMenuItem keyDeviceConfigureItem = new ToolStripMenuItem();
            keyDeviceConfigureItem.Text = "Configure";
            keyDeviceConfigureItem.ToolTipText = "Select new key device";
            keyDeviceConfigureItem.Click += KeyDeviceConfigure_Click;
            keyDeviceConfigureItem.Image = Properties.Resources.run;
            keyDeviceItem.DropDownItems.Add(keyDeviceConfigureItem);

            ToolStripMenuItem keyDeviceAddNewItem = new ToolStripMenuItem();
            keyDeviceAddNewItem.Text = "Add New";
            keyDeviceAddNewItem.ToolTipText = "Pair new device";
            keyDeviceAddNewItem.Image = Properties.Resources.settings2;
            // "Add New" opens a third level offering three alternative pairing applets, one for
            // each item that follows.
            keyDeviceItem.DropDownItems.Add(keyDeviceAddNewItem);

            ToolStripMenuItem keyDeviceAddNewItemA = new ToolStripMenuItem();
            keyDeviceAddNewItemA.Text = "Using Windows Add Device Wizard";
            keyDeviceAddNewItemA.Click += KeyDeviceAddNewA_Click;
            keyDeviceAddNewItemA.Image = Properties.Resources.settings2;
            keyDeviceAddNewItem.DropDownItems.Add(keyDeviceAddNewItemA);

            ToolStripMenuItem keyDeviceAddNewItemB = new ToolStripMenuItem();
            keyDeviceAddNewItemB.Text = "Using Windows Sockets";
            keyDeviceAddNewItemB.Click += KeyDeviceAddNewB_Click;
            keyDeviceAddNewItemB.Image = Properties.Resources.settings2;
            keyDeviceAddNewItem.DropDownItems.Add(keyDeviceAddNewItemB);

            ToolStripMenuItem keyDeviceAddNewItemC = new ToolStripMenuItem();
            keyDeviceAddNewItemC.Text = "Using Wireless Communication Library";
            keyDeviceAddNewItemC.Click += KeyDeviceAddNewC_Click;
            keyDeviceAddNewItemC.Image = Properties.Resources.settings2;
            keyDeviceAddNewItem.DropDownItems.Add(keyDeviceAddNewItemC);

            ToolStripMenuItem searchIntervalItem = new ToolStripMenuItem();
            searchIntervalItem.Text = "Search Interval";
            searchIntervalItem.Click += SearchIntervalItem_Click;
            searchIntervalItem.Image = Properties.Resources.stopwatch_icon;
            keyDeviceItem.DropDownItems.Add(searchIntervalItem);

            ToolStripMenuItem inquiryIntervalItem = new ToolStripMenuItem();
            inquiryIntervalItem.Text = "Inquiry Interval";
            inquiryIntervalItem.Click += InquiryIntervalItem_Click;
            inquiryIntervalItem.Image = Properties.Resources.stopwatch_icon;
            keyDeviceItem.DropDownItems.Add(inquiryIntervalItem);

            ToolStripMenuItem configureCPGINAItem = new ToolStripMenuItem();
            configureCPGINAItem.Text = "Configure CP/GINA";
            configureCPGINAItem.Click += ConfigureCPGINA_Click;
            configureCPGINAItem.Image = Properties.Resources.setting1;                    

            ToolStripMenuItem emergencyLogInSetupItem = new ToolStripMenuItem();
            emergencyLogInSetupItem.Text = "Setup Emergency Login";
            emergencyLogInSetupItem.Click += EmergencyLogInSetup_Click;
            emergencyLogInSetupItem.Image = Properties.Resources.system_security_question; 

            ToolStripMenuItem localAdminFallbackItem = new ToolStripMenuItem();
            localAdminFallbackItem.Text = "Local Admin Fallback";
            localAdminFallbackItem.Click += LocalAdminFallback_Click;
            localAdminFallbackItem.Image = Properties.Resources.admin_user;

            // The children are added here, after they have all been built, which fixes their order
            // under Administration.
            administrationItem.DropDownItems.Add(keyDeviceItem);
            administrationItem.DropDownItems.Add(configureCPGINAItem);
            administrationItem.DropDownItems.Add(emergencyLogInSetupItem);
            administrationItem.DropDownItems.Add(localAdminFallbackItem);

            menu.Items.Add(administrationItem);

            // Assigned to the static field, not a local, so ProximityLock_Click can correct the
            // check state after the external applet changes the registry.
            proximityLockItem = new ToolStripMenuItem();
            proximityLockItem.Text = "Proximity Lock";
            proximityLockItem.Click += new EventHandler(ProximityLock_Click);
            // CheckOnClick flips the mark immediately on click, but ProximityLock_Click then
            // overwrites it from the registry. The visible state therefore always ends up matching
            // what the applet saved, not the click.
            proximityLockItem.CheckOnClick = true;
            if (proximityLockOn)
            {
                proximityLockItem.Checked = true;
                proximityLockItem.CheckState = CheckState.Checked;
            }
            else
            {
                proximityLockItem.Checked = false;
                proximityLockItem.CheckState = CheckState.Unchecked;
            }
            menu.Items.Add(proximityLockItem);

            ToolStripMenuItem safeModeItem = new ToolStripMenuItem();
            safeModeItem.Text = "Safe Mode";
            safeModeItem.Click += new EventHandler(SafeMode_Click);
            safeModeItem.CheckOnClick = true;
            // Checked by default because safeModeOn starts true.
            if (safeModeOn)
            {
                safeModeItem.Checked = true;
                safeModeItem.CheckState = CheckState.Checked;
            }
            else
            {
                safeModeItem.Checked = false;
                safeModeItem.CheckState = CheckState.Unchecked;
            }
            // Disabled here regardless of state; only the Workstation and Both branches below
            // enable it again.
            safeModeItem.Enabled = false;
            menu.Items.Add(safeModeItem);
            
            sep = new ToolStripSeparator();
            menu.Items.Add(sep);            
            
            ToolStripMenuItem otpItem = new ToolStripMenuItem();
            otpItem.Text = "OTP";
            otpItem.Image = Properties.Resources.realone;

            ToolStripMenuItem createOTPItem = new ToolStripMenuItem();
            createOTPItem.Text = "Create Account on Server";
            createOTPItem.Click += CreateOTP_Click;
            createOTPItem.Image = Properties.Resources.user;
            otpItem.DropDownItems.Add(createOTPItem);

            ToolStripMenuItem configureOTPItem = new ToolStripMenuItem();
            configureOTPItem.Text = "Configure Account";
            configureOTPItem.Click += ConfigureOTP_Click;
            configureOTPItem.Image = Properties.Resources.run;
            otpItem.DropDownItems.Add(configureOTPItem);

            ToolStripMenuItem clearCachedPINItem = new ToolStripMenuItem();
            clearCachedPINItem.Text = "Clear Cached PIN";
            clearCachedPINItem.Click += ClearCachedPIN_Click;
            clearCachedPINItem.Image = Properties.Resources.run;
            otpItem.DropDownItems.Add(clearCachedPINItem);

            ToolStripMenuItem deleteOTPProfilesItem = new ToolStripMenuItem();
            deleteOTPProfilesItem.Text = "Delete Profile(s)";
            deleteOTPProfilesItem.Click += DeleteOTPProfiles_Click;
            deleteOTPProfilesItem.Image = Properties.Resources.run;
            otpItem.DropDownItems.Add(deleteOTPProfilesItem);

            menu.Items.Add(otpItem);

            sep = new ToolStripSeparator();
            menu.Items.Add(sep);


            // Created before its handlers can run and kept static so both Inviolate handlers can
            // toggle it. It is left out of the wizard and security-type enablement logic, so it
            // stays enabled in every case.
            inviolateItem = new ToolStripMenuItem();
            inviolateItem.Text = "Inviolate";
            inviolateItem.Click += new EventHandler(Inviolate_Click);
            inviolateItem.Image = Properties.Resources.inviolate;
            menu.Items.Add(inviolateItem);

            deleteInviolateAccount = new ToolStripMenuItem();
            deleteInviolateAccount.Text = "Delete Inviolate Account";
            deleteInviolateAccount.Click += new EventHandler(DeleteInviolateAccount_Click);
            deleteInviolateAccount.Image = Properties.Resources.inviolate;
            // Its Enabled state is switched by the Inviolate handlers.
            deleteInviolateAccount.Enabled = false;
            menu.Items.Add(deleteInviolateAccount);

            sep = new ToolStripSeparator();
            menu.Items.Add(sep);

            item = new ToolStripMenuItem();
            item.Text = "Feedback/Support";
            item.Click += new EventHandler(Support_Click);
            item.Image = Properties.Resources.Support;
            menu.Items.Add(item);
            
            item = new ToolStripMenuItem();
            item.Text = "About";
            item.Click += new EventHandler(About_Click);
            item.Image = Properties.Resources.about;
            menu.Items.Add(item);
            
            // With the wizard incomplete, the four secured groups are disabled and the security
            // type is never read, so a missing type key does not cause an exit at this stage.
            if (!IsWizardCompleted())
            {
                administrationItem.Enabled = false;
                proximityLockItem.Enabled = false;
                safeModeItem.Enabled = false;
                otpItem.Enabled = false;                
                // The message is suppressed when the installer started the agent, so first-run
                // setup doesn't show a warning before the wizard has had a chance to run.
                if (!Program.startedByInstaller)
                {
                    MessageBox.Show("Zalnofen Configuration is not yet complete!\n\nZalnofen is configured by running Configuration Wizard from Zalnofen Workstation Agent system tray option.", "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                // Updates the static typeOfSecurity as a side effect rather than returning it; the
                // checks below read that field.
                GetTypeOfSecurity();
                // GetValue returns null for a missing "Type" value inside an existing key, and
                // casting null to string succeeds, so this branch covers an existing key with no
                // value.
                if (typeOfSecurity == null)
                {
                    MessageBox.Show("Type of Security found tampered.", "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Application.Exit doesn't stop this method; it falls through to return the
                    // menu while the application shuts down.
                    Application.Exit();
                }
                else if (typeOfSecurity.Equals("NotFound", StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("Type of Security found tampered.", "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Application.Exit();
                }
                else if (typeOfSecurity.Equals("Website", StringComparison.OrdinalIgnoreCase))
                {
                    administrationItem.Enabled = false;
                    proximityLockItem.Enabled = false;
                    safeModeItem.Enabled = false;
                    otpItem.Enabled = true;
                }
                else if (typeOfSecurity.Equals("Workstation", StringComparison.OrdinalIgnoreCase))
                {
                    administrationItem.Enabled = true;
                    proximityLockItem.Enabled = true;
                    safeModeItem.Enabled = true;
                    otpItem.Enabled = false;
                }
                else if (typeOfSecurity.Equals("Both", StringComparison.OrdinalIgnoreCase))
                {
                    administrationItem.Enabled = true;
                    proximityLockItem.Enabled = true;
                    safeModeItem.Enabled = true;
                    otpItem.Enabled = true;
                }
                else 
                {
                    administrationItem.Enabled = false;
                    proximityLockItem.Enabled = false;
                    safeModeItem.Enabled = false;
                    otpItem.Enabled = false;
                }
            }

            return menu;
        }

        /// <summary>
        /// Starts the wizard without waiting. A missing file throws, typically a Win32Exception,
        /// whose message is appended to the warning.
        /// </summary>
        private void StartWizard_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "ZalnofenConfigWizard.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Zalnofen Configuration Wizard.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Like the other launcher handlers, it fires the process and returns at once; only
        /// ProximityLock_Click waits for the child to exit.
        /// </summary>
        private void KeyDeviceConfigure_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "ZalnofenDevConfig.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Key Device Configuration applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void KeyDeviceAddNewA_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "PairBTDeviceWizard.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Windows Add Device Wizard.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void KeyDeviceAddNewB_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "PairBTDevice.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Pair Bluetooth Device applet using Windows Sockets.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void KeyDeviceAddNewC_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "PairBluetoothDevice.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Pair Bluetooth Device applet using Wireless Communication Library.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Runs the applet and blocks the UI thread until it exits, then re-reads the "Locking"
        /// value so the check mark reflects what the applet saved rather than the CheckOnClick
        /// toggle.
        /// </summary>
        private void ProximityLock_Click(object sender, EventArgs e)
        {
            try
            {
                var proc = Process.Start(Path.Combine(assemblyPath, "ProximityLocker.exe"));
                // Waiting is what makes the registry re-read below see the applet's final value;
                // without it the read would happen before the applet has saved anything.
                proc.WaitForExit();
            }
            catch (Exception e1)
            {
                // A cancelled run and a launch failure share this message. Either way, execution
                // continues to the re-sync below.
                MessageBox.Show("Either operation was cancelled or unable to start proximity locker configuration applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
               
            }

            try
            {
                // Same read-and-default logic as in Create: a missing key, missing value or
                // non-DWORD value all mean off.
                using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(PROXIMITY_KEY, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
                {
                    if (registryKey != null)
                    {
                        try
                        {
                            int locked = (int)registryKey.GetValue("Locking");
                            if (locked == 1) { proximityLockOn = true; }
                            else { proximityLockOn = false; }
                        }
                        catch (Exception) { proximityLockOn = false; }
                    }
                    else { proximityLockOn = false; }
                }

                if (proximityLockOn)
                {
                    proximityLockItem.Checked = true;
                    proximityLockItem.CheckState = CheckState.Checked;
                }
                else
                {
                    proximityLockItem.Checked = false;
                    proximityLockItem.CheckState = CheckState.Unchecked;
                }
                
            }
            catch (Exception)
            { }
           
        }

        private void SafeMode_Click(object sender, EventArgs e)
        {
      
        }

        /// <summary>
        /// Opens the login dialog modally. Only an OK result continues, and it passes the dialog's
        /// Username, SecretKeyData and TimeAccountCreated into the main form.
        /// </summary>
        private void Inviolate_Click(object sender, EventArgs e)
        {
            try
            {
                LoginForm lf = new LoginForm();
                if (lf.ShowDialog() == DialogResult.OK)
                {
                    // Inviolate is disabled while the modal main form is open; once that form
                    // closes, Inviolate opens again and deletion is enabled.
                    inviolateItem.Enabled = false;
                    // Kept in mf so that DeleteInviolateAccount_Click can close this form later.
                    mf = new MainForm(lf.Username, lf.SecretKeyData, lf.TimeAccountCreated);
                    // ShowDialog blocks here until the main form closes, so the two lines below
                    // run only after the session has ended.
                    mf.ShowDialog();
                    inviolateItem.Enabled = true;
                    deleteInviolateAccount.Enabled = true;
                }
                else
                {
                    return;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Inviolate applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            
        }

        /// <summary>
        /// Shows the delete dialog modally. On OK it closes the stored main form and returns the
        /// two Inviolate items to their starting states: Inviolate enabled and deletion disabled.
        /// </summary>
        private void DeleteInviolateAccount_Click(object sender, EventArgs e)
        {
            try
            {
                DeleteInviolateAccount deleteInviolate = new DeleteInviolateAccount();
                if (deleteInviolate.ShowDialog() == DialogResult.OK)
                {
                    // Depends on Inviolate_Click having assigned mf; that is guaranteed only
                    // because deletion starts disabled and is enabled solely after a session.
                    mf.Close();
                    inviolateItem.Enabled = true;
                    deleteInviolateAccount.Enabled = false;
                }
                else
                {
                    return;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Delete Inviolate Account applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void Support_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "ZalnofenSupport.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start support and feedback applet.\n" + e1.Message, "Zalnofen Support", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// The flag stops a second About box from stacking: while the modal box is open, a click
        /// from the tray menu sees true and returns.
        /// </summary>
        private void About_Click(object sender, EventArgs e)
        {
            if (!isAboutLoaded)
            {
                isAboutLoaded = true;
                new AboutBox().ShowDialog();
                // Cleared only after ShowDialog returns, so the guard spans the whole time the box
                // is open.
                isAboutLoaded = false;
            }

        }
        
        private void Exit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        private void UACSelfElevation_Click(object sender, EventArgs e)
        {
            UACSelfElevation();
        }

        /// <summary>
        /// Opens a fixed web page through WebHelper rather than starting a local process; any
        /// failure there is reported as a browser launch problem.
        /// </summary>
        private void CreateOTP_Click(object sender, EventArgs e)
        {
            // Site to create account for Android HOTP
            try
            {
                Zalnofen.Core.Utils.WebHelper.ShowHtml("https://otp-server.example/hotp/account-request.php");
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start browser to connect to Zalnofen server.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ConfigureOTP_Click(object sender, EventArgs e)
        {            
            try
            {
                Process.Start(Path.Combine(assemblyPath, "ZalnofenQRCodeReader.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start OTP configuration applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Clears the shared PIN cache by resetting two static fields on FormProfiles. The string
        /// and the flag are reset together, so later readers never see the flag set with an emptied
        /// value.
        /// </summary>
        private void ClearCachedPIN_Click(object sender, EventArgs e)
        {
            try
            {
                FormProfiles.CachedPIN = "";
                FormProfiles.IsPINCached = false;
                MessageBox.Show("Cached PIN store for OTP has been cleared.", "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to clear cached PIN.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Checks the schema, loads the profile names and checks for errors, in that order. It
        /// opens the deletion form only when at least one profile exists.
        /// </summary>
        private void DeleteOTPProfiles_Click(object sender, EventArgs e)
        {
            // Run first so that getProfileNames is never called against a database that lacks the
            // expected tables.
            if (!SQLiteHandler.verifyDatabaseSchema())
            {
                MessageBox.Show(SQLiteHandler.LastError, "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string[] profileNames = SQLiteHandler.getProfileNames();
            // getProfileNames reports failure through NoLastError rather than by throwing, so its
            // result is only trusted after this check.
            if (!SQLiteHandler.NoLastError)
            {
                MessageBox.Show(SQLiteHandler.LastError, "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // An empty array gives an informational top-most message instead of an empty deletion
            // form.
            if (profileNames.Length < 1)
            {
                TopMostMessageBoxWithExclamation.Show("No OTP profile found.", "Zalnofen Security");
                return;
            }

            try
            {                
                FormDeleteProfiles deleteProfilesForm = new FormDeleteProfiles(profileNames);
                // Show is non-modal, so this handler returns at once and the form manages its own
                // lifetime.
                deleteProfilesForm.Show();
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Delete Profile(s) applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void ConfigureCPGINA_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "ZalnofenGINA.Configuration.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Credential Provider / GINA configuration applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void EmergencyLogInSetup_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "MelbeVik.exe"));
            }
            catch (Exception e1)
            {             
                MessageBox.Show("Unable to start Emergency Login Setup applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Unlike the other launchers, this one and the two interval handlers below look one level
        /// deeper, in the BluetoothService subfolder of assemblyPath.
        /// </summary>
        private void LocalAdminFallback_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "BluetoothService", "LocalAdminFallback.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start Local Admin Fallback applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void SearchIntervalItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "BluetoothService", "SearchInterval.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start setup Search Interval applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void InquiryIntervalItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Path.Combine(assemblyPath, "BluetoothService", "InquiryInterval.exe"));
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to start setup Inquiry Interval applet.\n" + e1.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Returns true only when HKLM\...\Wizard\Completed is a DWORD equal to 1. A missing key,
        /// missing value, wrong type or any other number, for example 0 or 2, gives false.
        /// </summary>
        public bool IsWizardCompleted()
        {
            bool isWizardCompleted = false;
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(WIZARDCOMPLETED_KEY, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
            {
                if (registryKey != null)
                {
                    try
                    {
                        // A missing value unboxes from null and throws, and a string value throws
                        // InvalidCastException; both are caught and leave the result false.
                        int wizardCompleted = (int)registryKey.GetValue("Completed");
                        if (wizardCompleted == 1) { isWizardCompleted = true; }
                        else { isWizardCompleted = false; }
                    }
                    catch (Exception) { isWizardCompleted = false; }
                }
                else { isWizardCompleted = false; }
            }
            return isWizardCompleted;
        }

        /// <summary>
        /// Writes the static typeOfSecurity instead of returning a value. A missing key leaves the
        /// field unchanged, a missing value sets it to null, and a non-string value throws inside
        /// the try and is ignored, which also leaves the field unchanged.
        /// </summary>
        public void GetTypeOfSecurity()
        {
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(TYPEOFSECURITY_KEY, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey))
            {
                if (registryKey != null)
                {
                    try
                    {
                        // Casting rather than using ToString keeps a null result for a missing
                        // value, which Create reports as tampering.
                        typeOfSecurity = (string)registryKey.GetValue("Type");
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// Not called anywhere.
        /// </summary>
        static bool IsAdministrator()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);

            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }


        /// <summary>
        /// Hands the single-instance mutexes to an elevated copy of the executable and then exits.
        /// It releases both of its own mutexes, polls until the names disappear, and starts itself
        /// with the runas verb and "RunAsAdmin". If that start leaves no process, it starts a
        /// non-elevated copy with "RunAsAdmincancelled" instead.
        /// </summary>
        static void UACSelfElevation()
        {
            // Set just before the elevated start, so the finally block can tell "the start was
            // attempted and produced nothing" apart from "the mutexes were never freed".
            bool isCreatedProcessProperly = false;
            var startInfo = new ProcessStartInfo
            {
                UseShellExecute = true,
                WorkingDirectory = Environment.CurrentDirectory,
                FileName = Application.ExecutablePath,
                Verb = "runas",
                Arguments = "RunAsAdmin"
            };

            Process proc = null;
            try
            {
                // ReleaseMutex must run on the thread that owns the mutex, otherwise it throws;
                // each field is nulled after closing so the release is never repeated.
                if (Program.mutexLocal != null)
                {
                    Program.mutexLocal.ReleaseMutex();
                    Program.mutexLocal.Close();
                    Program.mutexLocal = null;
                }
                if (Program.mutexGlobal != null)
                {
                    Program.mutexGlobal.ReleaseMutex();
                    Program.mutexGlobal.Close();
                    Program.mutexGlobal = null;
                }
                bool mutexExistsLocal = true;
                int attempt = 1;
                // Each poll opens the named mutex. While any process still holds a handle, the
                // open succeeds and the loop sleeps 500 ms; once the name is gone, the open
                // throws. At most 30 attempts allow about 15 seconds.
                while (mutexExistsLocal && attempt <= 30)
                {
                    try
                    {
                        // The handle is closed at once, so it doesn't keep the mutex alive itself.
                        Mutex.OpenExisting(Program.localMutexName).Close();
                        // The sleep runs only when the open succeeded. A missing mutex throws
                        // before reaching it, so the loop ends without waiting.
                        System.Threading.Thread.Sleep(500);
                    }
                    catch
                    {
                        mutexExistsLocal = false;
                    }
                    attempt++;
                }                
                bool mutexExistsGlobal = true;
                // The global mutex is polled only after the local one has gone; otherwise
                // mutexExistsGlobal stays true and nothing is started.
                if (mutexExistsLocal == false)
                {
                    attempt = 1;
                    while (mutexExistsGlobal && attempt <= 30)
                    {
                        try
                        {
                            Mutex.OpenExisting(Program.globalMutexName).Close();
                            System.Threading.Thread.Sleep(500);
                        }
                        catch
                        {
                            mutexExistsGlobal = false;
                        }
                        attempt++;
                    }
                }
                // Both names must be free, so the new instance can take them. If either one is
                // still held after its polls, no process is started, but the instance exits anyway
                // in the finally.
                if (mutexExistsLocal == false && mutexExistsGlobal == false)
                {
                    isCreatedProcessProperly = true;
                    // With UseShellExecute and the runas verb, the system prompts for elevation;
                    // declining makes Process.Start throw, which leaves proc null.
                    proc = Process.Start(startInfo);
                }
            }
            finally
            {
                try
                {
                    // This branch is reached only when the elevated start was attempted and proc
                    // stayed null, as on a declined prompt. It relaunches without runas, and the
                    // "RunAsAdmincancelled" argument tells the new instance that elevation failed.
                    if (isCreatedProcessProperly && proc == null)
                    {
                        startInfo = new ProcessStartInfo
                        {
                            UseShellExecute = true,
                            WorkingDirectory = Environment.CurrentDirectory,
                            FileName = Application.ExecutablePath,
                            Arguments = "RunAsAdmincancelled"
                        };
                        Process.Start(startInfo);
                    }
                }
                finally
                {
                    // Placed in the inner finally so the current instance exits on every path,
                    // even if the fallback start itself throws.
                    Application.Exit();
                }
            }
        }

    }
}
