// Stand-in for the Wireless Communication Library (namespace wcl), which can't be had here: only
// the members that DiscoverDevicesForm calls. The Bluetooth radios and devices are the ones listed
// in the plain text file named by the environment variable WCL_DEVICES (none when it is unset),
// one a line:
//   radio <address> <name>
//   device <address> <paired: yes, no, or ? when it can't be read> <name>
// A device belongs to the radio above it. Discovery runs at once and reports the radio's devices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace wcl
{
    public static class wclErrors
    {
        public const int WCL_E_SUCCESS = 0;
        public const int WCL_E_DEVICES_FILE = 1;
        public const int WCL_E_PAIRING_UNKNOWN = 2;

        /// <summary>
        /// Shows an error code to the user; returns true when it was an error.
        /// </summary>
        public static bool wclShowError(int error)
        {
            if (error == WCL_E_SUCCESS)
                return false;
            MessageBox.Show("Error: " + error, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }
    }

    public class wclAPI
    {
        public event EventHandler AfterLoad;

        public int Load()
        {
            if (AfterLoad != null)
                AfterLoad(this, EventArgs.Empty);
            return wclErrors.WCL_E_SUCCESS;
        }

        public int Unload()
        {
            return wclErrors.WCL_E_SUCCESS;
        }
    }

    public class wclBluetoothRadio
    {
        internal string Address;
        internal string Name;
        internal wclBluetoothDevices Devices = new wclBluetoothDevices();

        internal wclBluetoothRadio()
        {
        }

        public wclBluetoothRadio(wclBluetoothRadio radio)
        {
            Assign(radio);
        }

        public string API
        {
            get { return "Microsoft"; }
        }

        public void Assign(wclBluetoothRadio radio)
        {
            Address = radio.Address;
            Name = radio.Name;
            Devices = radio.Devices;
        }

        public int GetAddress(ref string address)
        {
            address = Address;
            return wclErrors.WCL_E_SUCCESS;
        }

        public int GetName(ref string name)
        {
            name = Name;
            return wclErrors.WCL_E_SUCCESS;
        }

        public int GetConnectable(ref bool connectable)
        {
            connectable = true;
            return wclErrors.WCL_E_SUCCESS;
        }

        public int GetDiscoverable(ref bool discoverable)
        {
            discoverable = true;
            return wclErrors.WCL_E_SUCCESS;
        }
    }

    public class wclBluetoothDevice
    {
        internal string Name;
        internal string Paired;

        public string Address { get; internal set; }

        public int GetName(wclBluetoothRadio radio, ref string name)
        {
            name = Name;
            return wclErrors.WCL_E_SUCCESS;
        }

        public int GetPaired(wclBluetoothRadio radio, ref bool paired)
        {
            if (Paired != "yes" && Paired != "no")
                return wclErrors.WCL_E_PAIRING_UNKNOWN;
            paired = Paired == "yes";
            return wclErrors.WCL_E_SUCCESS;
        }
    }

    public class wclBluetoothRadios
    {
        internal readonly List<wclBluetoothRadio> Items = new List<wclBluetoothRadio>();

        public uint Count
        {
            get { return (uint)Items.Count; }
        }

        public wclBluetoothRadio this[uint index]
        {
            get { return Items[(int)index]; }
        }
    }

    public class wclBluetoothDevices
    {
        internal readonly List<wclBluetoothDevice> Items = new List<wclBluetoothDevice>();

        public uint Count
        {
            get { return (uint)Items.Count; }
        }

        public wclBluetoothDevice this[uint index]
        {
            get { return Items[(int)index]; }
        }
    }

    public class wclBluetoothDiscoveryStartedEventArgs : EventArgs
    {
        public wclBluetoothRadio Radio { get; internal set; }
    }

    public class wclBluetoothDiscoveryCompleteEventArgs : EventArgs
    {
        public wclBluetoothRadio Radio { get; internal set; }
        public wclBluetoothDevices Devices { get; internal set; }
    }

    public delegate void wclBluetoothDiscoveryStartedEventHandler(object sender, wclBluetoothDiscoveryStartedEventArgs e);
    public delegate void wclBluetoothDiscoveryCompleteEventHandler(object sender, wclBluetoothDiscoveryCompleteEventArgs e);

    public class wclBluetoothDiscovery
    {
        public event wclBluetoothDiscoveryStartedEventHandler OnDiscoveryStarted;
        public event wclBluetoothDiscoveryCompleteEventHandler OnDiscoveryComplete;

        /// <summary>
        /// Fills radios from the WCL_DEVICES file.
        /// </summary>
        public int EnumRadios(wclBluetoothRadios radios)
        {
            string file = Environment.GetEnvironmentVariable("WCL_DEVICES");
            if (string.IsNullOrEmpty(file))
                return wclErrors.WCL_E_SUCCESS;
            string[] lines;
            try
            {
                lines = File.ReadAllLines(file);
            }
            catch (Exception)
            {
                return wclErrors.WCL_E_DEVICES_FILE;
            }
            foreach (string line in lines)
            {
                string[] fields = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length >= 3 && fields[0] == "radio")
                    radios.Items.Add(new wclBluetoothRadio { Address = fields[1], Name = string.Join(" ", fields, 2, fields.Length - 2) });
                else if (fields.Length == 4 && fields[0] == "device" && radios.Items.Count > 0)
                    radios.Items[radios.Items.Count - 1].Devices.Items.Add(new wclBluetoothDevice { Address = fields[1], Paired = fields[2], Name = fields[3] });
            }
            return wclErrors.WCL_E_SUCCESS;
        }

        public int Discovery(wclBluetoothRadio radio)
        {
            if (OnDiscoveryStarted != null)
                OnDiscoveryStarted(this, new wclBluetoothDiscoveryStartedEventArgs { Radio = radio });
            if (OnDiscoveryComplete != null)
                OnDiscoveryComplete(this, new wclBluetoothDiscoveryCompleteEventArgs { Radio = radio, Devices = radio.Devices });
            return wclErrors.WCL_E_SUCCESS;
        }
    }
}
