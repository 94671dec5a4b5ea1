using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Zalnofen.Core.App;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Configuration.Report;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Execution
{
    /// <summary>
    /// Generates the report in the suite's working folder: the template's style sheet, index.html,
    /// one page per report page with the registered files copied beside it, and a zip of it all.
    /// Each step is reported to the worker, and a cancelled worker stops the run between steps.
    /// </summary>
    public class ReportGenerator
    {
        private const string StyleSheet = "report.css";

        private readonly Suite _suite;

        public ReportGenerator(Suite suite)
        {
            _suite = suite;
        }

        public int GetStepsCount()
        {
            return 5;
        }

        public void Run(BackgroundWorker worker)
        {
            _suite.MergeSuiteWithSelectedApp();

            worker.ReportProgress(1, Strings.CollectStepCopyTemplate);
            File.Copy(Path.Combine(TemplateFolder, StyleSheet), Path.Combine(_suite.HtmlFilesFolder, StyleSheet), true);
            if (worker.CancellationPending) return;

            worker.ReportProgress(2, Strings.CollectStepCreateIndexTemplate);
            var index = new StringBuilder(string.Format(TemplateStrings.ReportCreated, DateTime.Now));
            int pageNumber = 0;
            foreach (Group group in _suite.Groups)
            {
                index.AppendFormat("<h2>{0}</h2><ul>", group.Caption);
                foreach (Page page in group.Pages)
                {
                    page.FileName = string.Format("page{0:D3}.html", ++pageNumber);
                    index.AppendFormat("<li><a href=\"{0}/{1}\">{2}</a></li>", Branding.ReportHtmlFiles, page.FileName, page.Caption);
                }
                index.Append("</ul>");
            }
            WriteFromTemplate(Path.Combine(_suite.WorkingFolder, "index.html"), Branding.ReportHtmlFiles + "/" + StyleSheet, TemplateStrings.ReportTitle, index.ToString());
            if (worker.CancellationPending) return;

            worker.ReportProgress(3, Strings.CollectStepData);
            var pages = new Dictionary<Page, List<IReportElement>>();
            foreach (Group group in _suite.Groups)
            {
                foreach (Page page in group.Pages)
                {
                    pages[page] = GetPageElements(page);
                    if (worker.CancellationPending) return;
                }
            }
            // The files are copied before the pages are written, since the pages link the copies.
            _suite.FilesRegistry.CopyFiles(file => !worker.CancellationPending);
            if (worker.CancellationPending) return;
            foreach (var page in pages)
            {
                var html = new StringBuilder();
                foreach (IReportElement element in page.Value)
                {
                    html.Append(element.GetHtml());
                }
                WriteFromTemplate(Path.Combine(_suite.HtmlFilesFolder, page.Key.FileName), StyleSheet, page.Key.Caption, html.ToString());
            }

            worker.ReportProgress(4, Strings.CollectZipData);
            // Made outside the folder it holds, then moved into it, so that removing the report
            // folder removes the zip too.
            string zipFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
            System.IO.Compression.ZipFile.CreateFromDirectory(_suite.WorkingFolder, zipFile);
            _suite.ZipFile = Path.Combine(_suite.WorkingFolder, "report.zip");
            File.Move(zipFile, _suite.ZipFile);

            worker.ReportProgress(5, Strings.CollectStepReady);
        }

        /// <summary>
        /// The elements of a page's sources; an element with the type and header of an earlier one
        /// is merged into it.
        /// </summary>
        private List<IReportElement> GetPageElements(Page page)
        {
            var elements = new List<IReportElement>();
            foreach (ISource source in page.Sources)
            {
                source.PrepareSource(_suite);
                foreach (IReportElement element in source.GetReportElements())
                {
                    IReportElement same = elements.Find(e => e.GetType() == element.GetType() && e.Header == element.Header);
                    if (same != null)
                        same.MergeWith(element);
                    else
                        elements.Add(element);
                }
            }
            return elements;
        }

        /// <summary>
        /// Writes a page from the template page.html, linking the style sheet at its path.
        /// </summary>
        private static void WriteFromTemplate(string path, string styleSheet, string title, string content)
        {
            string html = File.ReadAllText(Path.Combine(TemplateFolder, "page.html"));
            File.WriteAllText(path, html.Replace("$style$", styleSheet).Replace("$title$", title).Replace("$content$", content));
        }
    }
}
