/*
 * Defines two FileSourceBase subclasses that pass the path through unchanged and differ only in
 * the boolean given to the base constructor.
 */
using Zalnofen.Core.Configuration;

namespace Zalnofen.Core.Configuration.Report {
    public class FileSource : FileSourceBase {
        public FileSource(string path) : base (path, false) { }
    }

    public class InfoSource : FileSourceBase {
        /// <summary>
        /// Unlike FileSource, passes true as the base flag.
        /// </summary>
        public InfoSource(string path) : base (path, true) {    }
    }
}
