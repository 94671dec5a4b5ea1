using System.Collections.Generic;
using System.IO;
using System.Text;
using Zalnofen.Core.Configuration;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Execution.ReportElements
{
    /// <summary>
    /// Files of the report: each is registered in the suite's FilesRegistry and linked where
    /// CopyFiles put it. In extended mode each file's size and date are shown too.
    /// </summary>
    public class ReportFileList : ReportElementBase
    {
        private readonly bool _extendedMode;
        private readonly List<int> _fileIds = new List<int>();

        public ReportFileList(Suite suite, bool extendedMode) : base(suite)
        {
            _extendedMode = extendedMode;
        }

        public void AddFile(string path, FileType fileType)
        {
            _fileIds.Add(Suite.FilesRegistry.Register(path, fileType));
        }

        public void AddFiles(IEnumerable<string> paths, FileType fileType)
        {
            foreach (string path in paths)
            {
                AddFile(path, fileType);
            }
        }

        public override void MergeWith(IReportElement element)
        {
            var fileList = element as ReportFileList;
            if (fileList != null)
            {
                _fileIds.AddRange(fileList._fileIds);
            }
        }

        public override string GetHtml()
        {
            var sb = new StringBuilder(GetHeaderAsHtml());
            sb.Append("<table class=\"file-list\">");
            if (_extendedMode)
            {
                sb.AppendFormat("<tr><th>{0}</th><th>{1}</th><th>{2}</th></tr>",
                    TemplateStrings.FilesNameCol, TemplateStrings.FilesSizeCol, TemplateStrings.FilesDateCol);
            }
            foreach (int id in _fileIds)
            {
                RegisteredFileInfo file = Suite.FilesRegistry.GetFile(id);
                string name = Path.GetFileName(file.OriginalPath);
                sb.Append("<tr><td>");
                if (file.Valid)
                    sb.AppendFormat("<a href=\"{0}\">{1}</a>", file.NewPath, name);
                else
                    sb.AppendFormat("{0} ({1})", file.OriginalPath, TemplateStrings.FilesMissing);
                sb.Append("</td>");
                if (_extendedMode && file.Valid)
                {
                    var info = new FileInfo(file.OriginalPath);
                    sb.AppendFormat("<td>{0}</td><td>{1}</td>", info.Length, info.LastWriteTime);
                }
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            return sb.ToString();
        }
    }
}
