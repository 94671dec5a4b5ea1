/*
 * Settings read from the application config file that steer which suite and application are
 * loaded.
 */
namespace Zalnofen.Core.App {
    public class AppConfiguration {
        public string DefaultSuite { get; set; }
        public string DefaultApplication { get; set; }
        public string SearchFolder { get; set; }
        public string DefaultFolder { get; set; }

        /// <summary>
        /// Every setting starts as an empty string, so callers can test values with IsNullOrEmpty.
        /// </summary>
        public AppConfiguration() {
            DefaultFolder = string.Empty;
            SearchFolder = string.Empty;
            DefaultApplication = string.Empty;
            DefaultSuite = string.Empty;
        }
    }
}
