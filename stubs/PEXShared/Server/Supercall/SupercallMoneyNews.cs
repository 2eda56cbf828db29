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
	/// Story summaries of one or more news categories, stored in NewsItemsCache.
	/// Request: p1 = comma separated categories, p2 = most stories per category. Reply section
	/// (delimiter "!@~"): start, then per category: its name, the story count, a time token, and
	/// per story: a "story" token, title, summary, number, image flag, video flag, timestamp.
	/// </summary>
	public abstract class SupercallMoneyNews : ISupportSupercall
	{
		protected string Delimiter = "!@~";
		protected string ProductID = "NEWS";
		protected string FeedID = "n_cat";
		protected const int MaxStories = 10;
		protected string[] Categories;

		protected SupercallMoneyNews(params string[] categories)
		{
			Categories = categories;
		}

		public abstract string GetDesc();

		public string GetCommand()
		{
			return String.Format("{0}_{1}", ProductID, FeedID);
		}

		public void ConstructURL(int id, StringBuilder sbURL)
		{
			SupercallProxyServer.SupercallURLElement(ProductID, id, 1, sbURL);
			sbURL.Append(String.Join(",", Categories));
			SupercallProxyServer.SupercallURLElement(ProductID, id, 2, sbURL);
			sbURL.Append(MaxStories);
		}

		public bool ProcessResponse(Stream dataStream, ProxyServerBase psBase)
		{
			psBase.delimiter = this.Delimiter;
			if (!psBase.ReadStart(dataStream))
			{
				return false;
			}
			for (int categoryIndex = 0; categoryIndex < Categories.Length; categoryIndex++)
			{
				string category = psBase.ParseToken(dataStream);
				int howmany = Utility.ParseInteger(psBase.ParseToken(dataStream));
				// The time of the answer, not kept.
				psBase.ParseToken(dataStream);
				for (int n = 0; n < howmany; n++)
				{
					// The "story" token in front of each story.
					psBase.ParseToken(dataStream);
					NewsItem item = new NewsItem();
					item.Category = category;
					item.Title = psBase.ParseToken(dataStream);
					item.Story = psBase.ParseToken(dataStream);
					item.Number = psBase.ParseToken(dataStream);
					item.Summary = true;
					string token = psBase.ParseToken(dataStream);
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
					NewsItemsCache.Instance.AddNewsItem(item);
				}
			}
			return true;
		}
	}
}
