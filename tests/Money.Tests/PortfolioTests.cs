/*
 * Exercises the portfolio model, its quote streaming and ticker image, the internal list handlers,
 * the historical chart and the news and quote controls by calling them directly. Most checks are
 * on values and counts. For drawing, the checks are that a control painted into a bitmap has
 * non-white pixels or the expected colours. Helpers build numbered transactions, create internal
 * handlers by reflection and set their members by name, make newest-first price bars, and expose
 * the chart's protected panes through a subclass. Error paths cover an oversold lot, an empty data
 * set and a short volume pane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Money.Data;
using Money.Prototype.Controls;
using Money.UserControls;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Xunit;
using Kind = Money.Data.TransactionItem.TransactionType;

namespace Money.Tests
{
	/// <summary>
	/// Jobs 18-24 (issue 8): the portfolio model and its streaming, the list handlers, the
	/// historical chart and the news and quote controls, used as a caller would use them. The
	/// portfolio cache and its backup (job 19) are in DataTests.
	/// </summary>
	public class PortfolioChartNewsTests
	{
		#region Helpers
		/// <summary>
		/// Shared by every test in the class and never reset, so IDs keep growing across tests.
		/// Each transaction is dated lastID days after a fixed base day.
		/// </summary>
		static long lastID;

		/// <summary>
		/// A transaction dated one day after the previous one; a buy's shares are all available.
		/// </summary>
		static TransactionItem Txn(Kind type, string symbol, double shares, double price, double commission, double amount = 0)
		{
			TransactionItem t = new TransactionItem();
			t.TxnID = ++lastID;
			t.Type = type;
			t.Symbol = symbol;
			t.Date = new DateTime(2024, 1, 1).AddDays(lastID);
			t.TxnShares = shares;
			t.Price = price;
			t.Commission = commission;
			t.Amount = amount;
			// Only buys get available shares; any other kind keeps the default.
			if (t.IsBuy)
				t.AvailableShares = shares;
			return t;
		}

		/// <summary>
		/// A list handler of the program (they are internal) with its public members set by name.
		/// </summary>
		static BaseListHandler Handler(string name, params object[] members)
		{
			// The true argument lets Activator use a non-public constructor; the type is looked up
			// by name in the assembly that holds Portfolio.
			object h = Activator.CreateInstance(typeof(Portfolio).Assembly.GetType("Money.Handler_Support." + name), true);
			// members alternates name and value, so an odd count throws at members[n + 1].
			for (int n = 0; n < members.Length; n += 2)
				Set(h, (string) members[n], members[n + 1]);
			return (BaseListHandler) h;
		}

		static void Set(object o, string member, object value)
		{
			var property = o.GetType().GetProperty(member);
			var field = o.GetType().GetField(member);
			// A property is set as given. A field of enum type takes its value as a name string to
			// parse, which is how View gets "Basic". With neither, field is null and SetValue
			// throws.
			if (property != null)
				property.SetValue(o, value);
			else
				field.SetValue(o, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, (string) value) : value);
		}

		/// <summary>
		/// The control drawn into a bitmap: the number of pixels that are not white.
		/// </summary>
		static int Inked(Control c)
		{
			using (Bitmap bmp = new Bitmap(c.Width, c.Height))
			{
				c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
				// Colours are compared as ARGB ints, so only opaque white counts as blank.
				return Pixels(bmp).Count(p => p != Color.White.ToArgb());
			}
		}

		static IEnumerable<int> Pixels(Bitmap bmp)
		{
			for (int y = 0; y < bmp.Height; y++)
				for (int x = 0; x < bmp.Width; x++)
					yield return bmp.GetPixel(x, y).ToArgb();
		}

		static int DrawList(BaseListHandler handler)
		{
			using (RenderedListControl list = new RenderedListControl())
			{
				// A fixed 240 × 200 list makes ink counts from different handlers and views
				// comparable over the same area.
				list.Size = new Size(240, 200);
				list.SupportRenderedListHandler = handler;
				return Inked(list);
			}
		}

		/// <summary>
		/// count daily bars, newest first, with lows of 12.3, highs of 17.6 and rising volumes;
		/// even bars close up, odd bars close down.
		/// </summary>
		static List<HistoryItem> Bars(int count)
		{
			List<HistoryItem> bars = new List<HistoryItem>();
			for (int n = 0; n < count; n++)
			{
				HistoryItem bar = new HistoryItem();
				bar.Date = new DateTime(2024, 3, 29).AddDays(-n);
				bar.Low = 12.3F;
				bar.High = 17.6F;
				bar.Open = 14F;
				// With n = 0 the newest bar closes at 16, above its open of 14, so it is an up
				// bar. Volumes run from 1,000,000 for the newest bar to 1,059,000 for the 60th.
				bar.Close = n % 2 == 0 ? 16F : 13F;
				bar.Volume = 1000000 + n * 1000;
				bars.Add(bar);
			}
			return bars;
		}

		class Chart : HistoricalChart
		{
			/// <summary>
			/// Exposes the protected price and volume panes to the tests.
			/// </summary>
			public HistoricalDataView View { get { return DataView; } }
			public HistoricalVolumeView Volume { get { return VolumeView; } }

			/// <summary>
			/// The colours the pane draws in the columns of the newest item.
			/// </summary>
			public List<int> NewestSlot(Control pane)
			{
				int width = View.GetItemSpacing();
				// Item i of data set 0 sits at the scroll position plus i × spacing, and the
				// scroll position is negative when scrolled to the end. For 60 items the newest
				// starts 59 spacings in.
				int left = View.GetScrollPos() + (GetItemCount(0) - 1) * width;
				List<int> colors = new List<int>();
				using (Bitmap bmp = new Bitmap(pane.Width, pane.Height))
				{
					pane.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					// Every row of the slot is read, so the list holds height × spacing colours.
					for (int y = 0; y < bmp.Height; y++)
						for (int x = left; x < left + width; x++)
							colors.Add(bmp.GetPixel(x, y).ToArgb());
				}
				return colors;
			}
		}

		/// <summary>
		/// Builds a company news story whose title comes from its number and whose timestamp text
		/// is used as given.
		/// </summary>
		static NewsItem Story(string number, string timestamp)
		{
			NewsItem story = new NewsItem();
			story.Number = number;
			story.Title = "Story " + number;
			story.Timestamp = timestamp;
			return story;
		}
		#endregion

		#region Jobs
		[Fact]
		public void SaleAgainstALotEarnsAndLinksToIt()
		{
			TestEnv.Fresh();
			Portfolio p = new Portfolio();
			TransactionItem buy = Txn(Kind.Buy, "AAA", 100, 10, 1);
			p.AddTransaction(buy);
			Position aaa = p.FindPosition("AAA");
			TransactionItem sell = Txn(Kind.Sell, "AAA", 10, 12, 1);
			List<long> lots = new List<long>();

			Assert.True(aaa.CanSell(sell, lots));
			// CanSell fills lots with the IDs of the lots that can cover the sale, here only the
			// buy.
			Assert.Equal(new[] { buy.TxnID }, lots);
			aaa.Sell(sell, lots[0]);
			// 18 is 10 × (12 − 10) less the buy and sell commissions of 1 each.
			Assert.Equal(18, sell.Earnings, 6);
			Assert.Equal(90, aaa.Shares);
			Assert.Equal(new[] { buy.TxnID }, aaa.GetRelatedTransactions(sell.TxnID));
			Assert.Equal(new[] { buy, sell }, p.AllTransactions);

			Assert.True(p.RemoveTransaction(sell));
			Assert.Equal(new[] { buy }, p.AllTransactions);
			// Removing the position also drops its remaining buy, which empties the transactions.
			Assert.True(p.RemovePosition(aaa));
			Assert.Empty(p.AllPositions);
			Assert.Empty(p.AllTransactions);

			// IDs taken in quick succession differ.
			long[] ids = new long[100];
			for (int n = 0; n < ids.Length; n++)
				ids[n] = TransactionItem.NextTxnID;
			Assert.Equal(ids.Length, ids.Distinct().Count());
		}

		[Fact]
		public void SmallPortfolioValues()
		{
			TestEnv.Fresh();
			Portfolio p = new Portfolio();
			TransactionItem cashIn = Txn(Kind.CashIn, "", 0, 0, 0, 1000);
			p.AddTransaction(cashIn);
			p.AddTransaction(Txn(Kind.Buy, "AAA", 10, 50, 5));
			StockItem quote = new StockItem("AAA");
			quote.Trade = 55;
			// Trade 55 and change 1.5 on 10 shares give value 550, day change 15 and total change
			// 550 − 505 = 45.
			quote.Change = 1.5;
			p.UpdateStock(quote);
			Position aaa = p.FindPosition("AAA");

			Assert.True(p.FindPosition("$$CASH").IsCash);
			Assert.Equal("$$CASH,AAA", p.GetPositions());
			// Cash is 1000 − (10 × 50 + 5) = 495, and the total is 550 + 495 = 1045, the amount
			// the portfolio's ToString ends with.
			Assert.Equal(495, p.AvailableCash, 6);
			Assert.Equal(495, p.FindPosition("$$CASH").HoldingsValue, 6);
			Assert.Equal(505, p.PricePaid, 6);
			Assert.Equal(550 + 495, p.TotalValue, 6);
			Assert.Equal(15, aaa.AmtDayChange, 6);
			Assert.Equal(45, aaa.AmtTotalChange, 6);
			Assert.EndsWith(" $1,045.00", p.ToString());

			Assert.True(p.RemoveTransaction(cashIn));
			Assert.Null(p.FindPosition("$$CASH").GetTransactionByID(cashIn.TxnID));
			// Without the cash-in the buy still draws cash, leaving −505.
			Assert.Equal(-505, p.AvailableCash, 6);
		}

		[Fact]
		public void StreamingUpdatesThePositionsFromTheFeed()
		{
			TestEnv.Fresh();
			Portfolio p = new Portfolio();
			ManualResetEvent changed = new ManualResetEvent(false);
			PortfolioChanged handler = sender => { if (sender == p) changed.Set(); };
			PortfolioCache.Instance.PortfolioChanged += handler;
			try
			{
				// With no positions the feed answers an error, which ends the streaming; once the
				// portfolio has positions it starts again.
				p.StartStreaming();
				TestEnv.PumpUntil(() => !p.IsStreaming);
				p.AddTransaction(Txn(Kind.CashIn, "", 0, 0, 0, 1500));
				p.AddTransaction(Txn(Kind.Buy, "IBM", 10, 100, 0));
				p.StartStreaming();
				Assert.True(p.IsStreaming);
				// The handler sets a wait handle only for this portfolio; WaitOne gives the feed
				// up to 20 seconds to report a change.
				Assert.True(changed.WaitOne(20000), "no PortfolioChanged");
				p.StopStreaming();
				Assert.False(p.IsStreaming);
			}
			finally
			{
				// StopStreaming runs again in finally so a failed assert leaves no stream running,
				// and the handler is removed from the shared cache.
				p.StopStreaming();
				PortfolioCache.Instance.PortfolioChanged -= handler;
			}
			Position ibm = p.FindPosition("IBM");
			// The values come from the feed reply. Total value is 10 × 105.90 plus the 500 left of
			// 1500 cash, which gives 1559.
			Assert.Equal(105.90, ibm.Last, 6);
			Assert.Equal(1.30, ibm.Change, 6);
			Assert.Equal(0.0124, ibm.PctDayChange, 6);
			Assert.Equal("06/15/2007", ibm.LastDate);
			// PhaseDir reads Advancing once and Neutral on the next read.
			Assert.Equal(StockChange.Advancing, ibm.PhaseDir);
			Assert.Equal(StockChange.Neutral, ibm.PhaseDir);
			Assert.Equal(2, p.AllPositions.Count);
			Assert.Equal(500, p.FindPosition("$$CASH").HoldingsValue, 6);
			Assert.Equal(1559, p.TotalValue, 6);

			using (Bitmap bmp = new Bitmap(10, 10))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// Each GetTickerImage call with the same height returns the same image and moves
				// TickerXOffset on by 4.
				Image ticker = p.GetTickerImage(g, 20);
				Assert.Equal(4, p.TickerXOffset);
				Assert.Same(ticker, p.GetTickerImage(g, 20));
				Assert.Equal(8, p.TickerXOffset);
				Assert.Equal(20, ticker.Height);
			}
		}

		[Fact]
		public void ListHandlersDrawPortfoliosPositionsAndTransactions()
		{
			TestEnv.Fresh();
			Portfolio p = new Portfolio();
			p.Name = "Tech";
			p.AddTransaction(Txn(Kind.CashIn, "", 0, 0, 0, 5000));
			p.AddTransaction(Txn(Kind.Buy, "IBM", 10, 100, 5));
			p.AddTransaction(Txn(Kind.Buy, "MSFT", 20, 30, 5));
			PortfolioCache.Instance.AddPortfolio(p);

			// positions: three views, and the company news of the portfolio's symbols
			BaseListHandler positions = Handler("PortfolioEntryHandler", "ActivePortfolio", p);
			Assert.Equal(3, positions.GetNumItems());
			Assert.Same(p.AllPositions[0], positions.GetSelectedItem());
			Set(positions, "View", "Basic");
			int basic = DrawList(positions);
			Set(positions, "View", "DayWatch");
			int dayWatch = DrawList(positions);
			Set(positions, "View", "Performance");
			int performance = DrawList(positions);
			// The ink counts put Performance above Basic and Basic above DayWatch, so each view
			// must draw differently.
			Assert.True(basic > dayWatch && performance > basic, basic + " " + dayWatch + " " + performance);
			// The handler's NewsReceived turns true once the company news for the portfolio's
			// symbols is in the cache.
			TestEnv.PumpUntil(() => (bool) positions.GetType().GetProperty("NewsReceived").GetValue(positions));
			Assert.Equal(new[] { "7001", "7002", "7004" }, TestEnv.StoryNumbers("IBM"));
			// Story 7004 is listed under both symbols.
			Assert.Equal(new[] { "7003", "7004" }, TestEnv.StoryNumbers("MSFT"));
			NewsItem story = CompanyNewsCache.Instance.GetNewsStoryFromID("7002");
			Assert.Equal("IBM unveils faster server chip", story.Title);
			Assert.Equal("IBM unveiled a server chip that runs twice as fast as its predecessor.", story.Story);
			Assert.True(story.Summary);
			Assert.Equal('Y', story.HasImage);
			Assert.Equal(new DateTime(2007, 6, 13, 10, 0, 0), story.Date);

			// portfolios, with the ticker strip under each name
			BaseListHandler portfolios = Handler("PortfolioListHandler", "Summary", false);
			Assert.Equal(PortfolioCache.Instance.PortfolioCount, portfolios.GetNumItems());
			Assert.Same(p, portfolios.GetSelectedItem());
			Assert.True(DrawList(portfolios) > 0);
			// Drawing the portfolio row draws its ticker strip once, which moves the offset to 4.
			Assert.Equal(4, p.TickerXOffset);

			// transactions, summary and detail rows
			BaseListHandler transactions = Handler("TransactionsListHandler", "Summary", true);
			foreach (TransactionItem t in p.AllTransactions)
				transactions.AddItem(t);
			Assert.Equal(3, transactions.GetNumItems());
			int summary = DrawList(transactions);
			Set(transactions, "Summary", false);
			// Detail rows must put more ink on the list than summary rows.
			Assert.True(DrawList(transactions) > summary);
		}

		[Fact]
		public void ChartKeepsDataSetsScrollsAndDraws()
		{
			TestEnv.Fresh();
			List<HistoryItem> bars = Bars(60);
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Dock = DockStyle.Fill;
				form.ClientSize = new Size(240, 200);
				form.Controls.Add(chart);
				form.Show();
				chart.AddDataSet("AAA", bars);

				// Prices are widened to whole numbers, 12.3 to 12 and 17.6 to 18, while volumes
				// keep their exact range.
				Assert.Equal(12F, chart.MinPrice(0));
				Assert.Equal(18F, chart.MaxPrice(0));
				Assert.Equal(1000000, chart.MinVolume(0));
				Assert.Equal(1059000, chart.MaxVolume(0));
				// The chart holds items oldest first, so bars[59], the oldest, is item 0.
				Assert.Same(bars[59], chart.GetItem(0, 0));
				Assert.Same(bars[0], chart.GetItem(0, 59));

				// a line chart of 60 items at 5 pixels, scrolled to its end; Left and Right move
				// one grid step of 5 items, and past the end the time axis takes the focus
				int end = -(60 * 5 + 40 - chart.View.ClientSize.Width);
				Assert.Equal(end, chart.View.GetScrollPos());
				chart.SetFocus();
				Assert.True(chart.MoveLeft(false));
				Assert.Equal(end + 25, chart.View.GetScrollPos());
				Assert.True(chart.MoveRight(false));
				Assert.Equal(end, chart.View.GetScrollPos());
				Assert.True(chart.MoveRight(false));
				// At the end, Right returns true by moving focus to the time axis, and Left brings
				// it back without scrolling.
				Assert.True(chart.MoveLeft(false));
				Assert.Equal(end, chart.View.GetScrollPos());

				chart.ChartType = ChartTypeEnum.Candle;
				chart.ToggleVolume();
				chart.ToggleRangeBar();
				Assert.True(chart.VolumeVisible && chart.RangeBarVisible);
				form.PerformLayout();
				foreach (Control c in chart.Controls)
					Assert.True(Inked(c) > 0 || c is HistoricalRangeBar, c.GetType().Name);
				using (Bitmap bmp = new Bitmap(chart.View.Width, chart.View.Height))
				{
					chart.View.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					List<int> colors = Pixels(bmp).ToList();
					Assert.Contains(((SolidBrush) Constants.GreenBrush).Color.ToArgb(), colors);
					Assert.Contains(((SolidBrush) Constants.RedBrush).Color.ToArgb(), colors);
				}
				// The newest bar, which closes up, stands in the last slot, and its volume below it.
				Assert.Contains(((SolidBrush) Constants.GreenBrush).Color.ToArgb(), chart.NewestSlot(chart.View));
				Assert.Contains(Color.DarkBlue.ToArgb(), chart.NewestSlot(chart.Volume));
				// Volume labels less than a million apart read apart.
				int h = Constants.FontBoldHeight;
				using (Bitmap bmp = new Bitmap(chart.Volume.Width, chart.Volume.Height))
				{
					chart.Volume.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					// Crops a 40-pixel-wide strip at the right edge, one label tall, spanning from
					// z + ½ to z + 1½ label heights above the bottom.
					Func<int, List<int>> label = z => Pixels(bmp.Clone(new Rectangle(bmp.Width - 40, bmp.Height - h * (z + 1) - h / 2, 40, h), bmp.PixelFormat)).ToList();
					Assert.NotEqual(label(1), label(2));
				}
				chart.ChartType = ChartTypeEnum.OHLC;
				// In OHLC mode the newest bar is drawn in blue.
				Assert.Contains(Color.Blue.ToArgb(), chart.NewestSlot(chart.View));

				List<HistoryItem> low = Bars(60);
				foreach (HistoryItem bar in low)
					bar.Volume = 30;
				low[0].Volume = 15;
				chart.AddDataSet("BBB", low);
				chart.AddDataSet("CCC", Bars(60));
				chart.AddDataSet("BBB", Bars(60));
				chart.RemoveAllBut("BBB");
				Assert.Equal(2, chart.GetDatasetCount());
				Assert.Equal("BBB", chart.GetItemSymbol(1));
				// Volumes below the pane's height still scale: the newest, 15 of 33 with the
				// headroom, stands about half as high as the 60-pixel pane.
				Assert.InRange(chart.NewestSlot(chart.Volume).Count(c => c == Color.DarkBlue.ToArgb()), 20, 35);
				// Each RemoveDataSet asks about BBB: No keeps it, and Yes removes it.
				TestEnv.Answer(DialogResult.No, DialogResult.Yes);
				chart.RemoveDataSet(0);
				Assert.Equal(2, chart.GetDatasetCount());
				chart.RemoveDataSet(0);
				Assert.Equal(1, chart.GetDatasetCount());
				Assert.Equal(2, TestEnv.Dialogs.Count(d => d.Contains("remove BBB")));
			}
		}

		[Fact]
		public void NewsControlGroupsStoriesBySymbolAndDate()
		{
			TestEnv.Fresh();
			CompanyNewsCache news = CompanyNewsCache.Instance;
			news.AddCompanyNewsStory("NWA", Story("e1", "03/07/2024 9:00AM"));
			news.AddCompanyNewsStory("NWA", Story("e2", "03/08/2024 10:00AM"));
			news.AddCompanyNewsStory("NWA", Story("e3", "03/08/2024 2:00PM"));
			news.AddCompanyNewsStory("NWB", Story("e4", "03/08/2024 11:00AM"));
			news.AddCompanyNewsStory("NWB", Story("e5", "03/06/2024 1:00PM"));
			// e2 is stored under both symbols, so it appears in each group.
			news.AddCompanyNewsStory("NWB", Story("e2", "03/08/2024 10:00AM"));
			using (Form form = new Form())
			{
				PortfolioNewsControl control = new PortfolioNewsControl();
				control.Dock = DockStyle.Fill;
				form.Controls.Add(control);
				form.Show();
				List<PortfolioNewsEventArgs> changed = new List<PortfolioNewsEventArgs>();
				PortfolioNewsEventArgs selected = null;
				control.NewsItemChanged += (s, e) => changed.Add(e);
				control.NewsItemSelected += (s, e) => selected = e;
				control.Symbols = "NWA,NWB";
				control.UpdateStories();

				// Action selects the first item, and each MoveDown reports a change. Together,
				// selected and changed list every item in order until MoveDown returns false.
				Assert.True(control.Action());
				while (control.MoveDown())
				{
				}
				List<StoryItem> items = new[] { selected }.Concat(changed).Select(e => (StoryItem) e.Item).ToList();
				// Within a symbol, stories run newest first. The symbol is drawn on a group's
				// first row and the date on the first row of each day. DrawLine is set only on e1,
				// the last NWA row before NWB starts.
				Assert.Equal(new[] { "e3", "e2", "e1", "e4", "e2", "e5" }, items.Select(i => i.ID));
				Assert.Equal(new[] { "NWA", "NWA", "NWA", "NWB", "NWB", "NWB" }, items.Select(i => i.Symbol));
				Assert.Equal(new[] { true, false, false, true, false, false }, items.Select(i => i.DrawSymbol));
				Assert.Equal(new[] { true, false, true, true, false, true }, items.Select(i => i.DrawDate));
				Assert.Equal(new[] { false, false, true, false, false, false }, items.Select(i => i.DrawLine));
				// There are six rows, so the last MoveDown lands on index 5 and MoveUp returns to
				// 4.
				Assert.Equal(5, changed.Last().SelectedIndex);
				Assert.True(control.MoveUp());
				Assert.Equal(4, changed.Last().SelectedIndex);
				Assert.True(Inked(control) > 0);
			}
		}

		[Fact]
		public void StockItemControlShowsDetailsChartAndCompanyNews()
		{
			TestEnv.Fresh();
			NewsItem story = Story("s1", "03/08/2024 10:00AM");
			CompanyNewsCache.Instance.AddCompanyNewsStory("SIC", story);
			StockItem item = new StockItem("SIC");
			item.Trade = 20.5;
			item.Change = -0.25;
			item.Volume = 1200;
			using (Form form = new Form())
			{
				StockItemControl control = new StockItemControl();
				control.Dock = DockStyle.Fill;
				form.ClientSize = new Size(240, 180);
				form.Controls.Add(control);
				form.Show();
				object selected = null;
				control.NewsItemSelected += (s, o) => selected = o;
				control.Item = item;
				// Only one fill-docked child is visible per mode: first the default fields, then
				// the static chart.
				Assert.Equal(new[] { "DefaultFieldsControl" }, control.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill && c.Visible).Select(c => c.GetType().Name));

				control.Mode = StockItemControl.DisplayMode.StaticChart;
				Assert.Equal(new[] { "StaticChartControl" }, control.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill && c.Visible).Select(c => c.GetType().Name));

				control.Mode = StockItemControl.DisplayMode.CompanyNews;
				RenderedListControl list = control.Controls.OfType<RenderedListControl>().Single();
				Assert.True(list.Visible);
				// The one cached SIC story fills the list.
				Assert.Equal(1, list.SupportRenderedListHandler.GetNumItems());
				control.SetFocus();
				// Two MoveDowns from the control's focus reach the story row, and Action raises
				// NewsItemSelected with that story.
				Assert.True(control.MoveDown());
				Assert.True(control.MoveDown());
				Assert.True(control.Action());
				Assert.Same(story, selected);
				foreach (Control c in control.Controls)
					Assert.True(!c.Visible || Inked(c) > 0, c.GetType().Name);
			}
		}
		#endregion

		#region Error Paths
		[Fact]
		public void SellingMoreThanALotHoldsFindsNoLotAndSellsNothing()
		{
			Portfolio p = new Portfolio();
			TransactionItem buy = Txn(Kind.Buy, "AAA", 10, 10, 1);
			p.AddTransaction(buy);
			Position aaa = p.FindPosition("AAA");
			TransactionItem sell = Txn(Kind.Sell, "AAA", 11, 12, 1);
			List<long> lots = new List<long>();

			Assert.False(aaa.CanSell(sell, lots));
			Assert.Empty(lots);
			// Calling Sell with the lot ID anyway changes nothing: shares, transactions and the
			// lot's links stay as they were.
			aaa.Sell(sell, buy.TxnID);
			Assert.Equal(10, aaa.Shares);
			Assert.Equal(new[] { buy }, p.AllTransactions);
			Assert.Empty(buy.LinkedTxns);

			// A short cover is no lot to sell from.
			TransactionItem cover = Txn(Kind.BuyToCover, "AAA", 20, 10, 1);
			// Even with 20 shares available, a BuyToCover is not offered as a lot.
			cover.AvailableShares = 20;
			p.AddTransaction(cover);
			Assert.False(aaa.CanSell(Txn(Kind.Sell, "AAA", 11, 12, 1), lots));
		}

		[Fact]
		public void EmptyDataSetAndShortVolumePaneDraw()
		{
			using (Form form = new Form())
			{
				Chart chart = new Chart();
				chart.Dock = DockStyle.Fill;
				form.Controls.Add(chart);
				form.Show();
				chart.AddDataSet("NONE", new List<HistoryItem>());
				// A volume pane half a label tall and an empty data set must paint without
				// throwing.
				chart.Volume.Height = Constants.FontBoldHeight / 2;
				foreach (Control c in chart.Controls)
					Inked(c);
			}
		}
		#endregion
	}
}
