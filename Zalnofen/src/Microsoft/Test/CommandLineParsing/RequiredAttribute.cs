/*
 * Marker attribute for properties, allowed at most once per property.
 */
using System;

namespace Microsoft.Test.CommandLineParsing {
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class RequiredAttribute : Attribute {
    }
}
