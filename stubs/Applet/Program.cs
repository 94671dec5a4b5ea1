// Stand-in for the programs that the suite starts but that are not part of it (Windows' Device
// Pairing Wizard and the absent Zalnofen programs). Started under any file name, it prints that
// name and its arguments, appends them as a line to the file named by APPLET_LOG (when set),
// and exits 0.
using System;
using System.IO;
using System.Reflection;

namespace Applet
{
    static class Program
    {
        static int Main(string[] args)
        {
            string line = Path.GetFileName(Assembly.GetEntryAssembly().Location) + " " + string.Join(" ", args);
            Console.WriteLine(line);
            string log = Environment.GetEnvironmentVariable("APPLET_LOG");
            if (!string.IsNullOrEmpty(log))
                File.AppendAllText(log, line.TrimEnd() + Environment.NewLine);
            return 0;
        }
    }
}
