// Stand-in for the suite's advertising service. No ad service exists here: the cache holds no ads,
// so GetNextBannerAd and GetNextMoneyAd return null and AdsRefreshed is never raised. It still
// counts the impressions of the items the program shows (its own banner line) and saves them.
using System;
using System.Collections.Generic;
using System.IO;
using PEXShared.util.logging;

namespace PEXShared.Data
{
	/// <summary>
	/// Raised when new ads arrive from the ad service.
	/// </summary>
	public delegate void AdsRefreshedHandler(object sender);

	/// <summary>
	/// Ads for the banner and the entry list, served in turn.
	/// </summary>
	public class AdvertisingCache
	{
		private static Logger logger = LogManager.getLogManager().getLogger("PEXShared");
		private static readonly AdvertisingCache instance = new AdvertisingCache();
		private const string ImpressionsFileName = "AdImpressions.txt";

		/// <summary>
		/// Ads delivered by the ad service: none, as there is no ad service.
		/// </summary>
		private readonly List<AdvertisingItem> ads = new List<AdvertisingItem>();
		private readonly Dictionary<string, int> impressions = new Dictionary<string, int>();
		private int bannerIndex;
		private int moneyIndex;

		public static AdvertisingCache Instance
		{
			get { return instance; }
		}

#pragma warning disable 67
		/// <summary>
		/// New ads arrived. Never raised here: no ad service delivers any.
		/// </summary>
		public event AdsRefreshedHandler AdsRefreshed;
#pragma warning restore 67

		#region serving
		/// <summary>
		/// Starts the banner walk again from the first ad.
		/// </summary>
		public static void ResetBannerAds()
		{
			lock ( instance )
			{
				instance.bannerIndex = 0;
			}
		}

		/// <summary>
		/// The next banner ad since ResetBannerAds, or null when all were given.
		/// </summary>
		public static AdvertisingItem GetNextBannerAd()
		{
			lock ( instance )
			{
				if ( instance.bannerIndex < instance.ads.Count )
				{
					return instance.ads[instance.bannerIndex++];
				}
				return null;
			}
		}

		/// <summary>
		/// The next ad for the entry list, in turn, or null when there are none.
		/// </summary>
		public static AdvertisingItem GetNextMoneyAd()
		{
			lock ( instance )
			{
				if ( instance.ads.Count == 0 )
				{
					return null;
				}
				AdvertisingItem item = instance.ads[instance.moneyIndex % instance.ads.Count];
				instance.moneyIndex++;
				return item;
			}
		}
		#endregion

		#region impressions
		internal static void CountImpression(string text)
		{
			lock ( instance )
			{
				int count;
				instance.impressions.TryGetValue(text, out count);
				instance.impressions[text] = count + 1;
			}
		}

		/// <summary>
		/// Writes the impression counts (count, tab, ad text per line) to AdImpressions.txt in the cache folder.
		/// </summary>
		public static void SaveToCache()
		{
			List<string> lines = new List<string>();
			lock ( instance )
			{
				foreach ( KeyValuePair<string, int> pair in instance.impressions )
				{
					lines.Add(pair.Value + "\t" + pair.Key);
				}
			}
			try
			{
				Directory.CreateDirectory(ExpressSettings.CacheFolder);
				File.WriteAllLines(Path.Combine(ExpressSettings.CacheFolder, ImpressionsFileName), lines);
			}
			catch ( Exception ex )
			{
				logger.severe("AdvertisingCache.SaveToCache failed: " + ex.Message);
			}
		}
		#endregion
	}
}
