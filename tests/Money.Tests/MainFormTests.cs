using System.Windows.Forms;
using Money.Forms;
using PEXShared.Controls;
using PEXShared.Data;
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

		[Fact]
		public void StartShowsEntryScreen()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			Assert.Equal(MainForm.ViewTypes.ENTRY, form.ViewType);
			Assert.True(((RenderedListControl) TestEnv.Get(form, "EntryList")).Visible);
			form.Dispose();
		}

		[Fact]
		public void EmptyCategoryAsksThenUpdates()
		{
			TestEnv.Fresh();
			MainForm form = Open();
			TestEnv.Answer(DialogResult.Yes);
			form.ShowNewsCategory("MARKETS");
			TestEnv.PumpUntil(() => form.ViewType == MainForm.ViewTypes.STORY_LIST);
			Assert.True(NewsItemsCache.Instance.TotalItems("MARKETS") > 0);
			form.Dispose();
		}
	}
}
