using System;
using System.Drawing;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// Draws a SimpleSelector as the current item between a left and a right arrow (a stock shows
	/// its symbol). Clicking an arrow moves to the previous or next item; clicking the middle picks
	/// the current one.
	/// </summary>
	public class TypeCSimpleSelectorHandler : ISupportSimpleSelector
	{
		public bool SelectOnClick
		{
			get { return false; }
		}

		public void Draw(Graphics g, Rectangle rc, SimpleSelector selector, bool bFocus)
		{
			if (bFocus)
			{
				g.FillRectangle(Constants.ShadingBrush, rc);
			}

			int arrow = rc.Height;
			int ndx = selector.SelectedIndex;
			if (ndx > 0 || (selector.LoopItems && selector.Count > 1))
			{
				DrawArrow(g, new Rectangle(rc.X, rc.Y, arrow, rc.Height), true);
			}
			if ((ndx >= 0 && ndx < selector.Count - 1) || (selector.LoopItems && selector.Count > 1))
			{
				DrawArrow(g, new Rectangle(rc.Right - arrow, rc.Y, arrow, rc.Height), false);
			}

			object item = selector.GetItem(ndx);
			if (item != null)
			{
				StockItem stock = item as StockItem;
				string text = (stock != null) ? stock.Symbol : Convert.ToString(item);
				g.DrawString(text, Constants.FontBold, Constants.BlackBrush, new Rectangle(rc.X + arrow, rc.Y, rc.Width - 2 * arrow, rc.Height), Constants.CenteredLineFormat);
			}
			g.DrawLine(Constants.SeparatorLinePen, rc.Left, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		public int HitTest(Rectangle rc, SimpleSelector selector, Point pt)
		{
			int count = selector.Count;
			if (count == 0 || !rc.Contains(pt))
			{
				return -1;
			}

			int step = 0;
			if (pt.X < rc.X + rc.Height)
			{
				step = -1;
			}
			else if (pt.X >= rc.Right - rc.Height)
			{
				step = 1;
			}

			int ndx = selector.SelectedIndex + step;
			if (ndx < 0 || ndx >= count)
			{
				ndx = selector.LoopItems ? (ndx + count) % count : -1;
			}
			return ndx;
		}

		private void DrawArrow(Graphics g, Rectangle rc, bool bLeft)
		{
			int half = rc.Height / 4;
			int cx = rc.X + rc.Width / 2;
			int cy = rc.Y + rc.Height / 2;
			Point[] pts = bLeft
				? new Point[] { new Point(cx - half, cy), new Point(cx + half, cy - half), new Point(cx + half, cy + half) }
				: new Point[] { new Point(cx + half, cy), new Point(cx - half, cy - half), new Point(cx - half, cy + half) };
			g.FillPolygon(Constants.BlackBrush, pts);
		}
	}
}
