// Replaces the CommandLineParser of Microsoft's TestApi command line parsing library, whose other
// files are here: a small one with only ParseArguments.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Microsoft.Test.CommandLineParsing {
    public static class CommandLineParser {
        /// <summary>
        /// Each argument is /Name=value or /Name (true), and sets the public property Name of the
        /// target, the value converted by the property type's TypeConverter. Anything else throws.
        /// </summary>
        public static void ParseArguments(object valueSource, IEnumerable<string> args) {
            foreach (string arg in args) {
                if (!arg.StartsWith("/") || arg.Length == 1) {
                    throw new ArgumentException("Invalid argument: " + arg);
                }
                int equals = arg.IndexOf('=');
                string name = equals < 0 ? arg.Substring(1) : arg.Substring(1, equals - 1);
                string value = equals < 0 ? "true" : arg.Substring(equals + 1);
                PropertyInfo property = valueSource.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null || !property.CanWrite) {
                    throw new ArgumentException("Unknown argument: " + arg);
                }
                property.SetValue(valueSource, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value), null);
            }
        }
    }
}
