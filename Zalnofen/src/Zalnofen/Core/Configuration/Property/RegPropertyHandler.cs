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
        private readonly string _value;

        public RegPropertyHandler(ReportableObject owner, string key, string value)
        {
            _key = PropertyResolver.ResolveValue(owner, key);
            _value = PropertyResolver.ResolveValue(owner, value);
        }

        public string GetValue()
        {
            string value = string.Empty;
            try
            {
                // A missing value or key yields the empty default; a non-string value makes the
                // cast throw, which is reported as a warning.
                value = (string)Registry.GetValue(_key, _value, string.Empty) ?? string.Empty;
            }
            catch (System.Exception e)
            {
                ErrorHandler.Warning(e.Message);
            }
            return value;
        }
    }
}
