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
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		/// <summary>
		/// Highlights the command bar button with that text and presses Enter on it.
		/// </summary>
		private static void Command(MainForm form, string text)
		{
			TuxedoCommandBar bar = (TuxedoCommandBar) TestEnv.Get(form, "CommandBar");
			List<TuxedoCommandBarItem> items = (List<TuxedoCommandBarItem>) TestEnv.Get(bar, "items");
			Assert.True(bar.Visible);
			while (bar.MoveLeft(false)) { }
			for (int i = items.FindIndex(item => item.Text == text); i > 0; i--)
				bar.MoveRight(false);
			bar.Action();
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		private static void Key(MainForm form, Keys key)
		{
			TestEnv.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(key));
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		private static List<string> CommandTexts(MainForm form)
		{
			TuxedoCommandBar bar = (TuxedoCommandBar) TestEnv.Get(form, "CommandBar");
			return ((List<TuxedoCommandBarItem>) TestEnv.Get(bar, "items")).Select(item => item.Text).ToList();
		}

		/// <summary>
		/// Selects the row holding the item in a list and presses Enter on it.
		/// </summary>
		private static void Choose(MainForm form, string list, object item)
		{
			RenderedListControl control = (RenderedListControl) TestEnv.Get(form, list);
			BaseListHandler handler = (BaseListHandler) control.SupportRenderedListHandler;
			int row = Enumerable.Range(0, handler.GetNumItems()).First(i => Equals(handler.GetItem(i), item));
			handler.SetSelectedIndex(row);
			control.Action();
			TestEnv.PumpUntil(() => form.ProxyControl == null);
		}

		private static NewsItem FirstStory(string category)
		{
			return NewsItemsCache.Instance.GetItemsForCategory(category)[0];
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
			Command(form, "Update");
			Choose(form, "EntryList", "BUSINESS");
			NewsItem story = FirstStory("BUSINESS");
			Choose(form, "StoryList", story);
			Assert.Equal(MainForm.ViewTypes.STORY_DETAIL, form.ViewType);
			Assert.True(story.ReadStory);
			Command(form, "Back");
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
			Command(form, "Update");
			Choose(form, "EntryList", "MARKETS");
			NewsItem story = FirstStory("MARKETS");
			string summary = story.Story;
			Choose(form, "StoryList", story);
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
			Command(form, "Update");
			Choose(form, "EntryList", "MARKETS");
			NewsItem story = NewsItemsCache.Instance.GetItemsForCategory("MARKETS").First(item => item.HasImage == 'Y');
			Choose(form, "StoryList", story);
			System.Drawing.Image shown = null;
			TestEnv.Answer(f => { shown = ((ImageViewerForm) f).Image; return DialogResult.OK; });
			Command(form, "Image");
			TestEnv.PumpUntil(() => shown != null);
			Assert.Same(story.NewsImage, shown);
			form.Dispose();
		}

		[Fact]
		public void MailNeedsAnAccountAndAsksWhichOfSeveral()
		{
			string cache = TestEnv.Fresh();
			MainForm form = Open();
			Command(form, "Update");
			Choose(form, "EntryList", "MARKETS");
			NewsItem story = FirstStory("MARKETS");
			Choose(form, "StoryList", story);
			TestEnv.Answer(DialogResult.OK);
			Command(form, "Mail");
			Assert.Equal(SharedStrings.NoActiveEmailAcctsMsg, TestEnv.Dialogs.Last());

			ExpressSettings.MailAccounts = "Home,Work";
			TestEnv.Answer(f => { ((ListBox) f.Controls.Find("lbAccounts", true)[0]).SelectedIndex = 1; return DialogResult.OK; },
				f => { ((OutlookEMailForm) f).rfTo.StrFieldValue = "ann@example.com"; return DialogResult.OK; });
			Command(form, "Mail");
			string sent = File.ReadAllText(Directory.GetFiles(Path.Combine(cache, "Outbox", "Work"), "*.txt").Single());
			Assert.Contains("ann@example.com", sent);
			Assert.Contains(story.Title, sent);
			form.Dispose();
		}

		[Fact]
		public void SettingsSaveChangesTheEntryListAndCancelDoesNot()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			RenderedListControl entries = (RenderedListControl) TestEnv.Get(form, "EntryList");
			TestEnv.Answer(f => DialogResult.Cancel);
			Command(form, "Settings");
			Assert.Equal(4, entries.SupportRenderedListHandler.GetNumItems());
			TestEnv.Answer(f =>
			{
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
			TestEnv.Answer(f => { ((CheckBox) f.Controls.Find("cbShowToolbar", true)[0]).Checked = false; return DialogResult.OK; });
			Menu(form, "menuItem_ExpressSettings");
			Assert.False(ExpressSettings.ShowToolbar);
			Assert.False(((TuxedoCommandBar) TestEnv.Get(form, "CommandBar")).Visible);
			TestEnv.Answer(DialogResult.OK, DialogResult.OK);
			Menu(form, "menuAbout");
			Menu(form, "menuItemHelp");
			Assert.Contains(TestEnv.Dialogs, text => text.Contains("Help"));
			form.Dispose();
		}

		[Fact]
		public void BackFollowsHistoryAndClosingSavesEveryCache()
		{
			string cache = TestEnv.Fresh();
			MainForm form = Open();
			Command(form, "Update");
			Choose(form, "EntryList", "MARKETS");
			Choose(form, "StoryList", FirstStory("MARKETS"));
			Command(form, "Back");
			Assert.Equal(MainForm.ViewTypes.STORY_LIST, form.ViewType);
			Command(form, "Page One");
			Assert.True(form.IsDisposed);
			Assert.Equal(PEXShared.Forms.CommonViewType.PageOne, form.ReturnType);
			int stories = NewsItemsCache.Instance.TotalItems("MARKETS");

			TestEnv.Fresh();
			ExpressSettings.CacheFolder = cache;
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
			for (int i = 0; i < 4; i++)
				Key(form, Keys.Down);
			Assert.Same(TestEnv.Get(form, "CommandBar"), form.ActiveControl);
			Key(form, Keys.Right);
			Key(form, Keys.Return);
			Assert.True(NewsItemsCache.Instance.TotalItems("MARKETS") > 0);
			Key(form, Keys.Up);
			Assert.Same(entries, form.ActiveControl);
			form.Dispose();
		}
	}
}
