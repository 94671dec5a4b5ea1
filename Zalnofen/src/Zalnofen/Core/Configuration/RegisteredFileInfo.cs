/*
 * Holds one registered file: its type and source path, plus the relative copy path and the Valid
 * flag that FilesRegistry.CopyFiles fills in.
 */
namespace Zalnofen.Core.Configuration
{
    public class RegisteredFileInfo
    {
        public FileType FileType { get; set; }
        public string OriginalPath { get; set; }
        public string NewPath { get; set; }

        public bool Valid { get; set; }

        public RegisteredFileInfo(FileType fileType, string originalPath)
        {
            FileType = fileType;
            OriginalPath = originalPath;
        }
    }
}
