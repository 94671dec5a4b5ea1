namespace Zalnofen.Core.Execution
{
    /// <summary>
    /// Keys of the report elements that the steps store in Suite.TempData: the names of the Temp
    /// sources of the suite file, in lower case.
    /// </summary>
    public static class TempDataKeys
    {
        public const string ContactsKey = "contacts";
        public const string UserFilesKey = "userfiles";
        public const string ReportDetailsKey = "reportdetails";
        public const string ScreenshotKey = "screenshot";
    }
}
