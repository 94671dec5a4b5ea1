/*
 * Application startup: it registers the shared services, parses the command line and the app
 * config, and composes them into suite finder options. It then loads the suite and runs its
 * schedule, or reports an error when no suite is found. The order is fixed because later steps
 * read the Services registered first and the Verbose flag set from the command line.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Microsoft.Test.CommandLineParsing;
using Zalnofen.Core.Execution;
using static Zalnofen.Core.Globalization.Locale;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.App {
    public class Bootstrapper {
        public void Run() {
            // The services are registered before anything else because the config parsing and the
            // suite lookup both go through Services.FileSystem.
            Services.ViewManager = new ViewManager();
            Services.Communications = new Communications();
            Services.FileSystem = new Zalnofen.Core.FileSystemWrap.FileSystem();

            string[] args = Environment.GetCommandLineArgs();
            // The first element is the executable path, so it is skipped here and later used to
            // find the default folder.
            CommandLineParams clp = ParseCommandLine(args.Skip(1));
            // Verbose is set before any later step can report through ErrorHandler.
            ErrorHandler.Verbose = clp.Verbose;
            AppConfiguration appConfiguration = ParseAppConfig(Services.FileSystem.Path.GetDirectoryName(args[0]));
            SuiteFinderOptions options = SuiteFinderOptions.Compose(clp, appConfiguration);
            Zalnofen.Core.Configuration.Suite suite = SuiteFinder.GetSuite(options);
            if (suite != null) {
                ScheduleRunner runner = new ScheduleRunner(suite);
                runner.Run(clp.Silent);
                return;
            }
            // This is reached only when no suite file could be resolved from the command line, the
            // config file or the searched folders.
            ErrorHandler.Error(Strings.ESuiteNotFound, appConfiguration.DefaultFolder);
        }

        static CommandLineParams ParseCommandLine(IEnumerable<string> arguments) {
            CommandLineParams clp = new CommandLineParams();
            try {
                CommandLineParser.ParseArguments(clp, arguments);
            } catch {
                // Any parse failure is reported, and the params object is still returned with
                // whatever values it held.
                ErrorHandler.Error(Strings.EInvalidParameter);
            }
            return clp;
        }

        static AppConfiguration ParseAppConfig(string defFolder) {
            AppConfiguration appConfiguration = new AppConfiguration();
            try {
                appConfiguration.DefaultSuite = ConfigurationManager.AppSettings["DefaultSuite"];
                appConfiguration.DefaultApplication = ConfigurationManager.AppSettings["DefaultApp"];
                // The "SearchFolder" key fills DefaultFolder, while the SearchFolder property
                // keeps its empty default here.
                appConfiguration.DefaultFolder = ConfigurationManager.AppSettings["SearchFolder"];
            } catch (Exception) {
                appConfiguration.DefaultSuite = string.Empty;
                appConfiguration.DefaultApplication = string.Empty;
            }
            // A missing setting or a failed read leaves DefaultFolder empty, so it falls back to
            // the executable's folder.
            if (string.IsNullOrEmpty(appConfiguration.DefaultFolder)) {
                appConfiguration.DefaultFolder = defFolder;
            }
            return appConfiguration;
        }
    }
}
