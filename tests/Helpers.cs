using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The tests share the registry and the display: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    static class Helpers
    {
        /// <summary>A file of the test's output folder, where the build puts the programs.</summary>
        public static string Output(string file)
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(Helpers).Assembly.CodeBase).LocalPath), file);
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static void Click(Control form, string buttonName)
        {
            Find<Button>(form, buttonName).PerformClick();
        }

        /// <summary>
        /// Runs the action and hands each modal dialog it opens to handle (by default: close it);
        /// returns how many it opened.
        /// </summary>
        public static int DismissingDialogs(Action action, Action<Form> handle = null)
        {
            var seen = new System.Collections.Generic.HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && seen.Add(f)).ToList())
                        (handle ?? (d => d.Close()))(f);
                };
                timer.Start();
                action();
            }
            return seen.Count;
        }
    }
}
