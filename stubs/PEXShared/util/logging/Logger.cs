using System;
using System.IO;
using PEXShared.Data;

namespace PEXShared.util.logging
{
	/// <summary>
	/// A named logger that appends timestamped lines to the log file, "express.log" in the
	/// cache folder. Obtain one from LogManager.getLogManager().getLogger(name), or use global.
	/// </summary>
	public class Logger
	{
		private static readonly object csFile = new object();

		public static readonly Logger global = new Logger("global");

		private string name;

		internal Logger(string name)
		{
			this.name = name;
		}

		public void info(string message)
		{
			Write("INFO", message);
		}

		public void severe(string message)
		{
			Write("SEVERE", message);
		}

		/// <summary>
		/// Logging never throws: a line that cannot be written is dropped.
		/// </summary>
		private void Write(string level, string message)
		{
			try
			{
				string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}{4}", DateTime.Now, level, name, message, Environment.NewLine);
				lock (csFile)
				{
					Directory.CreateDirectory(ExpressSettings.CacheFolder);
					File.AppendAllText(Path.Combine(ExpressSettings.CacheFolder, "express.log"), line);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
