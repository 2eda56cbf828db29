using System;
using System.Drawing;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// Draws a SimpleSelector as a tab strip: every item side by side in equal widths, the current
	/// one bold on a shaded tab. Clicking a tab moves to it and picks it.
	/// </summary>
	public class TypeBSimpleSelectorHandler : ISupportSimpleSelector
	{
		public bool SelectOnClick
		{
			get { return true; }
		}

		public void Draw(Graphics g, Rectangle rc, SimpleSelector selector, bool bFocus)
		{

			for (int i = 0; i < selector.Count; i++)
			{
				Rectangle rcItem = Utility.ColumnRect(rc, selector.Count, i);
				bool current = (i == selector.SelectedIndex);
				if (current)
				{
					g.FillRectangle(bFocus ? Constants.ShadingBrush : Constants.InactiveShadingBrush, rcItem);
					g.DrawRectangle(Constants.SeparatorLinePen, rcItem.X, rcItem.Y, rcItem.Width - 1, rcItem.Height - 1);
				}
				g.DrawString(Convert.ToString(selector.GetItem(i)), current ? Constants.FontBold : Constants.FontNormal, Constants.BlackBrush, rcItem, Constants.CenteredLineFormat);
			}
			g.DrawLine(Constants.SeparatorLinePen, rc.Left, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		public int HitTest(Rectangle rc, SimpleSelector selector, Point pt)
		{
			if (selector.Count == 0 || !rc.Contains(pt))
			{
				return -1;
			}
			return Math.Min(selector.Count - 1, (pt.X - rc.X) * selector.Count / Math.Max(1, rc.Width));
		}
	}
}
