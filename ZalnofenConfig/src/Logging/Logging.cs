/*
 * Routes log4net output to code in the same process and sets log4net up at startup. InProcAppender
 * keeps one static multicast delegate shared by all its instances. Listeners join or leave through
 * AddListener and RemoveListener, and Append renders each event with the configured layout and
 * passes the string to every listener. Logging.Init looks for log4net.config beside the executing
 * assembly and falls back to the working directory. It publishes the process id and name as global
 * properties, then loads the file and keeps watching it for changes.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZalnofenConfig.Logging
{
    public class InProcAppender : AppenderSkeleton
    {
        public delegate void MessageHandler(string message);

        /// <summary>
        /// Combined handler of every listener, or null when none is registered.
        /// </summary>
        private static volatile MessageHandler m_message;

        static object s_mutex = new Object();

        private static event MessageHandler Message
        {
            // Compare-and-swap loop: if another thread replaced m_message after the snapshot was
            // taken, the exchange fails and the combine is retried on the new value, so no
            // addition is lost.
            add { MessageHandler snapshot, deleg = m_message;
                do
                {
                    snapshot = deleg;
                    var newDeleg = (MessageHandler)Delegate.Combine(snapshot, value);
                    deleg = System.Threading.Interlocked.CompareExchange(ref m_message, newDeleg, snapshot);
                } while (deleg != snapshot);
            }
            // Same retry loop for removal; removing the last handler sets m_message back to null,
            // which makes Append skip rendering.
            remove { MessageHandler snapshot, deleg = m_message;
                do
                {
                    snapshot = deleg;
                    var newDeleg = (MessageHandler)Delegate.Remove(snapshot, value);
                    deleg = System.Threading.Interlocked.CompareExchange(ref m_message, newDeleg, snapshot);
                } while (deleg != snapshot);
            }
        }

        public static void AddListener(MessageHandler handler)
        {
            lock (s_mutex)
            {
                Message += handler;
            }
        }

        public static void RemoveListener(MessageHandler handler)
        {
            lock (s_mutex)
            {
                Message -= handler;
            }
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            string message;
            // Holding s_mutex keeps listeners from being added or removed while a message is
            // delivered; handlers run on the logging thread inside this lock.
            lock (s_mutex)
            {
                if (m_message == null) return;
                // Render the LoggingEvent with the configured layout.
                message = RenderLoggingEvent(loggingEvent);
                // Pass the resulting string to the listeners.
                m_message(message);
            }
         }
    }

    public static class Logging
    {
        public static void Init()
        {
            // Obtain the directory of the executable
            string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string filePath = string.Format("{0}\\{1}", path, "log4net.config");

            // If the file did not exist in the executable's directory, look in the current directory
            if (!File.Exists(filePath))
            {
                string currentDirectory = System.IO.Directory.GetCurrentDirectory();
                filePath = string.Format("{0}\\{1}", currentDirectory, "log4net.config");
            }

            using (var currentProcess = System.Diagnostics.Process.GetCurrentProcess())
            {
                log4net.GlobalContext.Properties["pid"] = currentProcess.Id;
                log4net.GlobalContext.Properties["AppName"] =
                        currentProcess.ProcessName;
            }

            log4net.Config.XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(filePath));
            var logger = LogManager.GetLogger("Startup");
            logger.InfoFormat("Starting up, log4net configured from: {0}", filePath);
        }
    }
}
