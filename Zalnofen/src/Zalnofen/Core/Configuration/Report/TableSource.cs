using System.Collections.Generic;
using Zalnofen.Core.Execution.ReportElements;

namespace Zalnofen.Core.Configuration.Report
{
    /// <summary>
    /// A table of its options' names and values.
    /// </summary>
    public class TableSource : IDataSource
    {
        private Suite _suite;

        public string Caption { get; set; }
        public Options Options { get; set; }

        public void PrepareSource(Suite suite)
        {
            _suite = suite;
        }

        public List<IReportElement> GetReportElements()
        {
            var table = new ReportTable(_suite) { Header = Caption };
            foreach (var option in Options.OptionsDictionary)
            {
                table.AddRow(option.Key, option.Value);
            }
            return new List<IReportElement> { table };
        }
    }
}
