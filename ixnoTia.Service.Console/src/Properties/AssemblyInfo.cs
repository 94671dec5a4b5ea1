// log4net reads its configuration from the App.config when Program asks for its first logger.
[assembly: log4net.Config.XmlConfigurator]
