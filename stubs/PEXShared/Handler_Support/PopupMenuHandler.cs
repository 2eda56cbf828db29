using System.Drawing;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// The text items of a popup menu shown in a RenderedListControl.
	/// </summary>
	public class PopupMenuHandler : BaseListHandler
	{
		/// <summary>
		/// Draw a line between the items.
		/// </summary>
		public bool DrawItemSeparators = true;

		public PopupMenuHandler()
		{
			_ItemSize = Constants.FontNormalHeight + Configuration.ScaleY(6);
		}

		/// <summary>
		/// Height of all the rows together.
		/// </summary>
		public int GetTotalHeight()
		{
			int total = 0;
			int rows = GetNumItems() + (ShowAd() ? 1 : 0);
			for (int n = 0; n < rows; n++)
			{
				total += GetItemSize(n);
			}
			return total;
		}

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			Rectangle rcText = rc;
			rcText.X += Configuration.ScaleX(4);
			rcText.Width -= Configuration.ScaleX(4);
			g.DrawString(_Items[ndx].ToString(), Constants.FontNormal, Constants.BlackBrush, rcText, Constants.LineFormat);

			if (DrawItemSeparators && ndx < _Items.Count - 1)
			{
				g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			}
		}
	}
}
