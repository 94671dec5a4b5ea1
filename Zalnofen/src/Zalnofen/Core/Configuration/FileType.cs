namespace Zalnofen.Core.Configuration
{
    /// <summary>
    /// Where FilesRegistry copies a registered file in the report.
    /// </summary>
    public enum FileType
    {
        File,
        UserFile,
        Image,
        IncludePhysical
    }
}
