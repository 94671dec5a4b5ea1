/*
 * Loads a suite from its XML file and builds the Suite object from it. The steps fill in the
 * schedule, report, applications and transport sections in turn. When the setup node asks for it,
 * partial suite files found under the search path add their properties and applications to the
 * same suite. SearchForSuite is also used by SuiteFinderOptions to find candidate files.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Zalnofen.Core.Configuration;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.App {
    public class SuiteFinder {
        /// <summary>
        /// Both keys are built with the branding prefix, so they read "Zalnofen.this.file" and
        /// "Zalnofen.this.folder".
        /// </summary>
        private static readonly string _thisFile = Branding.PropertyPrefix + "this.file";
        private static readonly string _thisFolder = Branding.PropertyPrefix + "this.folder";

        public static Suite GetSuite(SuiteFinderOptions options) {
            // An empty path means Compose found no usable suite, and the caller then reports the
            // error.
            if (string.IsNullOrEmpty(options.SuiteFile)) return null;

            // Cargo el xml y obtengo el nodo de más alto nivel (soporte) 
            XmlDocument xmlDoc = OpenXml(options.SuiteFile);
            XmlNode rootNode = XmlToSuite.GetSuiteNode(xmlDoc, false);
            if (rootNode == null) RaiseIncorrectConfigFile(options.SuiteFile);

            // Parsear el nodo de soporte creando el objeto Suite correspondiente.
            Suite suite = XmlToSuite.CreateReportableObjectFromXml<Suite>(rootNode, null, ThisProperties(options.SuiteFile));
            // RootFolder comes from the options rather than the XML, and ProcessPartialFiles uses
            // it as its fallback search path.
            suite.RootFolder = options.RootFolder;
            XmlToSuite.ProcessScheduleNode(suite, rootNode);
            XmlToSuite.ProcessReportNode(suite, rootNode);
            XmlToSuite.ProcessApplicationsNode(suite, rootNode, options.AppName);
            XmlToSuite.ProcessTransportNode(suite, rootNode);
            // Partial files are merged only when the setup node processing returns true.
            if (XmlToSuite.ProcessSetupNode(suite, rootNode)) {
                ProcessPartialFiles(suite, options.AppName);
            }
            return suite;
        }
        static void ProcessPartialFiles(Suite suite, string appName) {
            string path = suite.RootFolder ?? string.Empty;
            string searchPath = suite.SearchPath;
            // A non-empty SearchPath from the suite overrides RootFolder, and a null RootFolder
            // falls back to an empty string.
            if (!string.IsNullOrEmpty(searchPath)) path = searchPath;
            // The search covers every subfolder. An empty path gives no files, and an unreadable
            // path gives a warning and no files.
            string[] partialFiles = SearchForSuite(path, true);
            foreach (string file in partialFiles) {
                var xmlDoc = OpenXml(file);
                XmlNode rootNode = XmlToSuite.GetSuiteNode(xmlDoc, true);
                // Only partial files whose suite node name matches the loaded suite's name are
                // merged, and any others are skipped.
                if (XmlToSuite.GetSuiteNodeName(rootNode) == suite.Name) {
                    XmlToSuite.ProcessPropertiesNode(suite, rootNode);
                    XmlToSuite.ProcessApplicationsNode(suite, rootNode, appName);
                }
            }
        }

        static XmlDocument OpenXml(string path) {
            XmlDocument xmlDoc = null;
            try {
                xmlDoc = new XmlDocument();
                xmlDoc.Load(path);
            } catch(System.Exception) {
                // A load failure is reported with the offending path.
                ErrorHandler.Error(Strings.EIncorrectFormat, path);
            }
            return xmlDoc;
        }

        static void RaiseIncorrectConfigFile(string file) {
            ErrorHandler.Error(Strings.EIncorrectFormat, file);
        }

        static IDictionary<string, string> ThisProperties(string path) {
            // Both values are resolved to absolute paths, so a relative suite path such as
            // "a.Zalnofen" yields the full path of that file and of its folder.
            return new Dictionary<string, string> {
                {_thisFile, Services.FileSystem.Path.GetFullPath(path)},
                {_thisFolder, Services.FileSystem.Path.GetDirectoryName(Services.FileSystem.Path.GetFullPath(path))}
            };
        }

        public static string[] SearchForSuite(string path, bool allFolders) {
            string[] suites = new string[] { };
            if (!string.IsNullOrEmpty(path)) {
                try {
                    // The mask is "*.Zalnofen", taken from the branding config extension.
                    string[] toolFiles = Services.FileSystem.Directory.GetFiles(path, "*." + Branding.ConfigExt,
                    allFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                    // When nothing matches, the empty array is kept, so callers can always check
                    // Length.
                    if (toolFiles.Length > 0) suites = toolFiles;
                } catch {
                    // Any error while listing, such as a missing folder, is downgraded to a
                    // warning, and an empty array is returned.
                    ErrorHandler.Warning(Strings.WFolderNotFound, path);
                }
            }
            return suites;
        }
    }
}
