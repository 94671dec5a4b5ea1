/// This facility is used to initialize log4net.  pid and appname are 
/// also generated from the currently running process, and stored 
/// in the global log4net context.  This facility is designed to be 
/// used from any process or library. 
using System;
using System.IO;
using log4net;
using log4net.Config;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using log4net.Core;
using log4net.Appender;

namespace TestWizard.Logging
{
    /// <summary>
    /// Sets up log4net for the process. Init should run once at startup, before loggers are used,
    /// so the pid and AppName properties are in place when the first layout reads them.
    /// </summary>
    public static class Logging
    {
        /// <summary>
        /// Used to init log4net for test programs.  A log4net
        /// configuration file is required in the current directory.
        /// 
        /// If the Assembly directory has a log4net.config file,
        /// we will use that.  If not, search in CWD.
        /// </summary>
        public static void Init()
        {
            string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string l4netConfigPath = String.Format("{0}\\{1}", assemblyDir, 
                                                   "log4net.config");
            // The assembly directory wins. The current directory is only a fallback and is not
            // checked; if neither file exists, ConfigureAndWatch still watches the missing path.
            if (!File.Exists(l4netConfigPath))
            {
                // check CWD
                String currentDir = Directory.GetCurrentDirectory();
                l4netConfigPath = String.Format("{0}\\{1}", currentDir,
                                                "log4net.config");
            }

            using (Process currentProc = Process.GetCurrentProcess())
            {
                // These go into the global context, so every logger in the process can print them
                // through a layout pattern.
                GlobalContext.Properties["pid"] = currentProc.Id;
                GlobalContext.Properties["AppName"] = currentProc.ProcessName;
            }

            // configure from file
            FileInfo configFile = new FileInfo(l4netConfigPath);
            // Watching the file reloads the configuration whenever log4net.config changes while
            // the program runs.
            XmlConfigurator.ConfigureAndWatch(configFile);

            // log
            ILog logger = LogManager.GetLogger("Startup");
            logger.InfoFormat("Starting up, log4net configured from: {0}", l4netConfigPath);
        }
    }
}

namespace TestWizard.Logging
{
    /// <summary>
    /// Appender that hands each rendered log message to the handlers registered through
    /// AddListener. The handlers are static, so every instance of this appender feeds the same
    /// listeners.
    /// </summary>
    public class InProcAppender : AppenderSkeleton
    {
        public delegate void MessageHandler(string message);
        private static object s_mutex = new object();  // lock for events

        /// <summary>
        /// Backing field of the Message event. Append reads it directly.
        /// </summary>
        private static MessageHandler m_message;
        private static event MessageHandler Message
        {
            // Compare-and-swap loop: the handler list is rebuilt and published only if no other
            // thread replaced it in the meantime; otherwise the loop retries with the newer list.
            add
            {
                MessageHandler prevHandlers;
                MessageHandler snapshot;
                do
                {
                    snapshot = m_message;
                    MessageHandler newHandlers = (MessageHandler)System.Delegate.Combine(snapshot, value);
                    prevHandlers = System.Threading.Interlocked.CompareExchange<MessageHandler>(ref m_message, newHandlers, snapshot);
                } while (prevHandlers != snapshot);
            }
            remove
            {
                MessageHandler prevHandlers;
                MessageHandler snapshot;
                do
                {
                    snapshot = m_message;
                    MessageHandler newHandlers = (MessageHandler)System.Delegate.Remove(snapshot, value);
                    prevHandlers = System.Threading.Interlocked.CompareExchange<MessageHandler>(ref m_message, newHandlers, snapshot);
                }
                while (prevHandlers != snapshot);
            } 
        }

        public static void AddListener(MessageHandler handler)
        {
            // The lock also keeps a listener from being added or removed while Append is
            // delivering a message.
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

        /// <summary>
        /// Rendering happens only when someone is listening. The handlers run while the lock is
        /// held, so a handler that blocks also blocks other appends and listener changes.
        /// </summary>
        protected override void Append(LoggingEvent loggingEvent)
        {
            lock (s_mutex)
            {
                if (m_message != null)
                {
                    string message = base.RenderLoggingEvent(loggingEvent);
                    m_message(message);
                }
            }
        }
    }
}
