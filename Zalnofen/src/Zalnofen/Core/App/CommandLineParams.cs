/*
 * Options parsed from the command line: the suite file, the application name and the output flags.
 */
namespace Zalnofen.Core.App {
    public class CommandLineParams {
        public string Suite { get; set; }

        public string App { get; set; }

        public bool Verbose { get; set; }

        public bool Silent { get; set; }

        public CommandLineParams() {
            Suite = string.Empty;
            App = string.Empty;
            // Verbose defaults to true, and Silent keeps its default of false.
            Verbose = true;
        }
    }
}
