/*
 * Report element that renders image paths as an HTML list, in which each entry is a link to the
 * image wrapped around the image itself.
 */
using System.Collections.Generic;
using System.Text;

namespace Zalnofen.Core.Execution.ReportElements
{
    public class ReportImageList : ReportElementBase
    {
        private readonly List<string> _images;

        public ReportImageList(Configuration.Suite suite, List<string> images) : base(suite)
        {
            // The caller's list is kept, not copied, so later merges also grow that list.
            _images = images;
        }
        
        public ReportImageList(Configuration.Suite suite, string path) : this(suite, new List<string> { path })
        {
        }

        public override void MergeWith(IReportElement element)
        {
            // Merging appends the other list's paths after this one's; elements of any other type
            // are ignored.
            var imageList = element as ReportImageList;
            if (imageList != null)
            {
                _images.AddRange(imageList._images);
            }
        }

        public override string GetHtml()
        {
            var sb = new StringBuilder(GetHeaderAsHtml());
            sb.Append("<ul class=\"image-list\">");
            foreach (string image in _images)
            {
                sb.AppendFormat("<li><a href=\"{0}\"><img src=\"{0}\"></a></li>", image);
            }
            sb.Append("</ul>");
            return sb.ToString();
        }
    }
}
