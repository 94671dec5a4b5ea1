/*
 * Report source that lists one file, or every file that matches a wildcard mask, as a single
 * report file list. PrepareSource must run before GetReportElements, because it creates the list
 * that GetReportElements fills with the caption and returns.
 */
using System.Collections.Generic;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Configuration.Report {
    public class FileSourceBase : ISource  {
        private readonly string _path;
        private readonly bool _extendedMode;
        private ReportFileList _reportFileList;

        public string Caption { get; set; }

        public FileSourceBase(string path, bool extendedMode) {
            _path = path;
            _extendedMode = extendedMode;
        }

        public void PrepareSource(Suite suite) {
            _reportFileList = new ReportFileList(suite, _extendedMode);
            List<string> files = new List<string>();
            // Only a path containing "*" is treated as a mask and expanded, and any other path is
            // added as is, without checking that it exists.
            if (_path.Contains("*")) {
                string directory = Services.FileSystem.Path.GetDirectoryName(_path);
                // A mask with no folder part is searched in the current folder.
                if (directory == string.Empty) directory = ".";
                // For "logs\*.txt" the folder is "logs" and the pattern is "*.txt", and only that
                // folder is searched, not its subfolders.
                string pattern = Services.FileSystem.Path.GetFileName(_path);
                try {
                    // Listing errors are swallowed, so a bad folder simply adds no files.
                    files.AddRange(Services.FileSystem.Directory.GetFiles(directory, pattern));
                }
                catch {
                }
            } else {
                files.Add(_path);
            }

            // Every file is added as FileType.File, with extended mode taken from the constructor.
            _reportFileList.AddFiles(files, FileType.File);
        }

        public List<IReportElement> GetReportElements() {
            // The caption is applied when the elements are requested, so a Caption set after
            // PrepareSource still shows.
            _reportFileList.Header = Caption;
            return new List<IReportElement> { _reportFileList };
        }
    }    
}
