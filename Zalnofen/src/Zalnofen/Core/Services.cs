/*
 * Holds shared services in static properties: the file system wrapper, startup folder,
 * communications and view manager. FileSystem builds a default FileSystem on first read unless one
 * was assigned; assigning null makes the next read build a new one.
 */
using Zalnofen.Core.FileSystemWrap;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core
{
    public class Services
    {
        private static IFileSystem _fileSystem;
        public static string StartupFolder { get; set; }
        public static ICommunications Communications { get; set; }
        public static IViewManager ViewManager { get; set; }

        public static IFileSystem FileSystem 
        { 
            get
            {
                if (_fileSystem == null)
                    _fileSystem = new FileSystem();
                return _fileSystem;
            }
            set { _fileSystem = value; }
        }
    }
}
