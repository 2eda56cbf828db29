/*
 * Builds a server request for news on one or more comma-separated symbols. It parses the delimited
 * reply into NewsItem summaries, which it stores in CompanyNewsCache. ConstructURL writes four
 * numbered parameters in order. ProcessResponse then expects one category block for each symbol
 * counted in the constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Server.Supercall;

namespace Money.Data
{
	public class SupercallMoneyCompanyNews : ISupportSupercall
	{
		protected string Delimiter = "!@~";

		protected string ProductID = "NEWS";
		protected string FeedID = "n_apf";
		protected string Symbol = String.Empty;
		protected int Categories;

		public SupercallMoneyCompanyNews(string symbol )
		{
			Symbol = symbol;
			string[] symbols = symbol.Split( ',' );
			// One category block per symbol is expected back, e.g. "IBM,MSFT" gives 2.
			Categories = symbols.Length;
		}

		public string GetDesc()
		{
			return "Money Company News";
		}

		public string GetCommand()
		{
			return String.Format("{0}_{1}", ProductID, FeedID);
		}

		public void ConstructURL(int id, StringBuilder sbURL)
		{
			// Each numbered element marker is written just before its value, 1 through 4.
			SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
			ConstructP1(sbURL);
			SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
			ConstructP2(sbURL);
			SupercallProxyServer.SupercallURLElement(ProductID, id, 3, sbURL);
			ConstructP3(sbURL);
			SupercallProxyServer.SupercallURLElement(ProductID, id, 4, sbURL);
			ConstructP4(sbURL);
		}

		protected void ConstructP1(StringBuilder sbURL)
		{
			sbURL.Append("s");
		}

		protected void ConstructP2(StringBuilder sbURL)
		{
			sbURL.Append(Symbol);
		}

		protected void ConstructP3(StringBuilder sbURL)
		{
			sbURL.Append(10);
		}

		protected void ConstructP4(StringBuilder sbURL)
		{
			sbURL.Append("stock_news");
		}

		public bool ProcessResponse(Stream dataStream, PEXShared.Server.ProxyServerBase psBase)
		{
			// The delimiter must be set before the first ParseToken call, because tokens are split
			// on it.
			psBase.delimiter = this.Delimiter;

			String token = psBase.ParseToken(dataStream);
			if (token.IndexOf("error") >= 0)
			{
				Utility.HandleInvalidLogin(token, psBase);
				return false;
			}

			if (token.IndexOf("start") >= 0)
			{
				// Per category the reply holds a name, a story count and one skipped token. Per
				// story it holds a skipped token, then title, text, number, image flag, video flag
				// and timestamp.
				for (int categoryIndex = 0; categoryIndex < this.Categories; categoryIndex++)
				{
					String category = psBase.ParseToken(dataStream);
					int howmany = Utility.ParseInteger(psBase.ParseToken(dataStream));
					token = psBase.ParseToken(dataStream);
					
					for (int n = 0; n < howmany; n++)
					{
						NewsItem item = new NewsItem();
						token = psBase.ParseToken(dataStream);
						// The category token is also the symbol under which the story is filed in
						// the cache.
						item.Category = category;
						item.Title = psBase.ParseToken(dataStream);
						item.Story = psBase.ParseToken(dataStream);
						item.Number = psBase.ParseToken(dataStream);

						// flag that we only have a summary here....
						item.Summary = true;
						token = psBase.ParseToken(dataStream);
						// Only the first character of each flag is kept; an empty token leaves the
						// item's default.
						if (token.Length > 0)
						{
							item.HasImage = token[0];
						}
						token = psBase.ParseToken(dataStream);
						if (token.Length > 0)
						{
							item.HasVideo = token[0];
						}
						item.Timestamp = psBase.ParseToken(dataStream);
						// update the cache
						CompanyNewsCache.Instance.AddCompanyNewsStory(category, item);
					}
				}
			}
			return true;
		}
	}
}
