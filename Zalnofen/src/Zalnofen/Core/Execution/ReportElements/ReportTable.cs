/*
 * Report element that builds an HTML table from an optional header row and a list of rows; two
 * tables merge by appending rows.
 */
using System.Collections.Generic;
using System.Text;

namespace Zalnofen.Core.Execution.ReportElements
{
    public class ReportTable : ReportElementBase
    {
        private IEnumerable<string> _headers;
        private readonly List<IEnumerable<string>> _rows = new List<IEnumerable<string>>();

        public ReportTable(Configuration.Suite suite) : base(suite)
        {
        }

        public override void MergeWith(IReportElement element)
        {
            var table = element as ReportTable;
            if (table != null)
            {
                // Only rows are taken over; the other table's header is dropped, so the merged
                // table keeps its own.
                foreach (IEnumerable<string> row in table._rows)
                {
                    AddRow(row);
                }
            }
        }

        public void SetHeader(IEnumerable<string> headerRow)
        {
            // Stored without copying and enumerated only when GetHtml runs; a later call replaces
            // the header.
            _headers = headerRow;
        }

        public void AddRow(IEnumerable<string> row)
        {
            _rows.Add(row);
        }

        public void AddRow(string col1, string col2)
        {
            // Shortcut for a two-cell row.
            _rows.Add(new[] { col1, col2 });
        }

        public override string GetHtml()
        {
            var sb = new StringBuilder(GetHeaderAsHtml());
            sb.Append("<table class=\"report-table\">");
            // Without SetHeader no header row is written.
            if (_headers != null)
            {
                sb.Append("<tr>");
                foreach (string header in _headers)
                {
                    sb.AppendFormat("<th>{0}</th>", header);
                }
                sb.Append("</tr>");
            }

            foreach (IEnumerable<string> row in _rows)
            {
                sb.Append("<tr>");
                // Each row gets as many cells as it holds, so rows of different lengths produce a
                // ragged table with no padding.
                foreach (string col in row)
                {
                    sb.AppendFormat("<td>{0}</td>", col);
                }
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            return sb.ToString();
        }
    }
}
