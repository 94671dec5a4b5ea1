/*
 * Decides which suite file and application to load by combining command-line values with the app
 * configuration. A suite given on the command line wins. Without one, the configured default suite
 * is tried, and after that the first suite found in the search folder, then in the default folder.
 * A chosen file that does not exist is cleared, so GetSuite then returns null.
 */
using Microsoft.Test.CommandLineParsing;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.App {
    public class SuiteFinderOptions {
        public string SuiteFile { get; set; }
        public string AppName { get; set; }
        public string RootFolder { get; set; }

        public SuiteFinderOptions() {
            AppName = string.Empty;
            SuiteFile = string.Empty;
            RootFolder = string.Empty;
        }

        public static SuiteFinderOptions Compose(CommandLineParams clp, AppConfiguration appConfiguration) {
            SuiteFinderOptions options = new SuiteFinderOptions {
                SuiteFile = clp.Suite,
                AppName = clp.App,
                RootFolder = appConfiguration.DefaultFolder,
            };
            // The short-circuit matters: GetDefaultSuite runs only when no suite came from the
            // command line, and the folder search runs only when it fails.
            if (string.IsNullOrEmpty(options.SuiteFile) &&
                !GetDefaultSuite(options, appConfiguration)) {
                GetSuiteFromFolders(options, appConfiguration);
            }
            // The existence check also covers a path given on the command line.
            if (!string.IsNullOrEmpty(options.SuiteFile) &&
                !Services.FileSystem.File.Exists(options.SuiteFile))
                options.SuiteFile = string.Empty;
            return options;
        }

        static bool GetDefaultSuite(SuiteFinderOptions options, AppConfiguration appConfiguration) {
            bool found = false;
            if (!string.IsNullOrEmpty(appConfiguration.DefaultApplication)) {
                // A configured default application replaces the command-line App value whenever
                // this runs, even if no default suite is found.
                options.AppName = appConfiguration.DefaultApplication;
            }
            // The default suite is used only if its file exists, otherwise the caller moves on to
            // the folder search.
            if (!string.IsNullOrEmpty(appConfiguration.DefaultSuite) &&
                Services.FileSystem.File.Exists(appConfiguration.DefaultSuite)) {
                options.SuiteFile = appConfiguration.DefaultSuite;
                found = true;
            }
            return found;
        }
        static void GetSuiteFromFolders(SuiteFinderOptions options, AppConfiguration appConfiguration) {
            // Grab first suite from the search folder. If no suites are found then 
            // the default folder is searched.
            string[] suites = SuiteFinder.SearchForSuite(appConfiguration.SearchFolder, true);
            if (suites.Length == 0) {
                suites = SuiteFinder.SearchForSuite(appConfiguration.DefaultFolder, true);
            }
            if (suites.Length > 0) {
                // The first match is taken as returned by Directory.GetFiles, whose order is not
                // guaranteed.
                options.SuiteFile = suites[0];
            }
        }
    }

}
