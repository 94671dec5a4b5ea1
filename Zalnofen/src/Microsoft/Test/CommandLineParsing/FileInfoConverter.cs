/*
 * Type converter that turns a string into a FileInfo for that path and accepts only string as a
 * source type.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace Microsoft.Test.CommandLineParsing {
    public class FileInfoConverter : TypeConverter {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                // Any string is accepted without checking that the file exists, and values that
                // are not strings give null.
                return new FileInfo((string)value);
            }
            return null;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            return sourceType == typeof(string);
        }
    }
}
