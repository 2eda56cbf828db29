using System.Drawing;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// The stories of one news category in a RenderedListControl: title (bold while unread, with
	/// a dot) over the date.
	/// </summary>
	public class StoryListHandler : BaseListHandler
	{
		private RenderedListControl listControl;
		private CategoryItem categoryItem = null;

		public StoryListHandler(RenderedListControl listControl)
		{
			this.listControl = listControl;
		}

		/// <summary>
		/// Setting it loads that category's stories from NewsItemsCache and selects the first.
		/// </summary>
		public CategoryItem CategoryItem
		{
			get { return categoryItem; }
			set
			{
				categoryItem = value;
				_Index = 0;
				RefreshFromCache();
			}
		}

		/// <summary>
		/// ID of the category shown; empty when none.
		/// </summary>
		public string CategoryID
		{
			get { return (categoryItem == null) ? string.Empty : categoryItem.CategoryID; }
		}

		/// <summary>
		/// Reloads the category's stories from NewsItemsCache, keeping the selected story selected
		/// when it is still there.
		/// </summary>
		public void RefreshFromCache()
		{
			object selected = GetSelectedItem();
			_Items.Clear();
			if (categoryItem != null)
			{
				foreach (NewsItem item in NewsItemsCache.Instance.GetItemsForCategory(categoryItem.CategoryID))
				{
					_Items.Add(item);
				}
			}
			int ndx = (selected == null) ? -1 : _Items.IndexOf(selected);
			_Index = (ndx >= 0) ? ndx : 0;
			if (listControl != null)
			{
				listControl.Invalidate();
			}
		}

		public override int GetItemSize(int ndx)
		{
			return Constants.FontBoldHeight + Constants.FontNormalHeight + Configuration.ScaleY(6);
		}

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			NewsItem item = _Items[ndx] as NewsItem;
			if (item == null)
			{
				return;
			}

			int indent = Configuration.ScaleX(12);
			Rectangle rcTitle = new Rectangle(rc.X + indent, rc.Y + Configuration.ScaleY(2), rc.Width - indent - Configuration.ScaleX(2), Constants.FontBoldHeight);
			Rectangle rcDate = new Rectangle(rcTitle.X, rcTitle.Bottom, rcTitle.Width, Constants.FontNormalHeight);
			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			sf.Trimming = StringTrimming.EllipsisCharacter;

			if (!item.ReadStory)
			{
				int d = Configuration.ScaleX(6);
				g.FillEllipse(Constants.BlueBrush, rc.X + (indent - d) / 2, rcTitle.Y + (rcTitle.Height - d) / 2, d, d);
			}
			g.DrawString(item.Title, item.ReadStory ? Constants.FontNormal : Constants.FontBold, Constants.BlackBrush, rcTitle, sf);
			g.DrawString(StoryHandler.DateText(item), Constants.FontNormal, Constants.BlackBrush, rcDate, sf);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
	}
}
