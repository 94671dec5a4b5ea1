/*
 * Root configuration object for a run, extending ReportableObject with report folders, options,
 * known applications and steps. SelectApplication picks an application by caption, and
 * MergeSuiteWithSelectedApp then folds that application's properties and report groups into the
 * suite, so the selection has to come first. CleanUp deletes the working folder tree and tells the
 * user once if anything could not be removed.
 */
using System.Collections.Generic;
using Zalnofen.Core.App;
using Zalnofen.Core.Configuration.Report;
using Zalnofen.Core.Configuration.Transport;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Configuration
{
    public class Suite : ReportableObject
    {
        private Options _options;
        private readonly FilesRegistry _filesRegistry;

        public string RootFolder { get; set; }
        public string WorkingFolder { get; set; }
        public string ImagesFolder { get; set; }
        public string FilesFolder { get; set; }
        public string UserFilesFolder { get; set; }
        public string HtmlFilesFolder { get; set; }
        public string ZipFile { get; set; }
        public Options Options
        {
            get
            {
                // Created on first read, so callers such as SearchPath and UISource never see a
                // null Options.
                if (_options == null)
                {
                    _options = new Options(new Dictionary<string, string>());
                }
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        public string SearchPath
        {
            get { return Options.SearchPath(); }
        }

        public string UISource
        {
            get
            {
                var src = Options.UISource();
                // An empty or missing UI source option falls back to the branded default assembly.
                if (string.IsNullOrEmpty(src))
                {
                    src = Branding.DefaultUIAssembly;
                }
                return src;
            }
        }

        public FilesRegistry FilesRegistry { get { return _filesRegistry; } }

        public ITransport Transport { get; set; }

        public ReportableObject SelectedApplication { get; set; }
        public List<ReportableObject> Applications { get { return _applications; } }
        public List<Step> Steps { get { return _steps; } }

        public IDictionary<string, IReportElement> TempData { get { return _tempData; } }

        private readonly List<ReportableObject> _applications = new List<ReportableObject>();
        private readonly List<Step> _steps = new List<Step>();
        
        private readonly IDictionary<string, IReportElement> _tempData = new Dictionary<string, IReportElement>();

        public Suite()
        {
            ZipFile = string.Empty;
            _filesRegistry = new FilesRegistry(this);
        }

        public void SelectApplication(string app)
        {
            // A null or empty name, or one that matches no caption, leaves the current selection
            // untouched; with duplicate captions the first in list order wins.
            if (string.IsNullOrEmpty(app))
            {
                return;
            }
            foreach (var application in Applications)
            {
                if (application.Caption == app)
                {
                    SelectedApplication = application;
                    break;
                }
            }
        }

        public void MergeSuiteWithSelectedApp()
        {
            if (SelectedApplication == null)
            {
                return;
            }

            // merging properties
            foreach (var appProperty in SelectedApplication.Properties)
            {
                // Application values overwrite suite values that share a key, so the application's
                // settings take precedence.
                Properties[appProperty.Key] = appProperty.Value;
            }

            // merging groups
            foreach (var group in SelectedApplication.Groups)
            {
                var found = false;
                foreach (var suiteGroup in Groups)
                {
                    // Groups are matched by Name; an unmatched application group is added by
                    // reference, so afterwards it is shared with the application.
                    if (suiteGroup.Name == group.Name)
                    {
                        MergeGroups(group, suiteGroup);
                        found = true;
                        break;
                    }                    
                }
                if (!found)
                {
                    Groups.Add(group);
                }
            }
        }

        /// <summary>
        /// Folds one application group into the matching suite group: a page with the same Name
        /// gets the application's sources appended after its own, and any other page is added as it
        /// stands.
        /// </summary>
        private static void MergeGroups(Group appGroup, Group suiteGroup)
        {
            foreach (var page in appGroup.Pages)
            {
                var found = false;
                foreach (var suitePage in suiteGroup.Pages)
                {
                    if (page.Name == suitePage.Name)
                    {
                        foreach (var source in page.Sources)
                        {
                            suitePage.Sources.Add(source);
                        }
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    suiteGroup.Pages.Add(page);
                }
            }
        }

        /// <summary>
        /// Deletes a folder tree depth first, removing subfolders, then files, then the folder
        /// itself. A failed delete only clears the result, so the rest is still attempted; errors
        /// from listing a folder propagate to the caller.
        /// </summary>
        private static bool CleanFolder(string path)
        {
            var result = true;
            var folders = Services.FileSystem.Directory.GetDirectories(path);
            foreach (var folder in folders)
            {
                // The recursive call sits left of && so that it runs even after an earlier
                // failure; with the operands swapped, short-circuiting would skip the remaining
                // subfolders.
                result = CleanFolder(folder) && result;
            }

            var files = Services.FileSystem.Directory.GetFiles(path);
            foreach (var file in files)
            {
                try
                {
                    Services.FileSystem.File.Delete(file);
                }
                catch
                {
                    result = false;
                }
            }
            try
            {
                Services.FileSystem.Directory.Delete(path);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        public void CleanUp()
        {
            bool ok;
            try
            {
                // Any exception, including one from a null or missing WorkingFolder, counts as
                // failure and leads to the single user message below.
                ok = CleanFolder(WorkingFolder);
            }
            catch
            {
                ok = false;
            }

            if (!ok)
            {
                Services.Communications.InformUser(Strings.MsgErrorFilesDelete, Strings.MsgError);
            }
        }
    }
}
