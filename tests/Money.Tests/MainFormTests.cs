/*
 * Drives MainForm as a user would, through helpers that click menu items, walk the command bar,
 * select list rows and send keys to the private key handler. After each step the helpers pump
 * messages until the form's ProxyControl is null, so any feed request has finished. TestEnv.Answer
 * queues replies for the dialogs the form opens, in order, and TestEnv.Dialogs records their
 * texts. The tests check those texts along with ViewType, the caches and the settings. Most tests
 * open the form on a fresh environment and dispose it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Money.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Xunit;

namespace Money.Tests
{
	/// <summary>
	/// The main form's jobs, driven through its menus, command bar, lists and keys.
	/// </summary>
	public class MainFormTests
	{
		private static MainForm Open()
		{
			MainForm form = new MainForm();
			form.Show();
			TestEnv.PumpUntil(() => form.Visible);
			return form;
		}

		private static void Menu(MainForm form, string name)
		{
			((MenuItem) TestEnv.Get(form, name)).PerformClick();
			// Waiting for ProxyControl to clear makes a click that starts a feed request finish
			// before the next assert runs.
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		/// <summary>
		/// Highlights the command bar button with that text and presses Enter on it.
		/// </summary>
		private static void Command(MainForm form, string text)
		{
			TuxedoCommandBar bar = (TuxedoCommandBar) TestEnv.Get(form, "CommandBar");
			Assert.True(bar.Visible);
			// MoveLeft returns false at the first button, so this loop always starts from the
			// leftmost one. The button's index in the item list then gives the number of moves
			// right. Text that is not on the bar gives index −1, so there are no moves and the
			// leftmost button is pressed.
			while (bar.MoveLeft(false)) { }
			for (int i = CommandTexts(form).IndexOf(text); i > 0; i--)
				bar.MoveRight(false);
			bar.Action();
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		private static void Key(MainForm form, Keys key)
		{
			// The form's private KeyDown handler is called directly through reflection, with the
			// form as sender.
			TestEnv.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(key));
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		private static List<string> CommandTexts(MainForm form)
		{
			TuxedoCommandBar bar = (TuxedoCommandBar) TestEnv.Get(form, "CommandBar");
			// The bar's private items list is read so tests can check button order and use it as
			// indexes.
			return ((List<TuxedoCommandBarItem>) TestEnv.Get(bar, "items")).Select(item => item.Text).ToList();
		}

		/// <summary>
		/// Selects the row holding the item in a list and presses Enter on it.
		/// </summary>
		private static void Choose(MainForm form, string list, object item)
		{
			RenderedListControl control = (RenderedListControl) TestEnv.Get(form, list);
			BaseListHandler handler = (BaseListHandler) control.SupportRenderedListHandler;
			// Rows are matched with Equals against the handler's items. First throws if the item
			// is absent, which fails the test at the step that expected it.
			int row = Enumerable.Range(0, handler.GetNumItems()).First(i => Equals(handler.GetItem(i), item));
			handler.SetSelectedIndex(row);
			control.Action();
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		/// <summary>
		/// Update, then the category's story list and its first story (or the first that matches)
		/// in the viewer.
		/// </summary>
		private static NewsItem OpenStory(MainForm form, string category, Func<NewsItem, bool> which = null)
		{
			Command(form, "Update");
			Choose(form, "EntryList", category);
			// Without a filter the category's first story is taken; the filter lets a test pick,
			// for instance, a story with an image.
			NewsItem story = NewsItemsCache.Instance.GetItemsForCategory(category).First(which ?? (item => true));
			Choose(form, "StoryList", story);
			return story;
		}

		[Fact]
		public void StartShowsEntryScreenFromTheSettings()
		{
			TestEnv.Fresh();
			MoneySettings.Instance.BurnsNews = false;
			MainForm form = Open();
			Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
			RenderedListControl entries = (RenderedListControl) TestEnv.Get(form, "EntryList");
			Assert.True(entries.Visible);
			// With BurnsNews off, the entry list begins STOCKS, MARKETS, BUSINESS and the bar
			// offers three commands.
			Assert.Equal(new[] { "STOCKS", "MARKETS", "BUSINESS" }, Enumerable.Range(0, 3).Select(i => ((BaseListHandler) entries.SupportRenderedListHandler).GetItem(i)));
			Assert.Equal(new[] { "Page One", "Update", "Settings" }, CommandTexts(form));
			form.Dispose();
		}

		[Fact]
		public void UpdateFillsTickerAndNewsCounts()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			Money.UserControls.TickerControl ticker = (Money.UserControls.TickerControl) TestEnv.Get(form, "IndiciesBanner");
			// This is the ticker's total width before the update; new index data must change it.
			int width = ticker.SupportTickerHandler.TotalWidth;
			Command(form, "Update");
			Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
			Assert.True(NewsItemsCache.Instance.UnreadItems("MARKETS") > 0);
			Assert.True(NewsItemsCache.Instance.TotalItems("BURNS") > 0);
			Assert.True(MoneySettings.Instance.Indicies[0].HasData());
			Assert.NotEqual(width, ticker.SupportTickerHandler.TotalWidth);
			form.Dispose();
		}

		[Fact]
		public void EmptyCategoryAsksThenLandsOnTheList()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			// MARKETS has no stories before any update. The Yes answer to "No Stories Exist!" must
			// end on a filled story list.
			TestEnv.Answer(DialogResult.Yes);
			Choose(form, "EntryList", "MARKETS");
			Assert.Equal("No Stories Exist!", TestEnv.Dialogs.Single());
			Assert.Equal(MainForm.ViewTypes.STORY_LIST, form.ViewType);
			Assert.True(((RenderedListControl) TestEnv.Get(form, "StoryList")).SupportRenderedListHandler.GetNumItems() > 0);
			form.Dispose();
		}

		[Fact]
		public void StoryOpensInViewerAndMarkAllReadClearsUnread()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			NewsItem story = OpenStory(form, "BUSINESS");
			Assert.Equal(MainForm.ViewTypes.STORY_DETAIL, form.ViewType);
			Assert.True(story.ReadStory);
			Command(form, "Back");
			// menuItem28 marks only the current category read (BUSINESS here), so MARKETS keeps
			// unread stories; menuMarkAllRead then clears every category.
			Menu(form, "menuItem28");
			Assert.Equal(0, NewsItemsCache.Instance.UnreadItems("BUSINESS"));
			Assert.True(NewsItemsCache.Instance.UnreadItems("MARKETS") > 0);
			Command(form, "Back");
			Menu(form, "menuMarkAllRead");
			Assert.Equal(0, NewsItemsCache.Instance.UnreadItems("MARKETS") + NewsItemsCache.Instance.UnreadItems("BURNS"));
			form.Dispose();
		}

		[Fact]
		public void FullDownloadsTheWholeStory()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			NewsItem story = OpenStory(form, "MARKETS");
			// The viewer starts with the summary text. Full replaces it with a longer story and
			// removes its own button.
			string summary = story.Story;
			Command(form, "Full");
			Assert.False(story.Summary);
			Assert.True(story.Story.Length > summary.Length);
			Assert.DoesNotContain("Full", CommandTexts(form));
			Assert.Equal(MainForm.ViewTypes.STORY_DETAIL, form.ViewType);
			form.Dispose();
		}

		[Fact]
		public void ImageDownloadsAndShowsInTheViewer()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			NewsItem story = OpenStory(form, "MARKETS", item => item.HasImage == 'Y');
			System.Drawing.Image shown = null;
			// The answer callback receives the ImageViewerForm and takes its image, which must be
			// the same object as the story's downloaded image.
			TestEnv.Answer(f => { shown = ((ImageViewerForm) f).Image; return DialogResult.OK; });
			Command(form, "Image");
			TestEnv.PumpUntil(() => shown != null);
			Assert.Same(story.NewsImage, shown);
			form.Dispose();
		}

		/// <summary>
		/// Fills the To field when the dialog is the mail form and returns the given result; any
		/// other dialog just gets the result.
		/// </summary>
		private static DialogResult Address(Form f, DialogResult result)
		{
			OutlookEMailForm mail = f as OutlookEMailForm;
			if (mail != null)
				mail.rfTo.StrFieldValue = "reader@example.com";
			return result;
		}

		private static string[] Outbox(string cache, string account)
		{
			// Each mail account has its own outbox folder under the cache, and a missing folder
			// means nothing was sent.
			string folder = Path.Combine(cache, "Outbox", account);
			return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt") : new string[0];
		}

		[Fact]
		public void MailGoesToTheOnlyAccountOrTheOneChosen()
		{
			string cache = TestEnv.Fresh();
			MainForm form = Open();
			NewsItem story = OpenStory(form, "MARKETS");
			TestEnv.Answer(DialogResult.OK);
			Menu(form, "menuEMailStory");
			// With no account set up, the form shows only the no-active-accounts message.
			Assert.Equal(new[] { SharedStrings.NoActiveEmailAcctsMsg }, TestEnv.Dialogs);

			// One account: only the address form; OK sends to its outbox, Cancel sends nothing.
			ExpressSettings.MailAccounts = "Work";
			TestEnv.Answer(f => Address(f, DialogResult.OK), f => Address(f, DialogResult.Cancel));
			Menu(form, "menuEMailStory");
			Menu(form, "menuEMailStory");
			// Three dialogs: the earlier message plus one address form per send. The cancelled
			// send leaves a single file in the Work outbox.
			Assert.Equal(3, TestEnv.Dialogs.Count);
			string text = File.ReadAllText(Assert.Single(Outbox(cache, "Work")));
			Assert.Contains("To: reader@example.com\r\n", text);
			Assert.Contains("Subject: " + story.Title + "\r\n", text);
			Assert.Contains(story.Story, text);

			// Several: the account chosen gets it; Cancel on the picker sends nothing, and a fault
			// that asks the address anyway gets OK.
			ExpressSettings.MailAccounts = "Work, Home";
			// The first reply picks index 1 of the account list, Home. The later replies serve the
			// second send, whose picker is cancelled, so Work still holds only its earlier
			// message.
			TestEnv.Answer(f =>
			{
				ListBox accounts = f.Controls["lbAccounts"] as ListBox;
				if (accounts != null)
					accounts.SelectedIndex = 1;
				return DialogResult.OK;
			}, f => Address(f, DialogResult.OK), f => DialogResult.Cancel, f => Address(f, DialogResult.OK));
			Menu(form, "menuEMailStory");
			Menu(form, "menuEMailStory");
			Assert.Single(Outbox(cache, "Home"));
			Assert.Single(Outbox(cache, "Work"));
			form.Dispose();
		}

		[Fact]
		public void SettingsSaveChangesTheEntryList()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			RenderedListControl entries = (RenderedListControl) TestEnv.Get(form, "EntryList");
			TestEnv.Answer(f =>
			{
				// The settings form's first rendered list is its checkbox list. Action toggles the
				// current row, which must turn MarketNews off and leave three entries.
				RenderedListControl boxes = (RenderedListControl) f.Controls.Cast<Control>().First(c => c is RenderedListControl);
				boxes.Action();
				return DialogResult.OK;
			});
			Command(form, "Settings");
			Assert.False(MoneySettings.Instance.MarketNews);
			Assert.Equal(3, entries.SupportRenderedListHandler.GetNumItems());
			form.Dispose();
		}

		[Fact]
		public void ExpressSettingsHidesToolbarAndAboutAndHelpOpen()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			// ShowToolbar is a shared setting, and the bar's visibility must follow it as soon as
			// the settings form returns OK.
			TestEnv.Answer(f => { ((CheckBox) f.Controls.Find("cbShowToolbar", true)[0]).Checked = false; return DialogResult.OK; });
			Menu(form, "menuItem_ExpressSettings");
			Assert.False(ExpressSettings.ShowToolbar);
			Assert.False(((TuxedoCommandBar) TestEnv.Get(form, "CommandBar")).Visible);
			// About and Help each open one dialog, answered OK in turn; the help dialog's text is
			// checked.
			TestEnv.Answer(DialogResult.OK, DialogResult.OK);
			Menu(form, "menuAbout");
			Menu(form, "menuItemHelp");
			Assert.Contains("EXPRESS Stocks Help", TestEnv.Dialogs);
			form.Dispose();
		}

		[Fact]
		public void BackFollowsHistoryAndClosingSavesEveryCache()
		{
			string cache = TestEnv.Fresh();
			MainForm form = Open();
			OpenStory(form, "MARKETS");
			Command(form, "Back");
			Assert.Equal(MainForm.ViewTypes.STORY_LIST, form.ViewType);
			// Page One closes and disposes the form and sets ReturnType. A new start on the same
			// cache then shows that stories and index data were saved on close.
			Command(form, "Page One");
			Assert.True(form.IsDisposed);
			Assert.Equal(PEXShared.Forms.CommonViewType.PageOne, form.ReturnType);
			int stories = NewsItemsCache.Instance.TotalItems("MARKETS");

			TestEnv.Fresh(cache);
			Assert.Equal(stories, NewsItemsCache.Instance.TotalItems("MARKETS"));
			Assert.True(MoneySettings.Instance.Indicies[0].HasData());
		}

		[Fact]
		public void KeysMoveThroughContentAndCommandBar()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			RenderedListControl entries = (RenderedListControl) TestEnv.Get(form, "EntryList");
			Assert.Same(entries, form.ActiveControl);
			// Four Downs run off the end of the entry list onto the command bar. Right moves to
			// Update, whose Return fetches news, and Up goes back to the list.
			for (int i = 0; i < 4; i++)
				Key(form, Keys.Down);
			Assert.Same(TestEnv.Get(form, "CommandBar"), form.ActiveControl);
			Key(form, Keys.Right);
			Key(form, Keys.Return);
			Assert.True(NewsItemsCache.Instance.TotalItems("MARKETS") > 0);
			Key(form, Keys.Up);
			Assert.Same(entries, form.ActiveControl);

			// A hidden command bar is passed over.
			TestEnv.Answer(f => { ((CheckBox) f.Controls.Find("cbShowToolbar", true)[0]).Checked = false; return DialogResult.OK; });
			Menu(form, "menuItem_ExpressSettings");
			Key(form, Keys.Right);
			Assert.Same(entries, form.ActiveControl);
			form.Dispose();
		}

		/// <summary>
		/// Each stock test starts here with the channel marked purchased and the stock list open.
		/// autoUpdate goes to AutoUpdatePortfolio, which the Hot stocks test turns off.
		/// </summary>
		private static MainForm OpenStocks(bool autoUpdate = true)
		{
			TestEnv.Fresh();
			ChannelManagement.MarkPurchasedForTest("MONEY");
			MoneySettings.Instance.AutoUpdatePortfolio = autoUpdate;
			MainForm form = Open();
			Choose(form, "EntryList", "STOCKS");
			return form;
		}

		private static StockItem Stock(string symbol)
		{
			return MoneySettings.Instance.Items.Find(item => item.Symbol == symbol);
		}

		private static PEXShared.Controls.DataEntry.RenderedField SymbolField(MainForm form)
		{
			// The symbol field sits inside the private AEStock control, reached by two reflective
			// reads.
			return (PEXShared.Controls.DataEntry.RenderedField) TestEnv.Get(TestEnv.Get(form, "AEStock"), "rfSymbol");
		}

		private static void TypeSymbols(MainForm form, string text)
		{
			SymbolField(form).StrFieldValue = text;
		}

		[Fact]
		public void PortfolioTrackingOpensOncePurchasedAndUpdatesStaleQuotesFirst()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			// Before the channel is purchased, STOCKS stays on the entry screen. Afterwards it
			// opens the stock list with quotes already fetched.
			Choose(form, "EntryList", "STOCKS");
			Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
			ChannelManagement.MarkPurchasedForTest("MONEY");
			Choose(form, "EntryList", "STOCKS");
			Assert.Equal(MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
			Assert.True(Stock("IBM").HasData());
			Assert.Equal(new[] { "Back", "Update", "New", "Hot" }, CommandTexts(form));
			Command(form, "Back");
			Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
			form.Dispose();
		}

		[Fact]
		public void AddSymbolsChecksEmptyAndDuplicatesThenSavesSorted()
		{
			MainForm form = OpenStocks();
			Command(form, "New");
			TestEnv.Answer(DialogResult.OK, DialogResult.OK, DialogResult.OK);
			// Three saves are rejected, each answered OK: blanks only, one held symbol in lower
			// case, and a list whose two held symbols are named together in one message. The
			// screen stays on adding throughout.
			TypeSymbols(form, " , ");
			Command(form, "Save");
			TypeSymbols(form, "ibm");
			Command(form, "Save");
			TypeSymbols(form, "ge, IBM,msft");
			Command(form, "Save");
			Assert.Equal(new[] { "Symbol cannot be empty.", "Symbol already selected", "Symbol already selected (IBM, MSFT)" }, TestEnv.Dialogs);
			Assert.Equal(MainForm.ViewTypes.STOCK_ADDSYMBOL, form.ViewType);

			TypeSymbols(form, "zz1");
			// Add another keeps ZZ1 and stays on the add screen. The final save adds GE and XOM,
			// and the list stays sorted by current culture.
			Command(form, "&Add another");
			Assert.Equal(MainForm.ViewTypes.STOCK_ADDSYMBOL, form.ViewType);
			TypeSymbols(form, "ge,xom");
			Command(form, "Save");
			Assert.Equal(MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
			List<string> symbols = MoneySettings.Instance.Items.Select(item => item.Symbol).ToList();
			Assert.Contains("XOM", symbols);
			Assert.Equal(symbols.OrderBy(symbol => symbol, StringComparer.CurrentCulture), symbols);
			Assert.True(symbols.IndexOf("GE") < symbols.IndexOf("ZZ1"));
			form.Dispose();
		}

		[Fact]
		public void EditAndDeleteWorkOnTheSelectedSymbolAlsoFromThePopup()
		{
			// IsPocketPC is static and is set back in finally, so later tests run with it off.
			Configuration.IsPocketPC = true;
			try
			{
				MainForm form = OpenStocks();
				RenderedListControl list = (RenderedListControl) TestEnv.Get(form, "StockList");
				StockItem ibm = Stock("IBM");
				form.CurItem = ibm;
				Menu(form, "menuItem_EditStock");
				Assert.Equal(MainForm.ViewTypes.STOCK_EDITSYMBOL, form.ViewType);
				TypeSymbols(form, "ge");
				Menu(form, "menuItem_SaveAddEditStock");
				Assert.Null(Stock("IBM"));
				Assert.NotNull(Stock("GE"));

				// New after a cancelled Edit adds, and keeps the stock it was editing.
				form.CurItem = Stock("YHOO");
				Menu(form, "menuItem_EditStock");
				Command(form, "Cancel");
				Command(form, "New");
				// The field is empty, so no text from the cancelled edit carries over to New.
				Assert.Equal(string.Empty, SymbolField(form).StrFieldValue);
				TypeSymbols(form, "wxyz");
				Command(form, "Save");
				Assert.NotNull(Stock("YHOO"));
				Assert.NotNull(Stock("WXYZ"));

				// A control made for a stock edits it: Save replaces it, not adds another.
				Money.UserControls.AddEditStock edit = new Money.UserControls.AddEditStock(Stock("YHOO"));
				// Validate(false) passes for the list's own unchanged symbol, and Save must leave
				// exactly one YHOO.
				Assert.True(edit.Validate(false));
				edit.Save();
				Assert.Single(MoneySettings.Instance.Items, item => item.Symbol == "YHOO");

				form.CurItem = Stock("GE");
				// Tap-and-hold goes through the private handler and shows the popup rlMenu. Its
				// second entry asks first, and the No answer keeps GE. The menu delete, answered
				// Yes, then removes GE and hides the popup.
				TestEnv.Call(form, "StockList_ListItemTapNHold", list, new RenderedListEventArgs(Stock("GE"), 0, new System.Drawing.Point(10, 10)));
				RenderedListControl popup = (RenderedListControl) TestEnv.Get(form, "rlMenu");
				Assert.True(popup.Visible);
				popup.MoveDown();
				TestEnv.Answer(DialogResult.No, DialogResult.Yes);
				popup.Action();
				Assert.NotNull(Stock("GE"));
				Menu(form, "menuItem_DeleteStock");
				Assert.Equal("Are you sure you want to remove 'GE'?", TestEnv.Dialogs.Last());
				Assert.Null(Stock("GE"));
				Assert.False(popup.Visible);
				form.Dispose();
			}
			finally
			{
				Configuration.IsPocketPC = false;
			}
		}

		[Fact]
		public void UpdateQuotesMarksUnknownSymbolInvalid()
		{
			MainForm form = OpenStocks();
			// QQQQX gets no quote from the feed, so the update marks it invalid while known
			// symbols stay valid.
			MoneySettings.Instance.Items.Add(new StockItem("QQQQX"));
			Command(form, "Update");
			Assert.False(Stock("QQQQX").IsValidSymbol);
			Assert.True(Stock("MSFT").IsValidSymbol);
			Assert.Equal(MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
			form.Dispose();
		}

		[Fact]
		public void DetailOpensWithDataAndOffersUpdateWithout()
		{
			MainForm form = OpenStocks();
			Choose(form, "StockList", Stock("MSFT"));
			Assert.Equal(MainForm.ViewTypes.STOCK_DETAIL, form.ViewType);
			Command(form, "Back");
			// ORCL is replaced by a new item with no quote. Choosing it asks once, and Yes fetches
			// the data before the detail opens.
			MoneySettings.Instance.Items.Remove(Stock("ORCL"));
			MoneySettings.Instance.Items.Add(new StockItem("ORCL"));
			TestEnv.Answer(DialogResult.Yes);
			Choose(form, "StockList", Stock("ORCL"));
			Assert.Single(TestEnv.Dialogs);
			Assert.Equal(MainForm.ViewTypes.STOCK_DETAIL, form.ViewType);
			Assert.True(Stock("ORCL").HasData());
			Command(form, "Back");
			Assert.Equal(MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
			form.Dispose();
		}

		[Fact]
		public void CompanyNewsListsStoriesOrReturnsToDetail()
		{
			MainForm form = OpenStocks();
			Choose(form, "StockList", Stock("IBM"));
			Command(form, "News");
			Assert.Equal(MainForm.ViewTypes.STORY_LIST, form.ViewType);
			Assert.Equal("IBM", ((NewsItem) ((BaseListHandler) ((RenderedListControl) TestEnv.Get(form, "StoryList")).SupportRenderedListHandler).GetItem(0)).Category);
			Command(form, "Back");
			// Two Backs return from the story list and the detail to the stock list. DIS has no
			// company news, so one message shows and the detail stays open.
			Command(form, "Back");
			TestEnv.Answer(DialogResult.OK);
			Choose(form, "StockList", Stock("DIS"));
			Command(form, "News");
			Assert.Equal("No recent news available for any news category.", TestEnv.Dialogs.Single());
			Assert.Equal(MainForm.ViewTypes.STOCK_DETAIL, form.ViewType);
			form.Dispose();
		}

		[Fact]
		public void HotStocksOfferDownloadThenOpenFirstStory()
		{
			MainForm form = OpenStocks(false);
			// Auto update is off, so the first Hot only offers the download; Yes fetches it and
			// the list stays. The second Hot opens the first HS story.
			TestEnv.Answer(DialogResult.Yes);
			Command(form, "Hot");
			Assert.Equal("Hot stocks not downloaded", TestEnv.Dialogs.Single());
			Assert.Equal(MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
			Command(form, "Hot");
			Assert.Equal(MainForm.ViewTypes.STORY_DETAIL, form.ViewType);
			Assert.Same(NewsItemsCache.Instance.GetItemsForCategory("HS")[0], ((StoryHandler) TestEnv.Get(form, "StoryHandler")).Story);
			form.Dispose();
		}

		[Fact]
		public void PurchaseFormAnswersUnpaid()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			// Cancel on the purchase form must leave MONEY unable to launch.
			TestEnv.Answer(DialogResult.Cancel);
			Menu(form, "menuPurchase");
			Assert.Single(TestEnv.Dialogs);
			Assert.False(ChannelManagement.CanLaunch("MONEY"));
			form.Dispose();
		}

		[Fact]
		public void HandleUpdateChoosesRequestsPerScreen()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			// Runs HandleUpdate for a screen and lists the requests it queued, with the
			// SupercallMoney prefix cut from each type name, or empty when none started. It then
			// waits for them to finish.
			Func<MainForm.ViewTypes, string> requests = vt =>
			{
				TestEnv.Call(form, "HandleUpdate", vt);
				if (form.ProxyControl == null)
					return string.Empty;
				string names = string.Join(",", ((PEXShared.Server.Supercall.SupercallProxyServer) form.ProxyControl.ProxyServer).Items.Select(item => item.GetType().Name.Replace("SupercallMoney", "")));
				TestEnv.PumpUntil(() => form.ProxyControl == null);
				return names;
			};
			Assert.Equal("Indicies,HotStocks,APNews,UClickNews", requests(MainForm.ViewTypes.ENTRY));
			ChannelManagement.MarkPurchasedForTest("MONEY");
			// Once purchased, the ENTRY update adds Stocks first. A story detail asks for nothing,
			// and a BURNS story list asks for both news feeds and hot stocks.
			Assert.Equal("Stocks,Indicies,HotStocks,APNews,UClickNews", requests(MainForm.ViewTypes.ENTRY));
			Assert.Equal("Stocks,Indicies,HotStocks", requests(MainForm.ViewTypes.STOCK_DETAIL));
			Assert.Equal(string.Empty, requests(MainForm.ViewTypes.STORY_DETAIL));
			form.ShowNewsCategory("BURNS");
			Assert.Equal("APNews,UClickNews,HotStocks", requests(MainForm.ViewTypes.STORY_LIST));
			form.Dispose();
		}

		[Fact]
		public void FailedReplyRestoresTheScreenAndClosingWaitsForIt()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			Command(form, "Update");
			Choose(form, "EntryList", "MARKETS");
			string feed = ExpressSettings.FeedAddress;
			ExpressSettings.FeedAddress = "http://127.0.0.1:1/";
			// Both updates fail against an unreachable feed address, each answered OK. finally
			// puts the real address back because it is a shared setting.
			TestEnv.Answer(DialogResult.OK, DialogResult.OK);
			try
			{
				Command(form, "Update");
				Command(form, "Update");
			}
			finally
			{
				ExpressSettings.FeedAddress = feed;
			}
			Assert.Equal(2, TestEnv.Dialogs.Count(text => text.StartsWith("The feed server could not be reached")));
			Assert.Equal(MainForm.ViewTypes.STORY_LIST, form.ViewType);
			Assert.True(((RenderedListControl) TestEnv.Get(form, "StoryList")).Visible);
			Command(form, "Back");
			TestEnv.Call(form, "HandleUpdate", MainForm.ViewTypes.ENTRY);
			// Close while a request is pending leaves the form alive; once the request finishes, a
			// second Close disposes it.
			form.Close();
			Assert.False(form.IsDisposed);
			TestEnv.PumpUntil(() => form.ProxyControl == null);
			form.Close();
			Assert.True(form.IsDisposed);
		}
	}
}
