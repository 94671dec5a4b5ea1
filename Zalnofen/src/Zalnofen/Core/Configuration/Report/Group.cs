/*
 * Named set of report pages; Suite merges an application's groups into its own by matching Name.
 */
using System.Collections.Generic;

namespace Zalnofen.Core.Configuration.Report
{
    public class Group
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public IList<Page> Pages { get { return _pages; } }

        private readonly IList<Page> _pages = new List<Page>();
    }
}
