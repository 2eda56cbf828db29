using System.Collections.Generic;

namespace PEXShared.util.logging
{
	/// <summary>
	/// Hands out one Logger per name.
	/// </summary>
	public class LogManager
	{
		private static readonly LogManager manager = new LogManager();
		private Dictionary<string, Logger> loggers = new Dictionary<string, Logger>();

		private LogManager()
		{
		}

		public static LogManager getLogManager()
		{
			return manager;
		}

		public Logger getLogger(string name)
		{
			lock (loggers)
			{
				Logger logger;
				if (!loggers.TryGetValue(name, out logger))
				{
					logger = new Logger(name);
					loggers[name] = logger;
				}
				return logger;
			}
		}
	}
}
