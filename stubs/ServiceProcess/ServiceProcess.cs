// Stand-in for the Windows service manager (System.ServiceProcess.ServiceController), whose
// GetServices() throws NotImplementedException under Mono: only the members the wizard calls.
// The services are the ones listed in the plain text file named by the environment variable
// ZALNOFEN_SERVICES (none when it is unset or the file is missing), one a line:
//   <ServiceName> <Status>
// with Status an enum name of ServiceControllerStatus, e.g. "ZalnofenGina Running". Stop() writes
// Stopped into that service's line and leaves the other lines as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : IDisposable
    {
        private ServiceController(string serviceName, ServiceControllerStatus status)
        {
            ServiceName = serviceName;
            Status = status;
        }

        public string ServiceName { get; private set; }

        /// <summary>
        /// The state as of construction or the last Refresh().
        /// </summary>
        public ServiceControllerStatus Status { get; private set; }

        public static ServiceController[] GetServices()
        {
            var services = new List<ServiceController>();
            foreach (string line in ReadLines())
            {
                string name;
                ServiceControllerStatus status;
                if (TryParse(line, out name, out status))
                    services.Add(new ServiceController(name, status));
            }
            return services.ToArray();
        }

        public void Stop()
        {
            string[] lines = ReadLines();
            bool found = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string name;
                ServiceControllerStatus status;
                if (TryParse(lines[i], out name, out status) && name == ServiceName)
                {
                    lines[i] = name + " " + ServiceControllerStatus.Stopped;
                    found = true;
                }
            }
            if (!found)
                throw new InvalidOperationException("Cannot stop service " + ServiceName + ": it was not found.");
            File.WriteAllLines(Environment.GetEnvironmentVariable("ZALNOFEN_SERVICES"), lines);
        }

        /// <summary>
        /// Re-reads the state from the file. When the service's line can't be read (the file is being
        /// rewritten by another program, or the line is gone) the last state read is kept.
        /// </summary>
        public void Refresh()
        {
            foreach (string line in ReadLines())
            {
                string name;
                ServiceControllerStatus status;
                if (TryParse(line, out name, out status) && name == ServiceName)
                {
                    Status = status;
                    return;
                }
            }
        }

        /// <summary>
        /// Refreshes until the service is in the desired state; throws TimeoutException after 30 s.
        /// </summary>
        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
            Refresh();
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow > giveUp)
                    throw new TimeoutException("Service " + ServiceName + " did not reach " + desiredStatus + ".");
                Thread.Sleep(250);
                Refresh();
            }
        }

        public void Dispose()
        {
        }

        private static string[] ReadLines()
        {
            string file = Environment.GetEnvironmentVariable("ZALNOFEN_SERVICES");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return new string[0];
            return File.ReadAllLines(file);
        }

        private static bool TryParse(string line, out string name, out ServiceControllerStatus status)
        {
            string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            name = fields.Length == 2 ? fields[0] : null;
            status = 0;
            return name != null
                && Enum.TryParse(fields[1], out status)
                && Enum.IsDefined(typeof(ServiceControllerStatus), fields[1]);
        }
    }
}
