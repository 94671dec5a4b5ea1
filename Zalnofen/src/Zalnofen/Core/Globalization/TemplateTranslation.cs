namespace Zalnofen.Core.Globalization
{
    /// <summary>
    /// Built-in English texts of the report pages, used when Template\lang.xml cannot be loaded.
    /// As in Translation, the public field names are the element names in the XML.
    /// </summary>
    public class TemplateTranslation
    {
        public string ReportTitle = "Support/Feedback Report";
        public string ReportCreated = "Created on {0}";

        public string ProcessesProcessCol = "Process";
        public string ProcessesMemoryCol = "Memory";
        public string ProcessesThreadsCol = "Threads";
        public string ProcessesUptimeCol = "Uptime";
        public string ProcessesVersionCol = "Version";
        public string ProcessesDescriptionCol = "Description";

        public string FilesNameCol = "File";
        public string FilesSizeCol = "Size (bytes)";
        public string FilesDateCol = "Modified";
        public string FilesMissing = "not found";

        public string ContactsFirstName = "First name";
        public string ContactsLastName = "Last name";
        public string ContactsCompany = "Company";
        public string ContactsEmail = "E-mail";
        public string ContactsPhone = "Phone";

        public string ReportApplication = "Application";
        public string ReportSeverity = "Severity";
        /// <summary>
        /// Matched by index with Translation.DetailsSeverityLevels and DetailsReportTypes.
        /// </summary>
        public string ReportSeverityLevels = "Urgent,High,Medium,Low";
        public string ReportType = "Report type";
        public string ReportTypes = "Comment,Suggestion,Problem";
        public string ReportDescription = "Description";
        public string ReportReference = "Ticket number";
    }
}
