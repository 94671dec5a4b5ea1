/*
 * Shows a dialog that reports the state of one Windows service and of a credential provider, and
 * lets the user stop that service. The constructor builds the controls and then searches the
 * installed services for the target service, keeping its controller. If the service is found, it
 * starts a 1.5-second timer that refreshes the status box on the UI thread. Credential-provider
 * registration and enabled state are read once, through CredProviderManager, and are not
 * refreshed. Both buttons carry dialog results, so either one closes the dialog when it is shown
 * modally, and Dispose stops the timer and releases the service controller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using wcl;
using Registration;
using Wizard;
using System.Timers;
using log4net;

namespace TestWizard
{
    /// <summary>
    /// Implements the form which allows the user to control the status
    /// of the Zalnofen GINA service and its Credential Provider.
    /// </summary>
    public class ServiceAndCPController : Form
    {
        /// <summary>
        /// Matched exactly against ServiceController.ServiceName in LoadServiceStatus, so a
        /// difference in case means the service counts as not installed.
        /// </summary>
        private static readonly String ZALNOFENGINA_SERVICE_NAME = "ZalnofenGina";
        /// <summary>
        /// Stays null when the service is not installed; every use checks for null or runs only
        /// after the service was found. The form owns it and releases it in Dispose.
        /// </summary>
        private ServiceController m_pGinaServiceController;
        /// <summary>
        /// Created with the form even when it is never started, so Dispose can stop and release it
        /// without a null check.
        /// </summary>
        private System.Timers.Timer m_serviceTimer = new System.Timers.Timer();

        private System.ComponentModel.IContainer components = null;
        private GroupBox servGB;
        private TextBox serviceStatusTB;
        private Label servStatusLabel;
        private Label label1;
        private Label label2;
        private Button cancelButton;
        private Button stopAndDisableButton;
        private TextBox cpEnabledTB;
        private GroupBox groupBox14;
        private Label cpEnabledLabel;
        private TextBox cpRegisteredTB;
        private Label label13;

        /// <summary>
        /// InitializeComponent must run first because both status methods write to the text boxes
        /// it creates.
        /// </summary>
        public ServiceAndCPController()
        {
            InitializeComponent();

            LoadServiceStatus();
            // May show a modal warning box while the constructor runs, before this dialog appears.
            UpdateCpStatus();
        }

        /// <summary>
        /// The Cancel button's DialogResult closes the dialog, so this handler has nothing to do.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // NOP
        }

        /// <summary>
        /// Only a running service is stopped; in any other state, including not installed, the
        /// click just closes the dialog through the button's OK DialogResult.
        /// </summary>
        private void stopAndDisableButton_Click(object sender, EventArgs e)
        {
            // Stop the service if running
            if (m_pGinaServiceController != null &&
                m_pGinaServiceController.Status == ServiceControllerStatus.Running)
            {
                // Stop only sends the request and does not wait, so the status shown next is
                // usually "Stopping..."; the timer later shows "Stopped".
                try
                {
                    // A failed request, for example from lacking rights to control services,
                    // throws; the exception is caught and shown as a warning, and the status is
                    // still redrawn.
                    m_pGinaServiceController.Stop();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to stop ZalnofenGINA service.\n" + ex.Message, "Zalnofen Security", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Gives immediate feedback before the dialog closes, without waiting for the next
                // timer tick.
                UpdateServiceStatus();
            }
        }

        /// <summary>
        /// Loads the service status
        /// </summary>
        private void LoadServiceStatus()
        {
            // See if service exists
            foreach (ServiceController svc in ServiceController.GetServices())
            {
                // Exact, case-sensitive match on the service name; the other controllers are released.
                if (svc.ServiceName == ZALNOFENGINA_SERVICE_NAME && m_pGinaServiceController == null)
                    m_pGinaServiceController = svc;
                else
                    svc.Dispose();
            }

            // Set some defaults
            serviceStatusTB.BackColor = Color.GhostWhite;
            cpEnabledTB.BackColor = Color.GhostWhite;

            // The timer runs only for an installed service, because UpdateServiceStatus
            // dereferences the controller.
            if (m_pGinaServiceController != null)
            {
                // Setup the timer
                m_serviceTimer.Interval = 1500;
                // Elapsed is marshalled onto the UI thread through this text box, so
                // UpdateServiceStatus can set control properties; without it the handler runs on a
                // thread-pool thread and Windows Forms rejects the cross-thread access.
                m_serviceTimer.SynchronizingObject = serviceStatusTB;
                // Fires every 1500 ms until the form is disposed.
                m_serviceTimer.AutoReset = true;
                // Subscribed before Start so that no tick can fire without a handler.
                m_serviceTimer.Elapsed += new ElapsedEventHandler(m_serviceTimer_Elapsed);
                m_serviceTimer.Start();

                // Fills the box at once, since the first tick comes only after 1500 ms.
                UpdateServiceStatus();
            }
            else
            {
                // No timer is started in this case, so the text stays until the dialog is
                // reopened.
                serviceStatusTB.Text = "Not Installed";
            }
        }

        /// <summary>
        /// Runs on the UI thread through the timer's SynchronizingObject.
        /// </summary>
        void m_serviceTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateServiceStatus();
        }

        /// <summary>
        /// Requires m_pGinaServiceController to be non-null. The constructor and the timer reach
        /// this only after the service was found, and the button checks for null first.
        /// </summary>
        private void UpdateServiceStatus()
        {
            // ServiceController caches Status until Refresh is called, so without this the timer
            // would keep showing the first value read.
            m_pGinaServiceController.Refresh();
            // For example, right after Stop succeeds this reads StopPending and shows
            // "Stopping..." in black; a later tick reads Stopped and shows it in red.
            ServiceControllerStatus status = m_pGinaServiceController.Status;
            string statusStr = status.ToString();

            // Every ServiceControllerStatus value has a case: green marks running, red marks
            // stopped, and black marks paused or pending states.
            switch (status)
            {
                case ServiceControllerStatus.Running:
                    serviceStatusTB.ForeColor = Color.Green;
                    statusStr = "Running";
                    break;

                case ServiceControllerStatus.ContinuePending:
                    statusStr = "Continue pending...";
                    serviceStatusTB.ForeColor = Color.Black;
                    break;

                // No custom text here, so the enum name "Paused" is shown.
                case ServiceControllerStatus.Paused:
                    serviceStatusTB.ForeColor = Color.Black;
                    break;

                case ServiceControllerStatus.PausePending:
                    statusStr = "Pause pending...";
                    serviceStatusTB.ForeColor = Color.Black;
                    break;

                case ServiceControllerStatus.StartPending:
                    statusStr = "Starting...";
                    serviceStatusTB.ForeColor = Color.Black;
                    break;

                case ServiceControllerStatus.StopPending:
                    statusStr = "Stopping...";
                    serviceStatusTB.ForeColor = Color.Black;
                    break;

                case ServiceControllerStatus.Stopped:
                    statusStr = "Stopped";
                    serviceStatusTB.ForeColor = Color.Red;
                    break;
            }

            // The text is set last, after the color, so both change within the same UI-thread
            // call.
            serviceStatusTB.Text = statusStr;
        }

        /// <summary>
        /// Updates the status of the CP
        /// </summary>
        private void UpdateCpStatus()
        {
            // Read only here, from the constructor; changes made elsewhere appear only when the
            // dialog is opened again.
            CredProviderManager pMgr = CredProviderManager.GetManager();

            // Whether the provider is enabled is asked only after it is confirmed as registered.
            if (pMgr.Registered())
            {
                cpRegisteredTB.Text = "Yes";
                cpRegisteredTB.ForeColor = Color.Green;

                // Enabled?
                if (pMgr.Enabled())
                {
                    cpEnabledTB.Text = "Yes";
                    cpEnabledTB.ForeColor = Color.Green;
                }
                else
                {
                    cpEnabledTB.Text = "No";
                    cpEnabledTB.ForeColor = Color.Red;
                }

                // If the registry doesn't have the 32-bit COM server
                // registered, display a warning message.
                if (OsInfo.Is64Bit() && OsInfo.IsVistaOrLater() && !pMgr.Registered6432())
                {
                    // Modal and without a caption; it blocks the constructor until the user
                    // dismisses it.
                    MessageBox.Show("Warning: The 32-bit CredentialProvider is not registered.  32-bit apps that make use of the CredentialProvider may not function correctly.");
                }
            }
            else
            {
                // An unregistered provider is reported as not enabled as well, without asking the
                // manager.
                cpRegisteredTB.Text = "No";
                cpRegisteredTB.ForeColor = Color.Red;

                cpEnabledTB.Text = "No";
                cpEnabledTB.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed objects are released only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                // Stopped before disposal so no further refresh is scheduled against controls that
                // are being disposed.
                m_serviceTimer.Stop();
                m_serviceTimer.Dispose();
                // The controller is released here because LoadServiceStatus kept this one instance
                // and disposed all the others.
                if (m_pGinaServiceController != null)
                    m_pGinaServiceController.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two group boxes, one for the service status and one for the provider's registered
        /// and enabled fields, plus the explanatory labels and the two buttons. Layout is suspended
        /// while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.servGB = new GroupBox();
            this.serviceStatusTB = new TextBox();
            this.servStatusLabel = new Label();
            this.label1 = new Label();
            this.label2 = new Label();
            this.cancelButton = new Button();
            this.stopAndDisableButton = new Button();
            this.cpEnabledTB = new TextBox();
            this.groupBox14 = new GroupBox();
            this.cpEnabledLabel = new Label();
            this.cpRegisteredTB = new TextBox();
            this.label13 = new Label();
            this.servGB.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.SuspendLayout();
            // 
            // servGB
            // 
            this.servGB.Controls.Add(this.serviceStatusTB);
            this.servGB.Controls.Add(this.servStatusLabel);
            this.servGB.Location = new Point(21, 108);
            this.servGB.Name = "servGB";
            this.servGB.Size = new Size(236, 72);
            this.servGB.TabIndex = 4;
            this.servGB.TabStop = false;
            this.servGB.Text = "ZalnofenGINA Service";
            // 
            // serviceStatusTB
            // 
            this.serviceStatusTB.Location = new Point(54, 30);
            this.serviceStatusTB.Name = "serviceStatusTB";
            this.serviceStatusTB.ReadOnly = true;
            this.serviceStatusTB.Size = new Size(166, 20);
            this.serviceStatusTB.TabIndex = 1;
            // 
            // servStatusLabel
            // 
            this.servStatusLabel.AutoSize = true;
            this.servStatusLabel.Location = new Point(7, 32);
            this.servStatusLabel.Name = "servStatusLabel";
            this.servStatusLabel.Size = new Size(40, 13);
            this.servStatusLabel.TabIndex = 0;
            this.servStatusLabel.Text = "Status:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(21, 31);
            this.label1.Name = "label1";
            this.label1.Size = new Size(187, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Website Access Security Only";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 58);
            this.label2.Name = "label2";
            this.label2.Size = new Size(505, 26);
            this.label2.TabIndex = 7;
            this.label2.Text = "To use Zalnofen only for 'Wesbsite Access Security', ZalnofenGINA service must be stopped and its \r\nCredential Provider must be disabled.";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(458, 227);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 8;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // stopAndDisableButton
            // 
            this.stopAndDisableButton.DialogResult = DialogResult.OK;
            this.stopAndDisableButton.Location = new Point(329, 228);
            this.stopAndDisableButton.Name = "stopAndDisableButton";
            this.stopAndDisableButton.Size = new Size(113, 23);
            this.stopAndDisableButton.TabIndex = 9;
            this.stopAndDisableButton.Text = "Stop and Disable";
            this.stopAndDisableButton.UseVisualStyleBackColor = true;
            this.stopAndDisableButton.Click += new EventHandler(this.stopAndDisableButton_Click);
            // 
            // cpEnabledTB
            // 
            this.cpEnabledTB.Location = new Point(80, 62);
            this.cpEnabledTB.Name = "cpEnabledTB";
            this.cpEnabledTB.ReadOnly = true;
            this.cpEnabledTB.Size = new Size(166, 20);
            this.cpEnabledTB.TabIndex = 3;
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.cpEnabledTB);
            this.groupBox14.Controls.Add(this.cpEnabledLabel);
            this.groupBox14.Controls.Add(this.cpRegisteredTB);
            this.groupBox14.Controls.Add(this.label13);
            this.groupBox14.Location = new Point(269, 108);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new Size(263, 106);
            this.groupBox14.TabIndex = 10;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Credential Provider/GINA Status";
            // 
            // cpEnabledLabel
            // 
            this.cpEnabledLabel.AutoSize = true;
            this.cpEnabledLabel.Location = new Point(25, 65);
            this.cpEnabledLabel.Name = "cpEnabledLabel";
            this.cpEnabledLabel.Size = new Size(49, 13);
            this.cpEnabledLabel.TabIndex = 2;
            this.cpEnabledLabel.Text = "Enabled:";
            // 
            // cpRegisteredTB
            // 
            this.cpRegisteredTB.Location = new Point(80, 30);
            this.cpRegisteredTB.Name = "cpRegisteredTB";
            this.cpRegisteredTB.ReadOnly = true;
            this.cpRegisteredTB.Size = new Size(166, 20);
            this.cpRegisteredTB.TabIndex = 1;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(13, 33);
            this.label13.Name = "label13";
            this.label13.Size = new Size(61, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Registered:";
            // 
            // ServiceAndCPController
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(552, 276);
            this.Controls.Add(this.groupBox14);
            this.Controls.Add(this.stopAndDisableButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.servGB);
            this.Name = "ServiceAndCPController";
            this.Text = "Service and Credential Provider Controller";
            this.servGB.ResumeLayout(false);
            this.servGB.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
