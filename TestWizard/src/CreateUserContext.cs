namespace TestWizard
{
    /// <summary>
    /// What the wizard's pages gather, handed to each page; ProgressPage applies it.
    /// </summary>
    public class CreateUserContext
    {
        public string UserName { get; set; } = "";
        public string TypeofSecurity { get; set; } = "";
        public string BluetoothDeviceAddress { get; set; } = "";
        public string BluetoothDeviceName { get; set; } = "";
        public string EmergencyQuestion1 { get; set; } = "";
        public string EmergencyQuestion2 { get; set; } = "";
        public string EmergencyQuestion3 { get; set; } = "";
        public string EmergencyAnswer1 { get; set; } = "";
        public string EmergencyAnswer2 { get; set; } = "";
        public string EmergencyAnswer3 { get; set; } = "";
        public string MyPhotoFileName { get; set; } = "";
        public string LocalAdminOption { get; set; } = "";
        public string PluginSelected { get; set; } = "";
        public string RadiusPluginOption { get; set; } = "";
        public string LdapPluginOption { get; set; } = "";
        public string LocalMachineOption { get; set; } = "";
    }
}
