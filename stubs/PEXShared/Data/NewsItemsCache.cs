using System;
using System.Collections.Generic;
using System.IO;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

namespace PEXShared.Data
{
	/// <summary>
	/// Stories per news category (e.g. MARKETS, BUSINESS, BURNS, HS), newest first. Loaded from
	/// the "money_news" cache file on first use and written back by SaveToCache. The lists hold
	/// the same NewsItem objects that GetItemsForCategory hands out, so setting ReadStory on a
	/// story opened from a list marks it read here too.
	/// </summary>
	public class NewsItemsCache : ISerializable
	{
		private const string CacheName = "money_news";

		private static NewsItemsCache _Instance;
		private static readonly object csInstance = new object();

		private Dictionary<string, List<NewsItem>> Categories = new Dictionary<string, List<NewsItem>>();

		private NewsItemsCache()
		{
		}

		public static NewsItemsCache Instance
		{
			get
			{
				lock (csInstance)
				{
					if (_Instance == null)
					{
						NewsItemsCache cache = new NewsItemsCache();
						if (!new CacheFileTool(CacheFileTool.CalcCacheFileName(CacheName)).Load(cache))
							cache.Categories.Clear();
						_Instance = cache;
					}
					return _Instance;
				}
			}
		}

		/// <summary>
		/// Adds a story from the feed to its category. A story whose Number is already there
		/// updates the cached one (see NewsItem.CopyOnEqual) instead of being added twice.
		/// </summary>
		public void AddNewsItem(NewsItem item)
		{
			lock (Categories)
			{
				List<NewsItem> list = GetList(item.Category);
				foreach (NewsItem cached in list)
				{
					if (item.CopyOnEqual(cached))
						return;
				}

				DateTime date = item.Date;
				int index = 0;
				while (index < list.Count && list[index].Date >= date)
					index++;
				list.Insert(index, item);
			}
		}

		/// <summary>
		/// The category's stories, newest first, as a new list.
		/// </summary>
		public List<NewsItem> GetItemsForCategory(string category)
		{
			lock (Categories)
			{
				return new List<NewsItem>(GetList(category));
			}
		}

		public int TotalItems(string category)
		{
			lock (Categories)
			{
				return GetList(category).Count;
			}
		}

		public int UnreadItems(string category)
		{
			lock (Categories)
			{
				return GetList(category).FindAll(delegate(NewsItem item) { return !item.ReadStory; }).Count;
			}
		}

		public void MarkAllRead(string category)
		{
			lock (Categories)
			{
				foreach (NewsItem item in GetList(category))
					item.ReadStory = true;
			}
		}

		/// <summary>
		/// Writes the cache if it was used in this process; false when not used or on failure.
		/// </summary>
		public static bool SaveToCache()
		{
			NewsItemsCache cache = _Instance;
			if (cache == null)
				return false;
			try
			{
				lock (cache.Categories)
				{
					return new CacheFileTool(CacheFileTool.CalcCacheFileName(CacheName)).Save(cache);
				}
			}
			catch (Exception ex)
			{
				Logger.global.severe("NewsItemsCache.SaveToCache: " + ex.Message);
				return false;
			}
		}

		private List<NewsItem> GetList(string category)
		{
			List<NewsItem> list;
			if (!Categories.TryGetValue(category, out list))
			{
				list = new List<NewsItem>();
				Categories[category] = list;
			}
			return list;
		}

		#region ISerializable Members
		/// <summary>
		/// Layout: category count, then per category its name, story count and stories.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Categories.Count);
			foreach (KeyValuePair<string, List<NewsItem>> pair in Categories)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value.Count);
				foreach (NewsItem item in pair.Value)
					item.Serialize(writer);
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			int categories = reader.ReadInt32();
			for (int c = 0; c < categories; c++)
			{
				List<NewsItem> list = GetList(reader.ReadString());
				int count = reader.ReadInt32();
				for (int n = 0; n < count; n++)
				{
					NewsItem item = new NewsItem();
					item.Deserialize(reader, version);
					list.Add(item);
				}
			}
			return true;
		}
		#endregion
	}
}
