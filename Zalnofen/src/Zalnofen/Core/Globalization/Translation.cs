/*
 * Holds every user-visible string as a public field with an English default, so an unloaded object
 * still works. Locale can replace the values by deserializing lang.xml, and SaveCurrent writes the
 * defaults out. Entries containing {0} are format strings; the rest are plain captions and labels.
 */
namespace Zalnofen.Core.Globalization
{
    public class Translation
    {
        public string WarningTemplate = "Warning: {0}";
        public string ErrorTemplate = "Error: {0}";

        /// <summary>
        /// Each E entry except EInvalidParameter has one {0} placeholder for a single value.
        /// </summary>
        public string ESuiteNotFound = "Suite not found in {0}";
        public string EIncorrectFormat = "Incorrect configuration file format {0}";
        public string EFileNotFound = "File not found: {0}";
        public string ETypeNotFound = "Type not found: {0}";
        public string EInvalidType = "Invalid type: {0}";
        public string EInvalidParameter = "Invalid command line parameter(s)";

        /// <summary>
        /// XmlToSuite passes these W entries to ErrorHandler.Warning with one argument, formatted
        /// by string.Format: a translation may drop {0}, but a {1} or a stray brace makes Format
        /// throw FormatException.
        /// </summary>
        public string WInvalidSourceTag = "Invalid Source tag {0}";
        public string WInvalidPropertyTag = "Invalid Property tag {0}";
        public string WDuplicatedAppName = "Duplicated application name {0}";
        public string WInvalidGroupTag = "Invalid Group tag {0}";
        public string WEmptyGroup = "Empty group {0}";
        public string WMissedAttribute = "Missed attribute {0}";
        /// <summary>
        /// Sent through the one-argument Warning without formatting, so any braces here would print
        /// literally.
        /// </summary>
        public string WEmptySchedule = "Empty schedule";
        public string WFolderNotFound = "Folder not found: {0}";

        public string MsgError = "Error";
        public string MsgErrorFileSave = "File could not be saved {0}";
        public string MsgErrorFileDelete = "File could not be deleted {0}";
        public string MsgErrorFilesDelete = "One or more files are locked and cannot be deleted";
        public string MsgMAPISendError = "MAPI send error: {0}";

        public string MFormCaption = "Zalnofen Support/Feedback Reporting Tool";
        public string MFormCancel = "Are you sure you want to quit?";

        public string ButtonBack = "< &Back";
        public string ButtonNext = "&Next >";
        public string ButtonCancel = "&Cancel";
        public string ButtonFinish = "&Finish";
        public string ButtonTake = "&Take screenshot";
        public string ButtonRemove = "&Remove";
        public string ButtonEdit = "&Edit screenshot";

        public string WelcomeViewCaption = "Welcome to Zalnofen Feedback/Support reporting tool";
        public string WelcomeHeader = "Feedback/Support reporting";
        public string WelcomeText = "Please follow the instructions to create an error report. Press Next button to begin.";

        public string ScreenshotViewCaption = "You can add a screenshot to your report";

        public string DetailsCaption = "Please provide a descriptions of the issue";
        public string DetailsApp = "Application: ";
        public string DetailsSeverity = "Severity: ";
        /// <summary>
        /// Holds a comma-separated list in one string, four levels here.
        /// </summary>
        public string DetailsSeverityLevels = "Urgent,High,Medium,Low";
        public string DetailsReportType = "Report type: ";
        /// <summary>
        /// Same comma-separated form, three report types here.
        /// </summary>
        public string DetailsReportTypes = "Comment,Suggestion,Problem";
        public string DetailsDescription = "Description (Please include as much information as possible if you are reporting a problem.): ";
        public string DetailsExample = "Example description";

        public string ContactsCaption = "Please provide your contact information";
        public string ContactsFirstName = "First name: ";
        public string ContactsLastName = "Last name: ";
        public string ContactsCompany = "Company name: ";
        public string ContactsEmail = "E-mail address: ";
        public string ContactsPhone = "Phone: ";
        public string ContactsFile = "Attached file: ";
        public string ContactsBrowse = "Browse...";

        public string CollectCaption = "Final step";
        public string CollectHeaderGenerating = "Generating report...";
        public string CollectHeaderDone = "Report ready";
        public string CollectViewReport = "View report...";
        public string CollectSendReport = "Send...";
        public string CollectDeleteReport = "Delete report on exit";
        public string CollectStepCopyTemplate = "Copying template files";
        public string CollectStepCreateIndexTemplate = "Creating report index file";
        public string CollectStepData = "Receive information";
        public string CollectZipData = "Zip report files";
        public string CollectStepReady = "Ready";
    }
}
