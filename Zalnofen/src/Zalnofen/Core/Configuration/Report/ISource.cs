using System.Collections.Generic;
using Zalnofen.Core.Execution.ReportElements;

namespace Zalnofen.Core.Configuration.Report
{
    /// <summary>
    /// A source of a report page: prepared with the suite, then asked for its report elements.
    /// </summary>
    public interface ISource
    {
        string Caption { get; set; }
        void PrepareSource(Suite suite);
        List<IReportElement> GetReportElements();
    }

    /// <summary>
    /// A source that the Data tag names, given the options of its node.
    /// </summary>
    public interface IDataSource : ISource
    {
        Options Options { get; set; }
    }
}
