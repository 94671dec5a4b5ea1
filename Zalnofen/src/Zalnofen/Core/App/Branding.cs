namespace Zalnofen.Core.App {
    public static class Branding {
        public static string AppName = "Support";
        public static string DefaultUIAssembly = "Support.UI.dll";
        /// <summary>
        /// Extension without the dot. SearchForSuite builds its pattern as "*." plus this value.
        /// </summary>
        public static string ConfigExt = "Zalnofen";

        // This prefix must be used whenever a Support file follows 
        // the MS Property Naming conventions [XX.YYY]. Otherwise
        // [XX.ZZ.YYY] kind names will result.
        public static string PropertyPrefix = "Zalnofen.";

        /// <summary>
        /// Folder and file names used by the generated report.
        /// </summary>
        public static string ReportImages = "Images";
        public static string ReportFiles = "Files";
        public static string ReportUserFiles = "UserFiles";
        public static string ReportHtmlFiles = "report.html.files";
    }
}
