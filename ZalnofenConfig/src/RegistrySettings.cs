/*
 * Holds registry key paths under SOFTWARE, the names of the device address, device name and
 * emergency pass values, and the two hive names as text; all members are static or const, so no
 * instance is needed.
 */
using System;

namespace ZalnofenConfig
{
    class RegistrySettings
    {
        public static readonly string ROOT_KEY = "SOFTWARE";
        public static readonly string REG_PATH = "SOFTWARE\\Zalnofen\\ZalnofenService";
        public static readonly string PROFILE_PATH = "SOFTWARE\\Zalnofen\\ZalnofenService\\Profiles";

        public static readonly String REG_VALUE_DEVICE_ADDR = "DeviceAddr";
        public static readonly String REG_VALUE_DEVICE_NAME = "DeviceName";
        public static readonly String REG_VALUE_EMERGENCY_PASS = "EmergencyPass";

        public const string machineRoot = "HKEY_LOCAL_MACHINE";
        public const string userRoot = "HKEY_CURRENT_USER";

    }
}
