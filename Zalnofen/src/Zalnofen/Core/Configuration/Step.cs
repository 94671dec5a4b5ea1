/*
 * Immutable description of one schedule step: ScheduleRunner loads the class Name plus
 * "Controller" from Assembly, falling back to the suite's UI source when Assembly is empty, and
 * initializes that controller with Options.
 */
namespace Zalnofen.Core.Configuration
{
    public class Step
    {
        private readonly string _name;
        private readonly string _assembly;
        private readonly Options _options;

        public string Name { get { return _name; } }
        public string Assembly { get { return _assembly; } }
        public Options Options { get { return _options; } }

        public Step(string name, string assembly, Options options)
        {
            _name = name;
            _assembly = assembly;
            _options = options;
        }
    }
}
