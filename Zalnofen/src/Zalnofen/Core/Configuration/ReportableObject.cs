/*
 * Named node in a property hierarchy: each object has its own properties and report groups, may
 * point to a parent, and answers key lookups through GetPropertyValue, which the ${key} resolver
 * relies on.
 */
using System.Collections.Generic;
using Zalnofen.Core.Configuration.Report;

namespace Zalnofen.Core.Configuration
{
    public class ReportableObject
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public Dictionary<string, string> Properties { get { return _properties; } }
        /// <summary>
        /// One static dictionary shared by every instance, consulted only after the whole parent
        /// chain misses.
        /// </summary>
        public static Dictionary<string, string> GlobalProperties { get { return _globalProperties; } }
        public IList<Group> Groups { get { return _groups; } }
        public ReportableObject Parent { get; set; }

        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();
        private readonly IList<Group> _groups = new List<Group>();
        private static readonly Dictionary<string, string> _globalProperties = new Dictionary<string, string>();

        public void AddProperty(string name, string value)
        {
            // The indexer overwrites, so adding a name twice keeps the last value.
            _properties[name] = value;
        }

        public string GetPropertyValue(string key)
        {
            if (_properties.ContainsKey(key))
            {
                return _properties[key];
            }
            // The parent's answer is returned as it is, so globals are reached only from the root
            // of the chain, and a key missing everywhere gives null.
            if (Parent != null)
            {
                return Parent.GetPropertyValue(key);
            }
            if (_globalProperties.ContainsKey(key))
            {
                return _globalProperties[key];
            }

            return null;
        }
    }
}
