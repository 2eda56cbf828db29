using System;
using System.IO;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

namespace PEXShared.Data
{
	/// <summary>
	/// Settings shared by every channel. Language and the three display switches persist in the
	/// "express_settings" cache file, loaded on first use. FeedAddress, CacheFolder and
	/// MailAccounts come from environment variables on first use and may be set by code.
	/// </summary>
	public class ExpressSettings : ISerializable
	{
		#region Environment-backed settings
		private static string _FeedAddress;
		private static string _CacheFolder;
		private static string _MailAccounts;

		/// <summary>
		/// Base address of the quote and news feed (env PEX_FEED_URL).
		/// </summary>
		public static string FeedAddress
		{
			get
			{
				if (_FeedAddress == null)
					_FeedAddress = FromEnvironment("PEX_FEED_URL", "http://127.0.0.1:8088/");
				return _FeedAddress;
			}
			set { _FeedAddress = value; }
		}

		/// <summary>
		/// Folder of the caches, settings, logs and mail outbox (env PEX_CACHE_DIR).
		/// </summary>
		public static string CacheFolder
		{
			get
			{
				if (_CacheFolder == null)
					_CacheFolder = FromEnvironment("PEX_CACHE_DIR", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PEXMoney"));
				return _CacheFolder;
			}
			set { _CacheFolder = value; }
		}

		/// <summary>
		/// Comma-separated mail account names (env PEX_MAIL_ACCOUNTS); empty when there is none.
		/// </summary>
		public static string MailAccounts
		{
			get
			{
				if (_MailAccounts == null)
					_MailAccounts = FromEnvironment("PEX_MAIL_ACCOUNTS", string.Empty);
				return _MailAccounts;
			}
			set { _MailAccounts = value; }
		}

		private static string FromEnvironment(string name, string defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? defaultValue : value;
		}
		#endregion

		#region Persisted settings
		private const string CacheName = "express_settings";

		private static ExpressSettings _Instance;
		private static readonly object csInstance = new object();

		private string language = "en";
		private bool showToolbar = true;
		private bool showBannerAds = true;
		private bool showMoneyAds = true;

		private ExpressSettings()
		{
		}

		private static ExpressSettings Instance
		{
			get
			{
				lock (csInstance)
				{
					if (_Instance == null)
					{
						_Instance = new ExpressSettings();
						new CacheFileTool(CacheFileTool.CalcCacheFileName(CacheName)).Load(_Instance);
					}
					return _Instance;
				}
			}
		}

		/// <summary>
		/// Language of the text resources, such as "en".
		/// </summary>
		public static string Language
		{
			get { return Instance.language; }
		}

		public static bool ShowToolbar
		{
			get { return Instance.showToolbar; }
			set { Instance.showToolbar = value; }
		}

		public static bool ShowBannerAds
		{
			get { return Instance.showBannerAds; }
			set { Instance.showBannerAds = value; }
		}

		public static bool ShowMoneyAds
		{
			get { return Instance.showMoneyAds; }
		}

		/// <summary>
		/// Writes the persisted settings; false when the write failed.
		/// </summary>
		public static bool SaveToCache()
		{
			try
			{
				return new CacheFileTool(CacheFileTool.CalcCacheFileName(CacheName)).Save(Instance);
			}
			catch (Exception ex)
			{
				Logger.global.severe("ExpressSettings.SaveToCache: " + ex.Message);
				return false;
			}
		}
		#endregion

		#region ISerializable Members
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(language);
			writer.Write(showToolbar);
			writer.Write(showBannerAds);
			writer.Write(showMoneyAds);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			language = reader.ReadString();
			showToolbar = reader.ReadBoolean();
			showBannerAds = reader.ReadBoolean();
			showMoneyAds = reader.ReadBoolean();
			return true;
		}
		#endregion
	}
}
