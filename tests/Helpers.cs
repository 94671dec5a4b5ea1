using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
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

        [DllImport("libc")]
        static extern int seteuid(uint euid);

        [DllImport("libc")]
        static extern int chmod(string path, uint mode);

        /// <summary>
        /// Calls the type's FileSearch on a folder with two subfolders, as a user who may not read the
        /// first one listed; the second holds the pairing wizard. True when the search finds it.
        /// </summary>
        public static bool SearchPastAnUnreadableFolder(string dir, Type type)
        {
            string windir = Path.Combine(dir, "windir");
            Directory.CreateDirectory(Path.Combine(windir, "a"));
            Directory.CreateDirectory(Path.Combine(windir, "b"));
            string[] folders = Directory.GetDirectories(windir);
            string wizard = Path.Combine(folders[1], "DevicePairingWizard.exe");
            File.WriteAllText(wizard, "");
            chmod(folders[0], 0);
            MethodInfo search = type.GetMethod("FileSearch", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(0, seteuid(65534));
            try
            {
                return (string)search.Invoke(null, new object[] { windir }) == wizard;
            }
            finally
            {
                seteuid(0);
                chmod(folders[0], Convert.ToUInt32("755", 8));
            }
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
