// Stand-in for the suite's channel purchase (billing) service. No billing service exists here, so
// every channel is unpaid: CanLaunch/CanUpdate answer false. Only a test's own call to
// MarkPurchasedForTest marks a channel purchased, for that process only; the purchase state is
// never read from a file, a setting or a date.
using System;
using System.Collections.Generic;
using System.IO;
using PEXShared.Data;
using PEXShared.util.logging;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Purchase checks and usage tracking of the channels.
	/// </summary>
	public static class ChannelManagement
	{
		private static Logger logger = LogManager.getLogManager().getLogger("PEXShared");
		private static readonly object sync = new object();
		private static readonly HashSet<string> purchased = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private static readonly List<string> actions = new List<string>();

		private const string ActionsFileName = "ChannelActions.txt";

		#region purchase
		/// <summary>
		/// True only when the channel was purchased (unpaid channels may not open their paid screens).
		/// </summary>
		public static bool CanLaunch(string channel)
		{
			return IsPurchased(channel);
		}

		/// <summary>
		/// True only when the channel was purchased (unpaid channels may not update paid data).
		/// </summary>
		public static bool CanUpdate(string channel)
		{
			return IsPurchased(channel);
		}

		/// <summary>
		/// For tests only: marks the channel purchased in this process. Nothing in the program calls it.
		/// </summary>
		public static void MarkPurchasedForTest(string channel)
		{
			lock ( sync )
			{
				purchased.Add(channel);
			}
		}

		private static bool IsPurchased(string channel)
		{
			lock ( sync )
			{
				return channel != null && purchased.Contains(channel);
			}
		}
		#endregion

		#region tracking
		/// <summary>
		/// Records a use of the channel, e.g. OPEN_CHANNEL, in the list and the log.
		/// </summary>
		public static void TrackAction(string channel, string action)
		{
			string entry = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + channel + "\t" + action;
			lock ( sync )
			{
				actions.Add(entry);
			}
			logger.info("ChannelManagement.TrackAction " + channel + " " + action);
		}

		/// <summary>
		/// Appends the actions recorded since the last save to ChannelActions.txt in the cache folder.
		/// </summary>
		public static void SaveToCache()
		{
			List<string> pending;
			lock ( sync )
			{
				pending = new List<string>(actions);
				actions.Clear();
			}
			if ( pending.Count == 0 )
			{
				return;
			}
			try
			{
				Directory.CreateDirectory(ExpressSettings.CacheFolder);
				File.AppendAllLines(Path.Combine(ExpressSettings.CacheFolder, ActionsFileName), pending);
			}
			catch ( Exception ex )
			{
				logger.severe("ChannelManagement.SaveToCache failed: " + ex.Message);
				lock ( sync )
				{
					actions.InsertRange(0, pending);
				}
			}
		}
		#endregion
	}
}
