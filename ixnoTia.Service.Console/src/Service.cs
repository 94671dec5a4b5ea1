using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net;
using Microsoft.Win32;

namespace ixnoTia.Service.Impl
{
    /// <summary>
    /// The service that hosts the authentication plugins found in its plugin directories. The
    /// plugins are loaded into an application domain of their own, so that Stop can release them.
    /// </summary>
    public class Service
    {
        public static readonly string ROOT_KEY = "SOFTWARE\\ZalnofenGINA";

        private static ILog m_logger = LogManager.GetLogger("ixnoTia.Service");

        private AppDomain m_pluginDomain;
        private List<string> m_plugins = new List<string>();

        /// <summary>
        /// The folders listed in the ZalnofenGINA setting PluginDirectories, else the Plugins
        /// folder beside the exe.
        /// </summary>
        public string[] PluginDirectories
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ROOT_KEY))
                {
                    string[] dirs = key == null ? null : key.GetValue("PluginDirectories") as string[];
                    if (dirs != null)
                        return dirs;
                }
                return new string[] { Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Plugins") };
            }
        }

        public void Start()
        {
            m_pluginDomain = AppDomain.CreateDomain("ixnoTia.Plugins");
            PluginLoader loader = (PluginLoader)m_pluginDomain.CreateInstanceFromAndUnwrap(
                typeof(PluginLoader).Assembly.Location, typeof(PluginLoader).FullName);

            foreach (string dir in PluginDirectories)
            {
                if (!Directory.Exists(dir))
                {
                    m_logger.WarnFormat("Plugin directory {0} does not exist", dir);
                    continue;
                }
                foreach (string file in Directory.GetFiles(dir, "*.dll"))
                {
                    try
                    {
                        m_plugins.Add(loader.Load(file));
                        m_logger.InfoFormat("Loaded plugin {0} from {1}", m_plugins[m_plugins.Count - 1], file);
                    }
                    catch (Exception ex)
                    {
                        m_logger.ErrorFormat("Unable to load plugin {0}: {1}", file, ex.Message);
                    }
                }
            }
            m_logger.InfoFormat("Service started with {0} plugin(s)", m_plugins.Count);
        }

        public void Stop()
        {
            if (m_pluginDomain != null)
            {
                AppDomain.Unload(m_pluginDomain);
                m_pluginDomain = null;
            }
            m_logger.InfoFormat("Service stopped, released {0} plugin(s)", m_plugins.Count);
            m_plugins.Clear();
        }

        private class PluginLoader : MarshalByRefObject
        {
            public string Load(string path)
            {
                return Assembly.LoadFrom(path).FullName;
            }
        }
    }
}
