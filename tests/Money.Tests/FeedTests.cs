using System.Collections.Generic;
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
		private static SupercallProxyServer Supercall(params ISupportSupercall[] items)
		{
			SupercallProxyServer server = new SupercallProxyServer();
			server.Items.AddRange(items);
			return server;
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
			Assert.Empty(TestEnv.StoryNumbers("DIS"));
			Assert.Equal(new[] { "7005" }, TestEnv.StoryNumbers("AAPL"));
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
