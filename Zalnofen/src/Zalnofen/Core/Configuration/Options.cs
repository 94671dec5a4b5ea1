/*
 * Wraps a string dictionary of options and reads named values from it. Each accessor tries a
 * capitalized key, then a lower-first key, through GetGeneralOption. An absent key and a key set
 * to empty both come back as an empty string.
 */
using System.Collections.Generic;

namespace Zalnofen.Core.Configuration {
    public class Options {
        /// <summary>
        /// Null is allowed here, and GetGeneralOption checks for it before any lookup.
        /// </summary>
        private readonly IDictionary<string, string> _options;

        public IDictionary<string, string> OptionsDictionary {
            get { return _options; }
        }

        /// <summary>
        /// The dictionary is kept by reference, so later changes to it show through.
        /// </summary>
        public Options(IDictionary<string, string> options) {
            _options = options;
        }

        /// <summary>
        /// Looks up name, then camelCaseName. Returns empty when neither key exists or there is no
        /// dictionary. Other spellings, such as "CAPTION", are not found.
        /// </summary>
        public string GetGeneralOption(string name, string camelCaseName) {
            if (_options == null) return string.Empty;

            string option = string.Empty;
            // The exact name wins when both spellings exist: with "Width"="10" and "width"="20",
            // Width() returns "10".
            if (_options.ContainsKey(name)) {
                // A key that is present but holds null returns null, not empty.
                option = _options[name];
            } else if (_options.ContainsKey(camelCaseName)) {
                option = _options[camelCaseName];
            }
            return option;
        }

        public string Caption() {
            return GetGeneralOption("Caption", "caption");
        }

        public string SearchPath() {
            return GetGeneralOption("SearchPath", "searchPath");
        }

        public string UISource() {
            return GetGeneralOption("UISource", "uiSource");
        }

        public string Example() {
            return GetGeneralOption("Example", "example");
        }

        /// <summary>
        /// Width and Height come back as text, so any conversion to numbers is up to the caller.
        /// </summary>
        public string Width() {
            return GetGeneralOption("Width", "width");
        }
        public string Height() {
            return GetGeneralOption("Height", "height");
        }
        public string Header() {
            return GetGeneralOption("Header", "header");
        }
        public string Text()
        {
            return GetGeneralOption("Text", "text");
        }
        public string Notes()
        {
            return GetGeneralOption("Notes", "notes");
        }
        /// <summary>
        /// Key() and Value() read entries named "Key" and "Value", not the dictionary's own keys
        /// and values.
        /// </summary>
        public string Key()
        {
            return GetGeneralOption("Key", "key");
        }
        public string Value()
        {
            return GetGeneralOption("Value", "value");
        }
    }
}
