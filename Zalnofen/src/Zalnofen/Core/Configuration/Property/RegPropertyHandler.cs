using Microsoft.Win32;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.Configuration.Property
{
    /// <summary>
    /// Reads a string registry value; key is a full path including the hive name.
    /// </summary>
    public class RegPropertyHandler : IPropertyHandler
    {
        private readonly string _key;
        private readonly string _valueName;

        public RegPropertyHandler(ReportableObject owner, string key, string valueName)
        {
            _key = PropertyResolver.ResolveValue(owner, key);
            _valueName = PropertyResolver.ResolveValue(owner, valueName);
        }

        public string GetValue()
        {
            string value = string.Empty;
            try
            {
                // A missing value or key yields the empty default; a non-string value makes the
                // cast throw, which is reported as a warning.
                value = (string)Registry.GetValue(_key, _valueName, string.Empty) ?? string.Empty;
            }
            catch (System.Exception e)
            {
                ErrorHandler.Warning(e.Message);
            }
            return value;
        }
    }
}
