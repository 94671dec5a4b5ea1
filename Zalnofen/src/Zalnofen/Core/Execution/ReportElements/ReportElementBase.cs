namespace Zalnofen.Core.Execution.ReportElements
{
    public abstract class ReportElementBase : IReportElement
    {
        protected readonly Configuration.Suite Suite;

        public string Header { get; set; }

        protected ReportElementBase(Configuration.Suite suite)
        {
            Suite = suite;
        }

        public abstract void MergeWith(IReportElement element);

        public abstract string GetHtml();

        /// <summary>
        /// The header as a heading, or nothing when there is none.
        /// </summary>
        protected string GetHeaderAsHtml()
        {
            return string.IsNullOrEmpty(Header) ? string.Empty : string.Format("<h3>{0}</h3>", Header);
        }
    }
}
