using System.IO;
using System.Windows.Forms;
using Money.Forms;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Xunit;

namespace Money.Tests
{
	/// <summary>
	/// The main form against the stand-ins of the purchase service and the device's mail.
	/// </summary>
	public class StandInTests
	{
		private static MainForm Open()
		{
			MainForm form = new MainForm();
			form.Show();
			TestEnv.PumpUntil(() => form.Visible);
			return form;
		}

		private static void Key(MainForm form, Keys key)
		{
			TestEnv.Call(form, "MainForm_KeyDown", form, new KeyEventArgs(key));
		}

		[Fact]
		public void UnpaidPortfolioTrackingStaysOnEntryScreen()
		{
			TestEnv.Fresh();
			MoneySettings.Instance.AutoUpdatePortfolio = false;
			MainForm form = Open();
			TestEnv.Answer(DialogResult.Cancel); // a dialog opened here would otherwise hang the test
			Key(form, Keys.Return);
			Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);

			// The same Enter opens the stock list once the test marks the channel purchased.
			ChannelManagement.MarkPurchasedForTest("MONEY");
			Key(form, Keys.Return);
			Assert.Equal(MainForm.ViewTypes.STOCK_MAIN, form.ViewType);
			form.Dispose();
		}

		/// <summary>
		/// Entry list, Market News (empty: asks, updates), first story in the viewer.
		/// </summary>
		private static NewsItem OpenStory(MainForm form)
		{
			TestEnv.Answer(DialogResult.Yes);
			Key(form, Keys.Down);
			Key(form, Keys.Return);
			TestEnv.PumpUntil(() => form.ViewType == MainForm.ViewTypes.STORY_LIST);
			Key(form, Keys.Return);
			Assert.Equal(MainForm.ViewTypes.STORY_DETAIL, form.ViewType);
			return ((StoryHandler) TestEnv.Get(form, "StoryHandler")).Story;
		}

		private static DialogResult Address(Form f, DialogResult result)
		{
			OutlookEMailForm mail = f as OutlookEMailForm;
			if (mail != null)
				mail.rfTo.StrFieldValue = "reader@example.com";
			return result;
		}

		private static void Mail(MainForm form)
		{
			((MenuItem) TestEnv.Get(form, "menuEMailStory")).PerformClick();
		}

		private static string[] Outbox(string cache, string account)
		{
			string folder = Path.Combine(cache, "Outbox", account);
			return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt") : new string[0];
		}

		[Fact]
		public void MailedStoryLandsInOutboxWithTitle()
		{
			string cache = TestEnv.Fresh();
			ExpressSettings.MailAccounts = "Work";
			MainForm form = Open();
			NewsItem story = OpenStory(form);
			TestEnv.Answer(f => Address(f, DialogResult.OK), f => DialogResult.Cancel);
			Mail(form);

			string text = File.ReadAllText(Assert.Single(Outbox(cache, "Work")));
			Assert.Contains("To: reader@example.com\r\n", text);
			Assert.Contains("Subject: " + story.Title + "\r\n", text);
			Assert.Contains(story.Story, text);
			form.Dispose();
		}

		[Fact]
		public void MailWithoutAccountOrCancelledSendsNothing()
		{
			string cache = TestEnv.Fresh();
			MainForm form = Open();
			OpenStory(form);
			TestEnv.Dialogs.Clear();
			TestEnv.Answer(f => DialogResult.OK, f => Address(f, DialogResult.Cancel));
			Mail(form);
			Assert.Equal(new[] { SharedStrings.NoActiveEmailAcctsMsg }, TestEnv.Dialogs);

			// With an account, the address form takes the Cancel still queued.
			ExpressSettings.MailAccounts = "Work";
			Mail(form);
			Assert.Equal(2, TestEnv.Dialogs.Count);
			Assert.Empty(Outbox(cache, "Work"));
			form.Dispose();
		}

		[Fact]
		public void SeveralAccountsAskWhich()
		{
			string cache = TestEnv.Fresh();
			ExpressSettings.MailAccounts = "Work, Home";
			MainForm form = Open();
			OpenStory(form);

			TestEnv.Answer(f =>
			{
				ListBox accounts = f.Controls["lbAccounts"] as ListBox;
				if (accounts != null)
					accounts.SelectedIndex = 1;
				return DialogResult.OK;
			}, f => Address(f, DialogResult.OK));
			Mail(form);
			Assert.Single(Outbox(cache, "Home"));

			// Cancel on the picker sends nothing; a fault that asks the address anyway gets OK.
			TestEnv.Answer(f => DialogResult.Cancel, f => Address(f, DialogResult.OK));
			Mail(form);
			Assert.Single(Outbox(cache, "Home"));
			Assert.Empty(Outbox(cache, "Work"));
			form.Dispose();
		}
	}
}
