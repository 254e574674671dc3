// log4net liest seine Einstellungen einmal beim Start aus der .config des Programms
[assembly: log4net.Config.XmlConfigurator(Watch = false)]
