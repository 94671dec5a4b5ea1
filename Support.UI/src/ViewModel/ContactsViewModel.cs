/*
 * Stores the user's contact details in the suite's TempData as a ReportTable. The table is stored
 * under the contacts key and replaces any earlier one. When a file path is given, the path is
 * appended to a list of user files kept under its own key. That list builds up across calls.
 */
using Zalnofen.Core.Execution;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.Core.Configuration;

namespace Zalnofen.UI.ViewModel
{
    public class ContactsViewModel
    {
        private readonly Suite _suite;
        private readonly Options _options;

        public string Notes
        {
            get { return _options.Notes(); }
        }

        public ContactsViewModel(Suite suite, Options options)
        {
            _suite = suite;
            _options = options;
        }

        public void StoreData(string firstName, string lastName, string company, string email, string phone, string file)
        {
            // A fresh table is built each call, so only the latest contact details survive.
            var table = new ReportTable(_suite);
            table.AddRow(TemplateStrings.ContactsFirstName, firstName);
            table.AddRow(TemplateStrings.ContactsLastName, lastName);
            table.AddRow(TemplateStrings.ContactsCompany, company);
            table.AddRow(TemplateStrings.ContactsEmail, email);
            table.AddRow(TemplateStrings.ContactsPhone, phone);

            _suite.TempData[TempDataKeys.ContactsKey] = table;

            if (!string.IsNullOrEmpty(file))
            {
                ReportFileList files = null;

                // Reusing the stored list lets files added on earlier visits to this step stay in
                // the report.
                if (_suite.TempData.ContainsKey(TempDataKeys.UserFilesKey) && _suite.TempData[TempDataKeys.UserFilesKey] != null)
                    try
                    {
                        files = (ReportFileList)_suite.TempData[TempDataKeys.UserFilesKey];
                    }
                    catch
                    {
                        // A stored value that is not a ReportFileList is dropped and replaced by a
                        // new list.
                        files = null;
                    }

                if (files == null)
                    files = new ReportFileList(_suite, false);

                files.AddFile(file, Core.Configuration.FileType.IncludePhysical);
                _suite.TempData[TempDataKeys.UserFilesKey] = files;
            }
        }
    }
}
