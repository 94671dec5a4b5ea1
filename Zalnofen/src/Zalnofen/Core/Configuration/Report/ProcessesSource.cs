/*
 * Report data source that builds a table of the machine's running processes, with name, private
 * memory, thread count, uptime, file version and description. PrepareSource stores the suite, and
 * GetReportElements needs it to build the table. A process whose details cannot be read is left
 * out instead of failing the whole report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution.ReportElements;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Configuration.Report {
    public class ProcessesSource : IDataSource  {
        private Suite _suite;

        public string Caption { get; set; }
        public Options Options { get; set; }

        public void PrepareSource(Suite suite) {
            _suite = suite;
        }

        public List<IReportElement> GetReportElements() {
            ReportTable table = new ReportTable(_suite){Header = Caption};
            table.SetHeader(new[] { 
                TemplateStrings.ProcessesProcessCol, 
                TemplateStrings.ProcessesMemoryCol, 
                TemplateStrings.ProcessesThreadsCol, 
                TemplateStrings.ProcessesUptimeCol, 
                TemplateStrings.ProcessesVersionCol, 
                TemplateStrings.ProcessesDescriptionCol  
            });

            // The process list is a snapshot taken when the report elements are requested, not
            // when PrepareSource runs.
            Process[] allProcesses = Process.GetProcesses();
            List<string> processInfo;
            foreach (Process process in allProcesses) {
                try {
                    // A process that is not responding gets "(not responding)" appended directly
                    // to its name.
                    string name = process.ProcessName + (process.Responding ? string.Empty : "(not responding)");
                    string version = string.Empty;
                    string description = string.Empty;
                    // The version and description stay empty when no main module is available.
                    if (process.MainModule != null) {
                        version = process.MainModule.FileVersionInfo.FileVersion;
                        description = process.MainModule.FileVersionInfo.FileDescription;
                    }
                    processInfo = new List<string> { 
                        name,
                        string.Format("{0} K", process.PrivateMemorySize64/1024.0),
                        Convert.ToString(process.Threads.Count),
                        CalculateUptime(process.StartTime),
                        version,
                        description
                    };
                } catch (Exception) {
                    // Any failure, such as being denied access to another process's module or
                    // start time, drops that process's row.
                    processInfo = null;
                }
                if (processInfo != null) 
                    table.AddRow(processInfo);
                // Every Process object is disposed, whether or not its row was added.
                process.Dispose();
            }

            return new List<IReportElement> {table};
        }

        static string CalculateUptime(DateTime startTime) {
            TimeSpan uptime = DateTime.Now.Subtract(startTime);
            // Hours are not wrapped at 24, so a process started 27 hours, 5 minutes and 3 seconds
            // ago shows "27:05:03".
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)uptime.TotalHours, uptime.Minutes % 60, uptime.Seconds % 60);
        }
    }

}
