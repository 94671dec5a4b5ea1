using System;
using System.IO;
using System.Reflection;
using Zalnofen.Core.Exceptions;

namespace Zalnofen.Core.App {
    static class Program {
        /// <summary>
        /// An error that ErrorHandler.Error has printed ends the program with exit code 1.
        /// </summary>
        [STAThread]
        static int Main() {
            Services.StartupFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            try {
                new Bootstrapper().Run();
            } catch (Exception e) when (e is ZalnofenExceptionBase || e.InnerException is ZalnofenExceptionBase) {
                return 1;
            }
            return 0;
        }
    }
}
