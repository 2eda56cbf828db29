/*
 * Round-trips the portfolio and company-news caches through their cache files. Each test starts a
 * fresh environment, fills a singleton cache and calls its static SaveToCache, then starts again
 * on the same folder and checks what the singleton holds after loading. Two tests damage the
 * portfolio file, either alone or beside a backup. They check that loading falls back to an empty
 * cache, or to the backup when the dialog is answered Yes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Money.Data;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using Xunit;

namespace Money.Tests
{
	/// <summary>
	/// The caches and settings saved through the cache file and loaded back (issue 3).
	/// </summary>
	public class DataTests
	{
		/// <summary>
		/// 10 IBM bought at 100 (commission 5), 4 of them sold at 110 (commission 5), 2000 cash in.
		/// </summary>
		private static Portfolio Make(string name)
		{
			Portfolio p = new Portfolio();
			p.Name = name;
			p.AddTransaction(new TransactionItem { TxnID = 1, Symbol = "IBM", TxnShares = 10, AvailableShares = 10, Price = 100, Commission = 5, Date = new DateTime(2007, 6, 1) });
			p.AddTransaction(new TransactionItem { TxnID = 2, Type = TransactionItem.TransactionType.CashIn, Amount = 2000, Date = new DateTime(2007, 5, 1) });
			// The last argument names the lot to sell from, here the buy with TxnID 1, so selling
			// 4 of its 10 shares leaves 6.
			p.FindPosition("IBM").Sell(new TransactionItem { TxnID = 3, Type = TransactionItem.TransactionType.Sell, Symbol = "IBM", TxnShares = 4, Price = 110, Commission = 5, Date = new DateTime(2007, 6, 10) }, 1);
			return p;
		}

		[Fact]
		public void PortfolioCacheSavesAndLoadsPortfolios()
		{
			string folder = TestEnv.Fresh();
			PortfolioCache.Instance.AddPortfolio(Make("Growth"));
			Assert.True(PortfolioCache.SaveToCache());
			// The checks below run after a new start on the same folder, so they see only what
			// SaveToCache wrote.
			TestEnv.Fresh(folder);

			Portfolio p = PortfolioCache.Instance.GetPortfolio(0);
			Assert.Equal(1, PortfolioCache.Instance.PortfolioCount);
			Assert.Equal("Growth", p.Name);
			Assert.Equal(new[] { "IBM", "$$CASH" }, p.AllPositions.Select(x => x.Symbol));
			// IDs 3, 1, 2 put the transactions newest first, with the cash-in last.
			Assert.Equal(new long[] { 3, 1, 2 }, p.AllTransactions.Select(t => t.TxnID));
			Assert.Equal(6, p.FindPosition("IBM").Shares);
			Assert.Equal(new long[] { 1 }, p.FindPosition("IBM").GetRelatedTransactions(3));
			// 30 is 4 × (110 − 100) less both commissions of 5. Cash is 2000 − 1005 + 435 = 1430.
			// Price paid is the 6 remaining shares at 100 plus those two commissions.
			Assert.Equal(30, p.GetTransactionByID(3).Earnings, 6);
			Assert.Equal(1430, p.AvailableCash, 6);
			Assert.Equal(610, p.PricePaid, 6);
		}

		[Fact]
		public void CompanyNewsCacheKeepsStoriesPerSymbolAcrossSaveAndLoad()
		{
			string folder = TestEnv.Fresh();
			CompanyNewsCache cache = CompanyNewsCache.Instance;
			cache.AddCompanyNewsStory("ABC", new NewsItem { Number = "1", Title = "Old", Story = "Full text", ReadStory = true });
			cache.AddCompanyNewsStory("AB", new NewsItem { Number = "1", Title = "New", Story = "Summary", Summary = true });
			cache.AddCompanyNewsStory("ABC", new NewsItem { Number = "2", Title = "Pictured", NewsImage = new Bitmap(3, 2) });
			Assert.True(CompanyNewsCache.SaveToCache());
			TestEnv.Fresh(folder);

			// ABC, AB and A stay separate keys; a shorter symbol matching as a prefix of a longer
			// one would break these counts.
			Assert.Equal(new[] { "1", "2" }, TestEnv.StoryNumbers("ABC"));
			Assert.Equal(new[] { "1" }, TestEnv.StoryNumbers("AB"));
			Assert.Empty(TestEnv.StoryNumbers("A"));
			NewsItem first = CompanyNewsCache.Instance.GetNewsStoryFromID("1");
			// Story 1 was added under both ABC and AB. The later title wins, but the full text and
			// read flag of the first survive and Summary ends false.
			Assert.Equal(new object[] { "New", "Full text", false, true }, new object[] { first.Title, first.Story, first.Summary, first.ReadStory });
			Assert.Equal(3, CompanyNewsCache.Instance.GetNewsStoryFromID("2").NewsImage.Width);
		}

		[Fact]
		public void BrokenCacheFileLoadsEmptyAndIsOverwritten()
		{
			string folder = TestEnv.Fresh();
			// The unreadable file is in place before the count is read, and the count must come
			// back 0 rather than throw.
			File.WriteAllText(CacheFileTool.CalcCacheFileName("money_portfolio"), "not a cache");

			Assert.Equal(0, PortfolioCache.Instance.PortfolioCount);
			PortfolioCache.Instance.AddPortfolio(Make("Kept"));
			Assert.True(PortfolioCache.SaveToCache());
			TestEnv.Fresh(folder);
			Assert.Equal("Kept", PortfolioCache.Instance.GetPortfolio(0).Name);
		}

		[Fact]
		public void PortfolioBackupLeftByFailedSaveIsOfferedBack()
		{
			string folder = TestEnv.Fresh();
			PortfolioCache.Instance.AddPortfolio(Make("Saved"));
			Assert.True(PortfolioCache.SaveToCache());
			string file = CacheFileTool.CalcCacheFileName("money_portfolio");
			File.Move(file, file + ".backup");
			// A backup next to a bad main file is what a failed save leaves behind, and loading
			// asks whether to restore it.
			File.WriteAllText(file, "half written");

			TestEnv.Fresh(folder);
			// Answering No starts with an empty cache. The second start, answering Yes, loads the
			// backed-up portfolio.
			TestEnv.Answer(DialogResult.No);
			Assert.Equal(0, PortfolioCache.Instance.PortfolioCount);

			TestEnv.Fresh(folder);
			TestEnv.Answer(DialogResult.Yes);
			Assert.Equal("Saved", PortfolioCache.Instance.GetPortfolio(0).Name);
			Assert.Contains("restore the backup", TestEnv.Dialogs.Single());
		}
	}
}
