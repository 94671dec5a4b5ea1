/*
 * Supplies the choices for the error-details step and records what the user picked. The severity
 * and report-type lists come from comma-separated localized strings. StoreData turns the chosen
 * indices into matching entries of the template strings, writes a ReportTable into TempData, and
 * selects the chosen application on the suite.
 */
using System.Collections.Generic;
using Zalnofen.Core.Execution;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.Core.Configuration;
using System;
using Zalnofen.Core.Utils;

namespace Zalnofen.UI.ViewModel
{
    public class ErrorDetailsViewModel
    {
        private readonly Suite _suite;
        private readonly Options _options;

        public ErrorDetailsViewModel(Suite suite, Options options)
        {
            _suite = suite;
            _options = options;
        }

        public string[] GetSeverityLevels()
        {
            // The display list and the template list used in StoreData are both split on commas
            // and indexed by the same position, so their entries must be in the same order.
            return Strings.DetailsSeverityLevels.Split(',');
        }

        public string[] GetReportTypes()
        {
            return Strings.DetailsReportTypes.Split(',');
        }

        public List<string> GetApplications(out string application)
        {
            // The out value is the caption of the selected application, or empty when none is
            // selected, so the view can preselect it.
            application = _suite.SelectedApplication != null ? _suite.SelectedApplication.Caption : string.Empty;

            var list = new List<string>();
            foreach (var app in _suite.Applications)
            {
                list.Add(app.Caption);
            }
            return list;
        }

        public bool CanShowExample()
        {
            return !string.IsNullOrEmpty(_options.Example());
        }

        public void ShowExample()
        {
            WebHelper.ShowHtml(_options.Example());
        }
        /// <summary>
        /// A negative or out-of-range severity or type index records an empty string rather than
        /// throwing; if the template list were "A,B,C", index 1 gives "B" and index 5 gives "".
        /// </summary>
        public void StoreData(string app, int severity, int type, string description, string reference)
        {
            var table = new ReportTable(_suite);
            table.AddRow(TemplateStrings.ReportApplication, app); 
            string v = string.Empty;
            if (severity >= 0)
            {
                var severities = TemplateStrings.ReportSeverityLevels.Split(',');
                if (severity < severities.Length)
                    v = severities[severity];
            }
            table.AddRow(TemplateStrings.ReportSeverity, v);


            v = string.Empty;
            if (type >= 0)
            {
                var types = TemplateStrings.ReportTypes.Split(',');
                if (type < types.Length)
                    v = types[type];
            }
            table.AddRow(TemplateStrings.ReportType, v);
            table.AddRow(TemplateStrings.ReportDescription, description);
            table.AddRow(TemplateStrings.ReportReference, reference);
            // Overwrites any earlier details, so only the last submission is kept.
            _suite.TempData[TempDataKeys.ReportDetailsKey] = table;

            // The application is selected by its caption, the same text listed by GetApplications.
            _suite.SelectApplication(app);
        }
    }
}
