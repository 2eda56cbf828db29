// Stand-in for the suite's advertising service, which can't be had here. It has no ads: each member
// does the least that lets its callers run. GetNextBannerAd and GetNextMoneyAd answer null,
// AdsRefreshed is never raised, and ResetBannerAds and SaveToCache have nothing to do.
namespace PEXShared.Data
{
	/// <summary>
	/// Raised when new ads arrive from the ad service.
	/// </summary>
	public delegate void AdsRefreshedHandler(object sender);

	/// <summary>
	/// Ads for the banner and the entry list: none.
	/// </summary>
	public class AdvertisingCache
	{
		private static readonly AdvertisingCache instance = new AdvertisingCache();

		public static AdvertisingCache Instance
		{
			get { return instance; }
		}

#pragma warning disable 67
		/// <summary>
		/// New ads arrived. Never raised: no ad service delivers any.
		/// </summary>
		public event AdsRefreshedHandler AdsRefreshed;
#pragma warning restore 67

		/// <summary>
		/// Starts the banner ads again from the first: there are none.
		/// </summary>
		public static void ResetBannerAds()
		{
		}

		/// <summary>
		/// The next banner ad: none.
		/// </summary>
		public static AdvertisingItem GetNextBannerAd()
		{
			return null;
		}

		/// <summary>
		/// The next ad for the entry list: none.
		/// </summary>
		public static AdvertisingItem GetNextMoneyAd()
		{
			return null;
		}

		/// <summary>
		/// Saves what the ad service would keep: nothing.
		/// </summary>
		public static void SaveToCache()
		{
		}
	}
}
