/*
 * Asks whether the Bluetooth key device is already paired with this computer. Checking "Yes"
 * enables Next, which always leads to "ConfigureBTKeyDevicePage". Checking "No" unlocks three
 * pairing tools, and the Launch button starts the selected one as a separate process. The Yes/No
 * pair and the three tool boxes each behave like radio groups: every CheckedChanged handler clears
 * its siblings. EnableControls runs after every Yes/No change and whenever the page becomes
 * active, so the wizard buttons always follow yesCheckBox.
 */
using System;
using Wizard.UI;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace TestWizard
{
    public partial class PairBTKeyDevicePage : InternalWizardPage
    {
        readonly CreateUserContext _context;

        public PairBTKeyDevicePage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
            // disable the pairing tools description by default
            label2.Enabled = false;
        }

        #region Private functions

        /// <summary>
        /// Next is offered only while Yes is checked. With both boxes unchecked, or only No
        /// checked, the user can go Back but cannot continue.
        /// </summary>
        private void EnableControls()
        {
            if (yesCheckBox.Checked)
            {
                SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
            }
            else
            {
                SetWizardButtons(WizardButtons.Back);
            }
        }

        #endregion

        #region Events Handler

        private void yesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (yesCheckBox.Checked)
            {
                // Clearing No fires noCheckBox_CheckedChanged. Because No is now unchecked, that
                // handler skips its block and only reruns EnableControls, so the two handlers do
                // not bounce back and forth.
                noCheckBox.Checked = false;
                // disable the pairing tools if yes is checked
                label2.Enabled = false;
                // The tools are disabled but keep their checked state, so a tool chosen earlier is
                // still selected if the user switches back to No.
                addDeviceCheckBox.Enabled = false;
                winSockCheckBox.Enabled = false;
                wclCheckBox.Enabled = false;
                launchButton.Enabled = false;

            }
            EnableControls();
        }

        private void noCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (noCheckBox.Checked)
            {
                // Clearing Yes fires yesCheckBox_CheckedChanged, which skips its block and drops
                // the buttons to Back only. The EnableControls call below then confirms that
                // state.
                yesCheckBox.Checked = false;
                // enable the pairing tools if no is checked
                label2.Enabled = true;
                addDeviceCheckBox.Enabled = true;
                winSockCheckBox.Enabled = true;
                wclCheckBox.Enabled = true;
                launchButton.Enabled = true;
            }
            EnableControls();
        }

        #endregion

        /// <summary>
        /// Handles the action for the Next button.
        /// </summary>
        private void PairBTKeyDevicePage_WizardNext(object sender, WizardPageEventArgs e)
        {
            // The next page is the same whichever answer or tool was used.
            e.NewPage = "ConfigureBTKeyDevicePage";
        }

        private void PairBTKeyDevicePage_SetActive(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reapplies the button state each time the page is shown, so returning via Back still
            // ties Next to yesCheckBox.
            EnableControls();
        }




        private void addDeviceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (addDeviceCheckBox.Checked)
            {
                // Unchecking a sibling fires its handler, but that handler acts only when its box
                // is checked, so there is no cascade.
                winSockCheckBox.Checked = false;
                wclCheckBox.Checked = false;
            }
        }

        private void winSockCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (winSockCheckBox.Checked)
            {
                addDeviceCheckBox.Checked = false;
                wclCheckBox.Checked = false;
            }
        }

        private void wclCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (wclCheckBox.Checked)
            {
                addDeviceCheckBox.Checked = false;
                winSockCheckBox.Checked = false;
            }
        }

        private void launchButton_Click(object sender, EventArgs e)
        {
            // If no tool is checked, Launch does nothing.
            if (addDeviceCheckBox.Checked)
            {
                // The system directory is tried first. Only if the file is absent there does the
                // recursive search under the Windows folder run, which can take a while on a large
                // tree.
                string PairWizard = Environment.SystemDirectory + "\\" + "DevicePairingWizard.exe";
                if (!File.Exists(PairWizard))
                {
                    // search in Windows folder or its subfolders
                    string windowsDirectory = Environment.GetEnvironmentVariable("windir");
                    PairWizard = FileSearch(windowsDirectory);
                    // "FileNotFound" is the sentinel FileSearch returns when no match exists
                    // anywhere below windir.
                    if (PairWizard.Equals("FileNotFound"))
                    {
                        MessageBox.Show("Windows Bluetooth Device Pairing Wizard not found on this system", "Zalnofen Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = PairWizard;
                    // The process handle is disposed right after starting. The wizard does not
                    // wait for the tool to exit, so the user returns to this page while pairing
                    // runs.
                    using (Process exeProcess = Process.Start(startInfo))
                    {
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was error starting Windows Device Pairing Wizard.\n"+ex.Message, "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else if (winSockCheckBox.Checked)
            {
                // launch winsock pairing application     
                string pairWizard = "PairBTDevice.exe";
                string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Guarantees exactly one separator, e.g. "C:\App" becomes
                // "C:\App\PairBTDevice.exe". The file's existence is not checked first; a missing
                // file surfaces as the exception caught below.
                if (!assemblyDir.EndsWith("\\"))
                {
                    assemblyDir = assemblyDir + "\\";
                }
                string winsockPairWizard = assemblyDir + pairWizard;
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = winsockPairWizard;
                    using (Process exeProcess = Process.Start(startInfo))
                    {
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was error starting Windows Sockets based Pairing Wizard.\n" + ex.Message, "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            else if (wclCheckBox.Checked)
            {
                string pairWizard = "PairBluetoothDevice.exe";
                // Same path building as the Windows Sockets branch, only with a different
                // executable name.
                string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (!assemblyDir.EndsWith("\\"))
                {
                    assemblyDir = assemblyDir + "\\";
                }
                string wclPairWizard = assemblyDir + pairWizard;
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = wclPairWizard;
                    using (Process exeProcess = Process.Start(startInfo))
                    {
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("There was error starting Wireless Communication Library based Pairing Wizard.\n" + ex.Message, "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        #region Private functions
        /// <summary>
        /// Helper to search path of DevicePairingWizard.exe file
        /// </summary>
        private static string FileSearch(string sDir)
        {
            // Depth-first search. For each subfolder of sDir, its .exe files are checked, then the
            // search recurses into it before moving to the next sibling. The first match found in
            // that order is returned.
            try
            {
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    // A folder whose files can't be listed is passed over, not the rest of sDir.
                    try
                    {
                        foreach (string f in Directory.GetFiles(d, "*.exe"))
                        {
                            // The match is on the path suffix and ignores case, so
                            // "C:\Windows\Sub\devicepairingwizard.exe" matches.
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
                    // A hit deep in one branch returns straight up the call chain, and the
                    // remaining siblings are not visited.
                    if (!found.Equals("FileNotFound"))
                    {
                        return found;
                    }
                }
            }
            catch (System.Exception excpt)
            {
                // If sDir's own subfolders cannot be listed, for example access is denied, the
                // message is written and this level reports "FileNotFound". The caller then
                // carries on with the next sibling.
                Console.WriteLine(excpt.Message);
            }

            return "FileNotFound";
        }
        #endregion
    }
}
