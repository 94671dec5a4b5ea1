namespace Zalnofen.Core.Execution.ReportElements
{
    /// <summary>
    /// A part of a report page.
    /// </summary>
    public interface IReportElement
    {
        string Header { get; set; }
        void MergeWith(IReportElement element);
        string GetHtml();
    }
}
