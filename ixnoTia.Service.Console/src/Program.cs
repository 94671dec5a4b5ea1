/*
 * Hosts the service in a console window: it creates the service, logs its plugin directories at
 * debug level, starts it, and stops it after a key press.
 */
using System;
using log4net;
using ixnoTia.Service.Impl;

namespace ixnoTia.Service.Console
{
    class Program
    {
        static void Main(string[] args)
        {
            ILog logger = LogManager.GetLogger("ixnoTia.Console");
            ixnoTia.Service.Impl.Service service = new ixnoTia.Service.Impl.Service();

            logger.DebugFormat("Service created, using plugin directories: ");
            foreach (string dir in service.PluginDirectories)
            {
                logger.DebugFormat("  {0}", dir);
            }

            service.Start();
            System.Console.WriteLine("Any key to stop...");
            // Blocks the main thread so the service keeps running until a key is pressed.
            System.Console.ReadKey();
            service.Stop();
        }
    }
}
