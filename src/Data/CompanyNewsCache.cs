/*
 * Keeps one shared store of news stories keyed by story number, each tagged with the symbols it
 * was fetched for. Instance creates the store on first use and fills it once from its cache file.
 * AddCompanyNewsStory writes to the store, while LoadCompanyNewsStories and GetNewsStoryFromID
 * read from it. SaveToCache writes the store back only after it has been loaded and then changed.
 * The symbols for a story are kept as one string of "*SYM|" entries and matched by substring
 * search.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PEXShared.Interfaces;
using PEXShared.util.logging;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Controls;

namespace Money.Data
{
	public class CompanyNewsCache : ISerializable
	{
		/// <summary>
		/// LoadedFromCache is set after the first load attempt, whether or not it succeeded, so the
		/// file is read at most once.
		/// </summary>
		bool LoadedFromCache = false;
		bool bDirty = false;

		private CompanyNewsCache()
		{
		}

		/// <summary>
		/// Keyed by NewsItem.Number, so the same story fetched for several symbols is held once.
		/// </summary>
		private Dictionary<string, CompanyNewsItem> Items = new Dictionary<string, CompanyNewsItem>();
		
		static CompanyNewsCache _SingleInstance;
		public static CompanyNewsCache Instance
		{
			get
			{
				if (_SingleInstance == null)
				{
					_SingleInstance = new CompanyNewsCache();
					_SingleInstance.LoadFromCache();
				}
				return _SingleInstance;
			}
		}

		protected bool LoadFromCache()
		{
			bool bRet = true;

			if (!LoadedFromCache)
			{
				Logger.global.info("CompanyNewsCache.LoadFromCache()");
				CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("money_companynews"));
				bRet = cft.Load(this);
				LoadedFromCache = true;
			}
			return bRet;
		}

		public static bool SaveToCache()
		{
			if (_SingleInstance != null)
			{
				return _SingleInstance.InternalSaveToCache();
			}
			return false;
		}

		protected bool InternalSaveToCache()
		{
			bool bRet = false;

			// Saves are skipped until a load has run and something changed; a failed save leaves
			// bDirty set so the next call tries again.
			if (LoadedFromCache && bDirty)
			{
				Logger.global.info("CompanyNewsCache.InternalSaveToCache()");
				CacheFileTool cft = new CacheFileTool(CacheFileTool.CalcCacheFileName("money_companynews"));
				bRet = cft.Save(this);
				bDirty = !bRet;
			}
			return bRet;
		}
		
		public List<NewsItem> LoadCompanyNewsStories(string symbol)
		{
			List<NewsItem> stories = new List<NewsItem>();
			// The delimiters stop partial matches: "*AB|" is not found in "*ABC|".
			String checkSymbol = "*" + symbol + "|";
			foreach (CompanyNewsItem item in Items.Values)
			{
				if (item.Symbols.IndexOf(checkSymbol) != -1)
				{
					stories.Add(item.Story);
				}
			}
			return stories;
		}

		public void AddCompanyNewsStory(string symbol, NewsItem story)
		{
			bDirty = true;

			if (Items.ContainsKey(story.Number))
			{
				CompanyNewsItem item = Items[story.Number];
				story.CopyOnEqual(item.Story);
				string newSymbol = "*" + symbol + "|";
				// A symbol is appended only once, e.g. "*IBM|" plus MSFT gives "*IBM|*MSFT|",
				// while adding IBM again leaves it unchanged.
				if (item.Symbols.IndexOf(newSymbol) == -1)
				{
					item.Symbols = item.Symbols + newSymbol;
				}
			}
			else
			{
				CompanyNewsItem item = new CompanyNewsItem();
				if (item != null)
				{
					string newSymbol = "*" + symbol + "|";
					item.Story = story;
					item.Symbols = newSymbol;
					Items.Add(story.Number, item);
				}
			}
		}

		public bool Serialize(BinaryWriter writer)
		{
			bool bRet = true;

			// Written as a count, then for each item its symbols string followed by the story's
			// own serialized form; Deserialize reads back in the same order.
			writer.Write(Items.Count);
			foreach (CompanyNewsItem item in Items.Values)
			{
				writer.Write(item.Symbols);
				item.Story.Serialize(writer);
			}
			return bRet;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			int count = reader.ReadInt32();
			for (int n = 0; n < count; n++)
			{
				CompanyNewsItem item = new CompanyNewsItem();
				
				item.Symbols = reader.ReadString();
				item.Story = new NewsItem();
				item.Story.Deserialize(reader, version);
				try
				{
					// The indexer is used so a repeated story number replaces the earlier entry
					// instead of throwing.
					Items[item.Story.Number] = item;
				}
				catch
				{
					Logger.global.severe("CompanyNewsCache.Deserialize exception");
				}
			}
			return true;
		}


		public NewsItem GetNewsStoryFromID(string ID)
		{
			NewsItem item = null;
			// Returns null when no story has that ID.
			if (Items.ContainsKey(ID))
			{
				item = Items[ID].Story;
			}
			return item;
		}
	}
}
