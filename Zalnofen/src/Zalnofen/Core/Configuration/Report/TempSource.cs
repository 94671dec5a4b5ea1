/*
 * Exposes one named entry of a suite's TempData as a report element: PrepareSource stores the
 * suite, then GetReportElements returns that entry with its Header set to Caption, or an empty
 * list when the name is absent.
 */
using System.Collections.Generic;
using Zalnofen.Core.Execution.ReportElements;

namespace Zalnofen.Core.Configuration.Report
{
    internal class TempSource : ISource
    {
        private Suite _suite;
        private readonly string _name;
        public string Caption { get; set; }

        public TempSource(string name)
        {
            _name = name;
        }

        public void PrepareSource(Suite suite)
        {
            _suite = suite;
        }

        public List<IReportElement> GetReportElements()
        {
            // PrepareSource must run first, because until then _suite is null and this lookup
            // throws.
            if (_suite.TempData.ContainsKey(_name))
            {
                _suite.TempData[_name].Header = Caption;
                return new List<IReportElement> { _suite.TempData[_name] };
            }
            return new List<IReportElement>();
        }
    }
}
