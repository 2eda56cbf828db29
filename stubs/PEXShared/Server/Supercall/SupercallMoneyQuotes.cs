using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Quotes for a list of stocks. Request: p1 = comma separated symbols. Reply section (delimiter
	/// "|"): start, symbols-N, then N times a "quote" token and a 15 token stock record. Each
	/// quote replaces the list's stock of the same symbol; a good reply sets DateLastUpdated.
	/// </summary>
	public abstract class SupercallMoneyQuotes : ISupportSupercall
	{
		protected string Delimiter = "|";
		protected string ProductID = "MONEY";
		protected string FeedID = "s_q";

		/// <summary>
		/// The stocks to quote and update.
		/// </summary>
		protected abstract List<StockItem> Stocks { get; }

		public abstract string GetDesc();

		public string GetCommand()
		{
			return String.Format("{0}_{1}", ProductID, FeedID);
		}

		public void ConstructURL(int id, StringBuilder sbURL)
		{
			SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
			List<StockItem> stocks = Stocks;
			for (int n = 0; n < stocks.Count; n++)
			{
				if (n > 0)
				{
					sbURL.Append(",");
				}
				sbURL.Append(Uri.EscapeDataString(stocks[n].Symbol));
			}
		}

		public bool ProcessResponse(Stream dataStream, ProxyServerBase psBase)
		{
			psBase.delimiter = this.Delimiter;
			if (!psBase.ReadStart(dataStream))
			{
				return false;
			}
			int count = 0;
			string token = psBase.ParseToken(dataStream);
			if (token.IndexOf("symbols-") == 0)
			{
				count = Utility.ParseInteger(token.Substring(8));
			}
			List<StockItem> stocks = Stocks;
			for (int n = 0; n < count; n++)
			{
				// The "quote" token in front of each record.
				psBase.ParseToken(dataStream);
				StockItem stock = new StockItem(dataStream, psBase);
				int index = stocks.FindIndex(delegate(StockItem s) { return String.Equals(s.Symbol, stock.Symbol, StringComparison.OrdinalIgnoreCase); });
				if (index >= 0)
				{
					stocks[index] = stock;
				}
			}
			MoneySettings.Instance.DateLastUpdated = DateTime.Now;
			return true;
		}
	}
}
