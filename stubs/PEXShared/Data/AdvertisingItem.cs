// Stand-in for an ad of the suite's advertising service. With no ad service the only items are the
// ones the program makes itself (the banner's update line): they have no ad to open or count.
using PEXShared.Interfaces;

namespace PEXShared.Data
{
	/// <summary>
	/// One ticker line of the banner or one ad of the entry list.
	/// </summary>
	public class AdvertisingItem : ISupportGetTickerText
	{
		/// <summary>
		/// The text shown for the ad.
		/// </summary>
		public string adText = string.Empty;

		public string GetTickerText()
		{
			return adText;
		}

		/// <summary>
		/// Called when the ad is clicked. bActioned tells whether the ad opened something (the caller
		/// then leaves the channel); there is no ad service to open, so it stays false.
		/// </summary>
		public void Action(out bool bActioned)
		{
			bActioned = false;
		}

		/// <summary>
		/// Counts one showing of the ad: there is no ad service to count it for.
		/// </summary>
		public void Impression()
		{
		}
	}
}
