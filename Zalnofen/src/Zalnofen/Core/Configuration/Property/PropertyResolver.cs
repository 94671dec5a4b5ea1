/*
 * Expands ${key} references in a string with one scan through a three-state machine: Normal copies
 * text, Wait follows a '$', and Search collects a key until '}' and then appends the owner's value
 * for it. For example, with Dir set to C:\r on the owner or an ancestor, "${Dir}\out" becomes
 * "C:\r\out".
 */
using System.Text;

namespace Zalnofen.Core.Configuration.Property
{
    public static class PropertyResolver
    {
        private enum ResolvingMode
        {
            Normal,
            Wait,
            Search
        }

        public static string ResolveValue(ReportableObject owner, string value)
        {
            // Without an owner there is nothing to look keys up in, so the text comes back
            // unchanged; null and empty strings also pass through.
            if (owner == null || string.IsNullOrEmpty(value))
            {
                return value;
            }

            // A lone '$', as in "$5", needs no scan, since only the two-character opener starts a
            // reference.
            if (value.IndexOf("${") < 0)
            {
                return value;
            }
            
            var mode = ResolvingMode.Normal;
            var sbValue = new StringBuilder(value.Length);
            var sbPropertyKey = new StringBuilder(value.Length);
            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];
                switch (mode)
                {
                    case ResolvingMode.Normal:
                        if (c.Equals('$'))
                        {
                            mode = ResolvingMode.Wait;
                        }
                        else
                        {
                            sbValue.Append(c);
                        }
                        break;
                    case ResolvingMode.Wait:
                        if (c.Equals('{'))
                        {
                            mode = ResolvingMode.Search;
                            // A fresh key buffer for each reference keeps text from an earlier key
                            // out of this one.
                            sbPropertyKey = new StringBuilder(value.Length);
                        }
                        else if (c.Equals('$'))
                        {
                            // The first '$' is text; this one may still start a reference.
                            sbValue.Append('$');
                        }
                        else
                        {
                            mode = ResolvingMode.Normal;
                            sbValue.Append('$');
                            sbValue.Append(c);
                        }
                        break;
                    case ResolvingMode.Search:
                        if (c.Equals('}'))
                        {
                            mode = ResolvingMode.Normal;
                            var key = sbPropertyKey.ToString();
                            var propertyValue = owner.GetPropertyValue(key);
                            // A key that no level defines, or whose value is empty, leaves nothing
                            // behind, so "a${Missing}b" becomes "ab".
                            if (!string.IsNullOrEmpty(propertyValue))
                            {
                                sbValue.Append(propertyValue);
                            }
                        }
                        else
                        {
                            sbPropertyKey.Append(c);
                        }
                        break;
                }
            }
            // A '$' as the last character was held back in Wait mode and has to be written out
            // here.
            if (mode == ResolvingMode.Wait)
            {
                sbValue.Append('$');
            }
            return sbValue.ToString();
        }
    }
}
