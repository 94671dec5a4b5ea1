/*
 * Runs a modal dialog for choosing a paired Bluetooth device. When the form opens it loads the wcl
 * API, and the AfterLoad event fills lvRadios, with each row's Tag holding its own
 * wclBluetoothRadio. Discover starts discovery on the selected radio, and the results arrive later
 * through the started and complete events. The complete handler adds each paired device whose name
 * can be read to two places kept in step: a row in lvDevices keyed by address, and an
 * address-to-name entry in m_devices. OK reads the selected address and looks up its name in that
 * map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using log4net;
using wcl;

namespace ZalnofenAgent.inviolate {
	/// <summary>
	/// Dialog that lists the local Bluetooth radios, runs discovery on the chosen one and lists
	/// only paired devices. The caller reads the result through GetDeviceAddress and GetDeviceName.
	/// </summary>
	public class DiscoverDevicesForm : System.Windows.Forms.Form  {
		private  wcl.wclAPI wclAPI;
		private wcl.wclBluetoothDiscovery wclBluetoothDiscovery;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label deviceLabel;
		private System.Windows.Forms.ListView lvDevices;
		private System.Windows.Forms.ColumnHeader Address;
		private System.Windows.Forms.ColumnHeader DeviceName;
		private System.Windows.Forms.ColumnHeader Paired;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label radioLabel;
		private System.Windows.Forms.ListView lvRadios;
		private System.Windows.Forms.ColumnHeader chAPI;
		private System.Windows.Forms.ColumnHeader chAddress;
		private System.Windows.Forms.ColumnHeader chConnectable;
		private System.Windows.Forms.ColumnHeader chDiscoverable;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.Button discoverButton;
		private System.Windows.Forms.Label label1;
		private log4net.ILog m_Logger = LogManager.GetLogger("ZalnofenConfig");
		private string m_DeviceName = "";
		private string m_DeviceAddr = "";
		/// <summary>
		/// Maps each device address (the text of an lvDevices row) to its name. It is filled only
		/// in OnDiscoveryComplete and emptied in OnDiscoveryStarted. Dictionary.Add throws if the
		/// same address appears twice in one discovery result.
		/// </summary>
		private Dictionary<string, string> m_devices = new Dictionary<string, string>();

		/// <summary>
		/// The handlers are subscribed here, before DiscoverDevicesForm_Load calls wclAPI.Load, so
		/// AfterLoad already has a listener when it is raised.
		/// </summary>
		public DiscoverDevicesForm() {
			InitializeComponent();

			wclAPI = new wclAPI();
			wclBluetoothDiscovery = new wclBluetoothDiscovery();

			wclAPI.AfterLoad += new EventHandler(wclAPI_AfterLoad);
			wclBluetoothDiscovery.OnDiscoveryStarted +=
			   new wclBluetoothDiscoveryStartedEventHandler(
			      wclBluetoothDiscovery_OnDiscoveryStarted);
			wclBluetoothDiscovery.OnDiscoveryComplete +=
			   new wclBluetoothDiscoveryCompleteEventHandler(
			      wclBluetoothDiscovery_OnDiscoveryComplete);
		}

		private void DiscoverDevicesForm_Load(object sender, EventArgs e) {
			// Load raises AfterLoad, which fills the radio list. It is paired with Unload in
			// FormClosed.
			wclAPI.Load();

			// This stays disabled until lvDevice_SelectionChanged sees a selected device.
			okButton.Enabled = false;
			
		}

		private void DiscoverDevicesForm_FormClosed(object sender, FormClosedEventArgs e) {
			wclAPI.Unload();
		}

		/// <summary>
		/// Discovery only starts the search, and its return code goes to wclShowError for
		/// reporting. The device list is filled later by the OnDiscoveryStarted and
		/// OnDiscoveryComplete handlers, not by this method. A null radio means GetSelectedRadio
		/// has already shown why.
		/// </summary>
		private void discoverButton_Click(object sender, EventArgs e) {
			wclBluetoothRadio Radio = GetSelectedRadio();
			if (Radio != null) {
				wclErrors.wclShowError(wclBluetoothDiscovery.Discovery(Radio)); 
			}
		}

		/// <summary>
		/// okButton has DialogResult.OK, so a modal dialog still closes with OK after these early
		/// returns. The address and name then keep their earlier values.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e) {
			if (lvDevices.Items.Count == 0) {
				MessageBox.Show("No Bluetooth Device Found", "Bluetooth Device");
				return;
			}
			if (lvDevices.SelectedItems.Count == 0) {
				MessageBox.Show("First select a Bluetooth Device.", "Bluetooth Device");
				return;
			}

			m_DeviceAddr = lvDevices.SelectedItems[0].Text;
			// If the lookup fails, TryGetValue sets m_DeviceName to null, so GetDeviceName can
			// return null.
			if (m_devices.TryGetValue(m_DeviceAddr, out m_DeviceName) == false) {
				MessageBox.Show("Error in getting device name for Bluetooth device.", "Zalnofen Config", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// cancelButton also has DialogResult.Cancel, so a modal caller sees Cancel, and the
		/// address and name keep their earlier values.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// ItemSelectionChanged fires for both selecting and deselecting a row, so this keeps OK
		/// enabled exactly while a device row is selected.
		/// </summary>
		private void lvDevice_SelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
			if (lvDevices.Items.Count > 0) {
				if (lvDevices.SelectedItems.Count > 0) {
					okButton.Enabled = true;
				} else {
					okButton.Enabled = false;
				}
			} else {
				okButton.Enabled = false;
			}
		}

		/// <summary>
		/// Empty until OK is clicked with a device selected.
		/// </summary>
		public string GetDeviceAddress(){
			return m_DeviceAddr;
		}

		/// <summary>
		/// Returns "" until OK succeeds. Otherwise it returns the name stored in m_devices for the
		/// chosen address, or null when that lookup failed.
		/// </summary>
		public string GetDeviceName() {
			return m_DeviceName;
		}

		/// <summary>
		/// Each Tag is set to null before the rows are cleared, so rows from an earlier load stop
		/// referring to their radio objects.
		/// </summary>
		private void ClearRadios() {
			for (int i = 0; i < lvRadios.Items.Count; i++) {
				lvRadios.Items[i].Tag = null;
			}
			lvRadios.Items.Clear();
		}

		/// <summary>
		/// Fills columns 1 to 4 (address, connectable, discoverable, name) from four separate
		/// getter calls. A failed call writes "Error: " plus its result code into that one cell
		/// only, and the remaining calls still run. Str and Flag are reused, but every branch
		/// assigns Str before it is written.
		/// </summary>
		private void UpdateRadio(wclBluetoothRadio Radio, ListViewItem Item) {
			int Res;
			bool Flag = false;
			string Str = "";

			Res = Radio.GetAddress(ref Str);
			if (Res != wclErrors.WCL_E_SUCCESS) {
				Str = "Error: " + Res.ToString();
			}
			Item.SubItems[1].Text = Str;

			Res = Radio.GetConnectable(ref Flag);
			if (Res != wclErrors.WCL_E_SUCCESS) {
				Str = "Error: " + Res.ToString();
			} else {
				Str = Flag.ToString();
			}
			Item.SubItems[2].Text = Str;

			Res = Radio.GetDiscoverable(ref Flag);
			if (Res != wclErrors.WCL_E_SUCCESS) {
				Str = "Error: " + Res.ToString();
			} else {
				Str = Flag.ToString();
			}
			Item.SubItems[3].Text = Str;

			Res = Radio.GetName(ref Str);
			if (Res != wclErrors.WCL_E_SUCCESS) {
				Str = "Error: " + Res.ToString();
			}
			Item.SubItems[4].Text = Str;
		}

		private void wclAPI_AfterLoad(object sender, EventArgs e) {
			ClearRadios();

			wclBluetoothRadios Radios = new wclBluetoothRadios();
			// The code treats a false return from wclShowError as success and a true return as an
			// error already reported.
			if (!wclErrors.wclShowError(wclBluetoothDiscovery.EnumRadios(Radios))) {
				if (Radios.Count == 0) {
					statusLabel.Text = "No Radio found";
					MessageBox.Show("No Radio found", "Enumerating Bluetooth Radios");
				} else {
					for (uint i = 0; i < Radios.Count; i++) {
						wclBluetoothRadio Radio = Radios[i];

						// Column 0 shows the radio's API value. The address, flags and name go in
						// the sub-items that follow.
						ListViewItem Item = lvRadios.Items.Add(Radio.API.ToString());
						// UpdateRadio writes SubItems[1] to [4], so these four must exist first or
						// the indexer throws.
						for (int j = 0; j < 4; j++) {
							Item.SubItems.Add("");
						}
						UpdateRadio(Radio, Item);

                        // Tag holds the radio object that GetSelectedRadio casts back and passes
                        // to Discovery, so every row in lvRadios needs a wclBluetoothRadio here.
                        Item.Tag = new wclBluetoothRadio(Radios[i]);
						((wclBluetoothRadio)Item.Tag).Assign(Radio);
					}
				}
			}
		}

		/// <summary>
		/// Returns null after showing a message when there are no radios or none is selected.
		/// Otherwise it casts back the Tag set in wclAPI_AfterLoad.
		/// </summary>
		private wclBluetoothRadio GetSelectedRadio() {
			if (lvRadios.Items.Count == 0) {
				MessageBox.Show("No Radios Found", "Bluetooth Radio");
				return null;
			}
			if (lvRadios.SelectedItems.Count == 0) {
				MessageBox.Show("To discover bluetooth devices, first select a radio.", "Discover Bluetooth Devices");
				return null;
			}

			return (wclBluetoothRadio)lvRadios.SelectedItems[0].Tag;
		}

		/// <summary>
		/// The wait cursor set here is reset at the end of
		/// wclBluetoothDiscovery_OnDiscoveryComplete.
		/// </summary>
		private void wclBluetoothDiscovery_OnDiscoveryStarted(Object sender, wclBluetoothDiscoveryStartedEventArgs e) {
			// The map and the list are cleared together so their entries stay matched for each
			// discovery run.
			m_devices.Clear();
			lvDevices.Items.Clear();

			statusLabel.Text = "Status: Discovery of Devices Started...";
			this.Cursor = Cursors.WaitCursor;

		}

		private void wclBluetoothDiscovery_OnDiscoveryComplete(Object sender, wclBluetoothDiscoveryCompleteEventArgs e) {
			int Res;

			// A null device list is treated as a failed discovery. An empty list means nothing was
			// found.
			if (e.Devices == null) {
				statusLabel.Text = "Status: Discovery of Devices Completed with Error.";
				MessageBox.Show("Device Discovery completed with error.", "Bluetooth Device Discovery");
			} else {
				if (e.Devices.Count == 0) {
					statusLabel.Text = "Status: No Device Found";
					MessageBox.Show("No Device found - Device Discovery completed.", "Bluetooth Device Discovery");
				} else {
					statusLabel.Text = "Status: Device Discovery completed.";

					// e.Radio is the radio the discovery ran on, and it is passed to every
					// per-device query below.
					for (uint i = 0; i < e.Devices.Count; i++) {
						wclBluetoothDevice Device = e.Devices[i];

						bool Paired = false;
						// Only paired devices are listed. If the pairing status cannot be read,
						// the device is skipped with a warning.
						Res = Device.GetPaired(e.Radio, ref Paired);
						if(Res != wclErrors.WCL_E_SUCCESS) {
							MessageBox.Show("Error in getting device pairing status", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						} else if (Paired == true) {
							string DeviceName = "";
							// The name is fetched here so it can be stored in m_devices.
							// UpdateDevice fetches it again for the visible column.
							Res = Device.GetName(e.Radio, ref DeviceName);
							if (Res != wclErrors.WCL_E_SUCCESS) {
								MessageBox.Show("Error in getting device name", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							} else {
								// The key is the same address used as the row text, which
								// okButton_Click uses to look up the name.
								m_devices.Add(Device.Address, DeviceName);
								ListViewItem Item = lvDevices.Items.Add(Device.Address);
								// UpdateDevice writes SubItems[1] and [2], so these must be added
								// before it runs.
								for (int j = 0; j < 4; j++) {
									Item.SubItems.Add("");
								}
								UpdateDevice(e.Radio, Device, Item);
							}
						}

					}
				}
			 }
				
			// This runs on every completion path and undoes the wait cursor set when discovery
			// started.
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Writes the name into column 1 and the pairing flag into column 2, and a failed call
		/// writes "Error: " plus its code instead. Only devices already found to be paired reach
		/// this method, so column 2 normally reads True.
		/// </summary>
		private void UpdateDevice(wclBluetoothRadio Radio, wclBluetoothDevice Device, ListViewItem Item) {
			int Res = 0;
			string Str = "";

			Res = Device.GetName(Radio, ref Str);
			if (Res != wclErrors.WCL_E_SUCCESS) {
				Str = "Error: " + Res.ToString();
			}
			Item.SubItems[1].Text = Str;

			bool Flag = false;
			Res = Device.GetPaired(Radio, ref Flag);
			if (Res != wclErrors.WCL_E_SUCCESS) {
				Str = "Error: " + Res.ToString();
			} else {
				Str = Flag.ToString();
			}
			Item.SubItems[2].Text = Str;
		}

		/// <summary>
		/// Disposes the designer's components container when called from Dispose(), then lets the
		/// base Form dispose its controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds both list views, the buttons and the labels, and connects the handlers that drive
		/// the dialog: device selection, OK, Cancel, Discover, Load and FormClosed. okButton and
		/// cancelButton carry DialogResult values, so clicking either closes a modal dialog after
		/// its Click handler runs.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiscoverDevicesForm));
            this.deviceLabel = new System.Windows.Forms.Label();
            this.lvDevices = new System.Windows.Forms.ListView();
            this.Address = new System.Windows.Forms.ColumnHeader();
            this.DeviceName = new System.Windows.Forms.ColumnHeader();
            this.Paired = new System.Windows.Forms.ColumnHeader();
            this.statusLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.radioLabel = new System.Windows.Forms.Label();
            this.lvRadios = new System.Windows.Forms.ListView();
            this.chAPI = new System.Windows.Forms.ColumnHeader();
            this.chAddress = new System.Windows.Forms.ColumnHeader();
            this.chConnectable = new System.Windows.Forms.ColumnHeader();
            this.chDiscoverable = new System.Windows.Forms.ColumnHeader();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.discoverButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // deviceLabel
            // 
            this.deviceLabel.AutoSize = true;
            this.deviceLabel.Location = new System.Drawing.Point(13, 130);
            this.deviceLabel.Name = "deviceLabel";
            this.deviceLabel.Size = new System.Drawing.Size(82, 13);
            this.deviceLabel.TabIndex = 0;
            this.deviceLabel.Text = "Devices Found:";
            // 
            // lvDevices
            // 
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Address,
            this.DeviceName,
            this.Paired});
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.Location = new System.Drawing.Point(16, 146);
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.Size = new System.Drawing.Size(512, 96);
            this.lvDevices.TabIndex = 2;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Details;
            this.lvDevices.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvDevice_SelectionChanged);
            // 
            // Address
            // 
            this.Address.Text = "Address";
            this.Address.Width = 150;
            // 
            // DeviceName
            // 
            this.DeviceName.Text = "Name";
            this.DeviceName.Width = 120;
            // 
            // Paired
            // 
            this.Paired.Text = "Paired";
            this.Paired.Width = 80;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(16, 273);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(325, 13);
            this.statusLabel.TabIndex = 2;
            this.statusLabel.Text = "Status:                                                                                               ";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(178, 292);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(288, 292);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // radioLabel
            // 
            this.radioLabel.AutoSize = true;
            this.radioLabel.Location = new System.Drawing.Point(13, 8);
            this.radioLabel.Name = "radioLabel";
            this.radioLabel.Size = new System.Drawing.Size(76, 13);
            this.radioLabel.TabIndex = 5;
            this.radioLabel.Text = "Radios Found:";
            // 
            // lvRadios
            // 
            this.lvRadios.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chAPI,
            this.chAddress,
            this.chConnectable,
            this.chDiscoverable,
            this.chName});
            this.lvRadios.FullRowSelect = true;
            this.lvRadios.Location = new System.Drawing.Point(16, 25);
            this.lvRadios.Name = "lvRadios";
            this.lvRadios.Size = new System.Drawing.Size(512, 96);
            this.lvRadios.TabIndex = 1;
            this.lvRadios.UseCompatibleStateImageBehavior = false;
            this.lvRadios.View = System.Windows.Forms.View.Details;
            // 
            // chAPI
            // 
            this.chAPI.Text = "API";
            this.chAPI.Width = 80;
            // 
            // chAddress
            // 
            this.chAddress.Text = "Address";
            this.chAddress.Width = 120;
            // 
            // chConnectable
            // 
            this.chConnectable.Text = "Connectable";
            this.chConnectable.Width = 80;
            // 
            // chDiscoverable
            // 
            this.chDiscoverable.Text = "Discoverable";
            this.chDiscoverable.Width = 80;
            // 
            // chName
            // 
            this.chName.Text = "Name";
            this.chName.Width = 120;
            // 
            // discoverButton
            // 
            this.discoverButton.Location = new System.Drawing.Point(453, 248);
            this.discoverButton.Name = "discoverButton";
            this.discoverButton.Size = new System.Drawing.Size(75, 23);
            this.discoverButton.TabIndex = 3;
            this.discoverButton.Text = "Discover";
            this.discoverButton.UseVisualStyleBackColor = true;
            this.discoverButton.Click += new System.EventHandler(this.discoverButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(95, 130);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(375, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "To Discover Bluetooth Devices: Click a Radio to select it, then click Discover.";
            // 
            // DiscoverDevicesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 339);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.discoverButton);
            this.Controls.Add(this.lvRadios);
            this.Controls.Add(this.radioLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.lvDevices);
            this.Controls.Add(this.deviceLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DiscoverDevicesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Device";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DiscoverDevicesForm_FormClosed);
            this.Load += new System.EventHandler(this.DiscoverDevicesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
