using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

namespace PEXShared.Data
{
	/// <summary>
	/// The money channel's settings and quotes: the saved symbols (Items), the market indices,
	/// the news and update switches and the time of the last update. Loaded from the
	/// "money_settings" cache file on first use; without a cache, Items starts with the
	/// program's Money.Data.Strings.InitialSymbols and Indicies with DefaultIndicies.
	/// </summary>
	public class MoneySettings : ISerializable
	{
		/// <summary>
		/// Age after which quotes count as stale (the feed's quotes are 20 minutes late).
		/// </summary>
		private static readonly TimeSpan StaleAfter = TimeSpan.FromMinutes(20);

		/// <summary>
		/// Indices of the ticker before the first saved settings: Dow, Nasdaq, S&amp;P 500.
		/// </summary>
		private static readonly string[] DefaultIndicies = { "^DJI", "^IXIC", "^GSPC" };

		private const string CacheName = "money_settings";

		private static MoneySettings _Instance;
		private static readonly object csInstance = new object();

		#region Public Members
		public List<StockItem> Items = new List<StockItem>();
		public List<StockItem> Indicies = new List<StockItem>();
		public bool MarketNews = true;
		public bool BusinessNews = true;
		public bool BusinessNewsFR = false;
		public bool BurnsNews = true;
		/// <summary>
		/// "Automatically update Portfolio Tracking": opening the stock list updates stale quotes.
		/// </summary>
		public bool AutoUpdatePortfolio = true;
		public DateTime DateLastUpdated = DateTime.MinValue;
		#endregion

		private MoneySettings()
		{
		}

		public static MoneySettings Instance
		{
			get
			{
				lock (csInstance)
				{
					if (_Instance == null)
					{
						MoneySettings settings = new MoneySettings();
						if (!new CacheFileTool(CacheFileTool.CalcCacheFileName(CacheName)).Load(settings))
						{
							settings = new MoneySettings();
							settings.AddInitialSymbols();
							foreach (string symbol in DefaultIndicies)
								settings.Indicies.Add(new StockItem(symbol));
						}
						_Instance = settings;
					}
					return _Instance;
				}
			}
		}

		/// <summary>
		/// Whether opening the stock list should update first: AutoUpdatePortfolio is on, there
		/// are symbols, and the last update is older than StaleAfter or a valid symbol still has
		/// no quote.
		/// </summary>
		public bool StocksNeedUpdate
		{
			get
			{
				if (!AutoUpdatePortfolio || Items.Count == 0)
					return false;
				if (DateTime.Now - DateLastUpdated > StaleAfter)
					return true;
				return Items.Exists(delegate(StockItem item) { return item.IsValidSymbol && !item.HasData(); });
			}
		}

		/// <summary>
		/// The saved symbols joined by commas, e.g. "AAPL,IBM".
		/// </summary>
		public string GetSymbolList()
		{
			StringBuilder sb = new StringBuilder();
			foreach (StockItem item in Items)
			{
				if (sb.Length > 0)
					sb.Append(",");
				sb.Append(item.Symbol);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Whether symbol is saved, ignoring case.
		/// </summary>
		public bool StockItemExists(string symbol)
		{
			return Items.Contains(new StockItem(symbol));
		}

		/// <summary>
		/// Writes the settings if they were used in this process; false when not used or on
		/// failure.
		/// </summary>
		public static bool SaveToCache()
		{
			MoneySettings settings = _Instance;
			if (settings == null)
				return false;
			try
			{
				return new CacheFileTool(CacheFileTool.CalcCacheFileName(CacheName)).Save(settings);
			}
			catch (Exception ex)
			{
				Logger.global.severe("MoneySettings.SaveToCache: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Fills Items from Money.Data.Strings.InitialSymbols, found by reflection because the
		/// library cannot reference the program's assembly.
		/// </summary>
		private void AddInitialSymbols()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type strings = assembly.GetType("Money.Data.Strings");
				PropertyInfo property = (strings != null) ? strings.GetProperty("InitialSymbols", BindingFlags.Public | BindingFlags.Static) : null;
				if (property != null)
				{
					string symbols = (string) property.GetValue(null, null);
					foreach (string symbol in symbols.Split(','))
					{
						if (symbol.Trim().Length > 0)
							Items.Add(new StockItem(symbol.Trim()));
					}
					return;
				}
			}
			Logger.global.severe("MoneySettings: Money.Data.Strings.InitialSymbols not found");
		}

		#region ISerializable Members
		/// <summary>
		/// Layout: Items and Indicies (each a count then the items), the five switches in
		/// declaration order, then DateLastUpdated as ticks.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			WriteList(writer, Items);
			WriteList(writer, Indicies);
			writer.Write(MarketNews);
			writer.Write(BusinessNews);
			writer.Write(BusinessNewsFR);
			writer.Write(BurnsNews);
			writer.Write(AutoUpdatePortfolio);
			writer.Write(DateLastUpdated.Ticks);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			Items = ReadList(reader, version);
			Indicies = ReadList(reader, version);
			MarketNews = reader.ReadBoolean();
			BusinessNews = reader.ReadBoolean();
			BusinessNewsFR = reader.ReadBoolean();
			BurnsNews = reader.ReadBoolean();
			AutoUpdatePortfolio = reader.ReadBoolean();
			DateLastUpdated = new DateTime(reader.ReadInt64());
			return true;
		}

		private static void WriteList(BinaryWriter writer, List<StockItem> list)
		{
			writer.Write(list.Count);
			foreach (StockItem item in list)
				item.Serialize(writer);
		}

		private static List<StockItem> ReadList(BinaryReader reader, string version)
		{
			int count = reader.ReadInt32();
			List<StockItem> list = new List<StockItem>();
			for (int n = 0; n < count; n++)
				list.Add(new StockItem(reader, version));
			return list;
		}
		#endregion
	}
}
