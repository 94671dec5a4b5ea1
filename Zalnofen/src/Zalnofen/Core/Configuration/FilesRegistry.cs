/*
 * Keeps an ordered list of files to include in a report and copies them into the suite's folders.
 * Register appends an entry and returns its list index, which GetFile later accepts. CopyFiles
 * walks the entries in registration order and copies each file that exists into the folder
 * GetDestPath picks for its type. It then records on that entry the relative path and the Valid
 * flag.
 */
using System.Collections.Generic;

namespace Zalnofen.Core.Configuration
{
    public class FilesRegistry
    {
        public delegate bool OneFileReportDelegate(string file);

        private readonly Suite _suite;
        private readonly List<RegisteredFileInfo> _registeredFiles = new List<RegisteredFileInfo>();

        public int Count
        {
            get { return _registeredFiles.Count; }
        }
        
        public FilesRegistry(Suite suite)
        {
            _suite = suite;
        }

        public int Register(string path, FileType fileType)
        {
            _registeredFiles.Add(new RegisteredFileInfo(fileType, path));
            // The ID is the zero-based position, so the first registration gets 0; no member here
            // removes entries, so an ID keeps pointing at the same file.
            return _registeredFiles.Count - 1;
        }

        public RegisteredFileInfo GetFile(int pathID)
        {
            // Any ID outside 0..Count-1, negative ones included, gives null instead of throwing.
            if ((pathID < 0) || (pathID >= _registeredFiles.Count))
                return null;
            return _registeredFiles[pathID];
        }

        public void CopyFiles(OneFileReportDelegate reportDelegate)
        {
            foreach (var rfi in _registeredFiles)
            {
                // The callback sees every path, even ones that don't exist, before anything is
                // copied; returning false ends the whole loop and leaves later entries untouched.
                if (!reportDelegate(rfi.OriginalPath)) 
                    return;
                if (Services.FileSystem.File.Exists(rfi.OriginalPath)) {
                    string relFolder;
                    string destFolder = GetDestPath(rfi.FileType, out relFolder);
                    string filename = Services.FileSystem.Path.GetFileNameWithoutExtension(rfi.OriginalPath);
                    string extension = Services.FileSystem.Path.GetExtension(rfi.OriginalPath);
                    int addition = 1;
                    string destFile = Services.FileSystem.Path.Combine(destFolder, Services.FileSystem.Path.GetFileName(rfi.OriginalPath));
                    // A name clash adds a three-digit counter: if report.txt already exists the
                    // copy becomes report001.txt, then report002.txt, and so on.
                    while (Services.FileSystem.File.Exists(destFile)) {
                        destFile = Services.FileSystem.Path.Combine(destFolder, string.Format("{0}{1:D3}{2}", filename, addition, extension));
                        addition++;
                    }
                    Services.FileSystem.File.Copy(rfi.OriginalPath, destFile);
                    // NewPath uses a literal backslash and a leading "..", e.g.
                    // "..\<relFolder>\report001.txt", built from the name actually used; files
                    // that don't exist keep their old NewPath and Valid.
                    rfi.NewPath = string.Format("..\\{0}\\{1}", relFolder, Services.FileSystem.Path.GetFileName(destFile));
                    rfi.Valid = true;
                }
            }
        }

        private string GetDestPath(FileType fileType, out string relFolder)
        {
            string destFolder;
            switch (fileType)
            {
                case FileType.File: {
                    destFolder = _suite.FilesFolder;
                    relFolder = App.Branding.ReportFiles;
                } break;
                case FileType.UserFile: {
                    destFolder = _suite.UserFilesFolder;
                    relFolder = App.Branding.ReportUserFiles;
                } break;
                case FileType.Image: {
                    destFolder = _suite.ImagesFolder;
                    relFolder = App.Branding.ReportImages;
                } break;
                // Unknown types fall back to the general files folder and its report folder name.
                default:
                    destFolder = _suite.FilesFolder;
                    relFolder = App.Branding.ReportFiles;
                    break;
            }
            return destFolder;
        }
    }
}
