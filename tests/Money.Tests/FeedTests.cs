using System;
using System.Collections.Generic;
using System.Linq;
using Money.Data;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Server.Supercall;
using Xunit;

namespace Money.Tests
{
	/// <summary>
	/// The program's feed requests against the feed stand-in (issue 4).
	/// </summary>
	public class FeedTests
	{
		private static string[] Numbers(string symbol)
		{
			return CompanyNewsCache.Instance.LoadCompanyNewsStories(symbol).Select(s => s.Number).OrderBy(n => n).ToArray();
		}

		private static SupercallProxyServer Supercall(params ISupportSupercall[] items)
		{
			SupercallProxyServer server = new SupercallProxyServer();
			server.Items.AddRange(items);
			return server;
		}

		[Fact]
		public void CompanyNewsForTwoSymbolsLandsUnderEach()
		{
			TestEnv.Fresh();
			SupercallProxyServer server = Supercall(new SupercallMoneyCompanyNews("IBM,MSFT"));
			Assert.True(server.Process(false));
			Assert.True(server.ProcessResponse());

			Assert.Equal(new[] { "7001", "7002", "7004" }, Numbers("IBM"));
			Assert.Equal(new[] { "7003", "7004" }, Numbers("MSFT"));
			NewsItem story = CompanyNewsCache.Instance.GetNewsStoryFromID("7002");
			Assert.Equal("IBM unveils faster server chip", story.Title);
			Assert.Equal("IBM unveiled a server chip that runs twice as fast as its predecessor.", story.Story);
			Assert.True(story.Summary);
			Assert.Equal('Y', story.HasImage);
			Assert.Equal(new DateTime(2007, 6, 13, 10, 0, 0), story.Date);
		}

		[Fact]
		public void PortfolioProxyServerUpdatesPositions()
		{
			TestEnv.Fresh();
			Portfolio p = new Portfolio();
			p.AddTransaction(new TransactionItem { TxnID = 1, Symbol = "IBM", TxnShares = 10, AvailableShares = 10, Price = 100, Commission = 5 });
			p.AddTransaction(new TransactionItem { TxnID = 2, Type = TransactionItem.TransactionType.CashIn, Amount = 500 });
			PortfolioProxyServer server = new PortfolioProxyServer(p);
			Assert.True(server.Process(false));
			Assert.True(server.ProcessResponse());

			Position ibm = p.FindPosition("IBM");
			Assert.Equal(105.90, ibm.Last, 6);
			Assert.Equal(1.30, ibm.Change, 6);
			Assert.Equal(0.0124, ibm.PctDayChange, 6);
			Assert.Equal("06/15/2007", ibm.LastDate);
			Assert.Equal(2, p.AllPositions.Count);
			Assert.Equal(-505, p.FindPosition("$$CASH").HoldingsValue, 6);
			Assert.Equal(554, p.TotalValue, 6);
		}

		[Fact]
		public void OneSupercallServesEachItemInOrderAndMarksUnknownSymbols()
		{
			TestEnv.Fresh();
			MoneySettings s = MoneySettings.Instance;
			s.Items = new List<StockItem> { new StockItem("IBM"), new StockItem("ZZZZ") };
			Assert.True(s.StocksNeedUpdate);
			SupercallProxyServer server = Supercall(new SupercallMoneyStocks(), new SupercallMoneyCompanyNews("DIS,AAPL"));
			Assert.True(server.Process(false));
			Assert.True(server.ProcessResponse());

			Assert.Equal("International Business Machines", s.Items[0].Company);
			Assert.Equal(6020300, s.Items[0].Volume);
			Assert.True(s.Items[0].HasData());
			Assert.False(s.Items[1].IsValidSymbol);
			Assert.False(s.StocksNeedUpdate);
			Assert.Empty(Numbers("DIS"));
			Assert.Equal(new[] { "7005" }, Numbers("AAPL"));
		}

		[Fact]
		public void ErrorRepliesAndUnreachableFeedReturnFalse()
		{
			TestEnv.Fresh();
			PortfolioProxyServer empty = new PortfolioProxyServer(new Portfolio());
			Assert.True(empty.Process(false));
			Assert.False(empty.ProcessResponse());
			Assert.Equal("no symbols", empty.ErrorMessage);

			SupercallProxyServer news = Supercall(new SupercallMoneyCompanyNews(""));
			Assert.True(news.Process(false));
			Assert.False(news.ProcessResponse());

			string address = ExpressSettings.FeedAddress;
			try
			{
				ExpressSettings.FeedAddress = "http://127.0.0.1:1/";
				Assert.False(news.Process(false));
				Assert.NotEmpty(news.ErrorMessage);
				Assert.False(news.ProcessResponse());
			}
			finally
			{
				ExpressSettings.FeedAddress = address;
			}
		}
	}
}
