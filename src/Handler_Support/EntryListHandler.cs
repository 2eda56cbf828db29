/*
 * Builds and paints the money section's entry menu, which is a STOCKS row followed by the news
 * feeds switched on in MoneySettings. The constructor fetches an ad when money ads are enabled and
 * then builds the item keys. OnDrawItem turns each key into a title, an embedded icon and, for
 * news feeds, an unread/total count from NewsItemsCache, so the keys added here must match the
 * strings its switch tests.
 */
using System.Collections.Generic;
using System.Drawing;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;

namespace Money.Handler_Support
{
	/// <summary>
	/// UI handler for managing the entry list
	/// </summary>
	class EntryListHandler : BaseListHandler
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EntryListHandler()
		{
			// AdItem is set before UpdateAvailableItems runs, because that method reads ShowAd()
			// to choose the starting index.
			GetNextAd();
			UpdateAvailableItems();
		}

		/// <summary>
		/// List the name of the handler
		/// </summary>
		/// <returns>the name of the handler</returns>
		public override string ToString()
		{
			return "EntryListHandler";
		}

		public void UpdateAvailableItems()
		{
			// The list is rebuilt from scratch, so calling this again after a settings change
			// drops feeds that were turned off, and STOCKS is always the first key.
			_Items.Clear();
			_Items.Add("STOCKS");

			if (ShowAd())
			{
				_Index = 1;
			}
			else
			{
				_Index = 0;
			}

			if (MoneySettings.Instance.MarketNews) {_Items.Add("MARKETS");}
			if (MoneySettings.Instance.BusinessNews) {_Items.Add("BUSINESS");}
			if (MoneySettings.Instance.BusinessNewsFR) {_Items.Add("BUSINESS-CA-FR");}
			if (MoneySettings.Instance.BurnsNews) {_Items.Add("BURNS");}
		}

		/// <summary>
		/// Get next ad (if applicable)
		/// </summary>
		protected override void GetNextAd()
		{
			if (ExpressSettings.ShowMoneyAds)
			{
				AdItem = AdvertisingCache.GetNextMoneyAd();
			}
		}

		/// <summary>
		/// Render the item at the specified index
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">the display rect of the item</param>
		/// <param name="ndx">the item index to render</param>
		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			Font font = Constants.FontBold;
			Image icon = null;
			StringFormat sfFar = new StringFormat();
			string Title = string.Empty;
			int count = 0;
			string name = _Items[ndx].ToString();

			switch (name)
			{
				case "QUOTES":
					Title = Money.Data.Strings.SelectedQuotes;
					icon = Utility.LoadImage("ExpressResources.Money.quotes.png");
					break;
				case "PORTFOLIO":
				case "STOCKS":
					Title = Money.Data.Strings.PortfolioTracking;
					icon = Utility.LoadImage("ExpressResources.Money.portfolio_small.png");
					break;
				case "MARKETS" :
					Title = Money.Data.Strings.MarketNews;
					icon = Utility.LoadImage("ExpressResources.Money.marketnews_small.png");
					count = NewsItemsCache.Instance.TotalItems(name);
					break;
				case "BUSINESS" :
					Title = "Business & Financial News";
					icon = Utility.LoadImage("ExpressResources.Money.business_small.png");
					count = NewsItemsCache.Instance.TotalItems(name);
					break;
				case "BUSINESS-CA-FR" :
					Title = "Nouvelles financires";
					icon = Utility.LoadImage("ExpressResources.News.canadianpress_small.png");
					count = NewsItemsCache.Instance.TotalItems(name);
					break;
				case "BURNS" :
					Title = Money.Data.Strings.ScottBurnsColumns;
					icon = Utility.LoadImage("ExpressResources.Money.scottburns_small.png");
					count = NewsItemsCache.Instance.TotalItems(name);
					break;
			}

			int imgwidth = 0;

			if (icon != null)
			{
				// The icon is centred in the row height reported for OrigNdx: a 40-pixel row with
				// a 16-pixel icon places it 12 pixels below rc.Y.
				int y = rc.Y + ((GetItemSize(OrigNdx) - icon.Height) / 2);

				Utility.DrawImageTransparent(g, icon, Configuration.ScaleX(2), y);
				imgwidth = icon.Width;
				icon.Dispose();
			}

			if (count > 0)
			{
				// Draw story count
				int unread = NewsItemsCache.Instance.UnreadItems(name);

				// When a feed has no unread stories the normal font is chosen, and that font is
				// also used for the title drawn below, so fully read feeds look lighter.
				if (unread <= 0) {font = Constants.FontNormal;}

				sfFar.Alignment = StringAlignment.Far;
				sfFar.LineAlignment = StringAlignment.Center;

				// A feed with 3 unread of 12 stories shows "(3/12)", right-aligned and vertically
				// centred in the row.
				g.DrawString(string.Format("({0}/{1})", unread, count), font, Constants.BlackBrush, rc, sfFar);
			}

			// Draw Quote name aligned with right side of image graphic
			sfFar.Alignment = StringAlignment.Near;
			sfFar.LineAlignment = StringAlignment.Center;
			// The title is moved past the icon, so a 16-pixel icon shifts it by 16 plus ScaleX(5)
			// pixels. An unmatched key draws no icon and leaves Title empty.
			rc.X += imgwidth + Configuration.ScaleX(5);

			g.DrawString(Title, font, Constants.BlackBrush, rc, sfFar);
			g.DrawLine(Constants.SeparatorLinePen,0,rc.Bottom - 1,rc.Right,rc.Bottom - 1);
			sfFar.Dispose();
		}
	}
}
