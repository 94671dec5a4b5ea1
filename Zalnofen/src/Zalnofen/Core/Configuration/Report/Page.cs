/*
 * One report page with its output file name and data sources; pages are matched by Name when
 * groups merge.
 */
using System.Collections.Generic;

namespace Zalnofen.Core.Configuration.Report
{
	public class Page
	{
		public string Name { get; set; }
		public string Caption { get; set; }
		public string FileName { get; set; }
		public IList<ISource> Sources { get { return _sources; } }

		private readonly IList<ISource> _sources = new List<ISource>();
	}
}
