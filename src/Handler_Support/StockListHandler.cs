using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Handler_Support;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace Money.Handler_Support
{
	/// <summary>
	/// UI handler for managing the stock list
	/// </summary>
	public class StockListHandler : BaseListHandler
	{
		protected RenderedListControl RenderedList;
		protected List<int> ItemHeights = new List<int>();
		/// <summary>
		/// The arrow images are static, so they load once for all handler instances; the
		/// constructor fills only those still null.
		/// </summary>
		private static Image imgUp = null;
		private static Image imgDn = null;
		private static Image imgUnk = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="rlControl">RenderedItems control that this handler manages</param>
		public StockListHandler(Control rlControl)
		{
			if (imgUp == null)
			{
				imgUp = Utility.LoadImage( "ExpressResources.Money.up.png" );
			}

			if (imgDn == null)
			{
				imgDn = Utility.LoadImage( "ExpressResources.Money.down.png" );
			}

			if (imgUnk == null)
			{
				imgUnk = Utility.LoadImage( "ExpressResources.Money.unknown.png" );
			}

			// The "as" cast leaves RenderedList null when the control passed in is not a
			// RenderedListControl.
			RenderedList = rlControl as RenderedListControl;
		}

		/// <summary>
		/// List the name of the handler
		/// </summary>
		/// <returns>the name of the handler</returns>
		public override string ToString()
		{
			return "StockListHandler";
		}

		/// <summary>
		/// Set the selected/current item
		/// </summary>
		/// <param name="Item"></param>
		public void SetSelectedItem(StockItem Item)
		{
			// Set the selected item
			if (MoneySettings.Instance.Items.Contains(Item))
			{
				// IndexOf finds the first match, so with duplicate items the first copy becomes
				// selected.
				_Index = MoneySettings.Instance.Items.IndexOf(Item);
			}
		}

		/// <summary>
		/// Get the size (height) of the item at the specified index
		/// </summary>
		/// <param name="ndx"></param>
		/// <returns></returns>
		public override int GetItemSize(int ndx)
		{
			return _ItemSize;
		}

		/// <summary>
		/// Get the item at the specified index
		/// </summary>
		/// <returns></returns>
		public override object GetItem(int ndx)
		{
			// When an ad is shown it takes row 0, so every stock row sits one below its index in
			// Items.
			if (ShowAd())
			{
				if (ndx == 0) { return null; }
				else { ndx--; }
			}

			// Out-of-range indexes return null rather than throwing.
			if (ndx >= 0 && ndx < MoneySettings.Instance.Items.Count)
			{
				return MoneySettings.Instance.Items[ndx];
			}
				
			return null;
		}

		/// <summary>
		/// Get the number of items in the handler list
		/// </summary>
		/// <returns></returns>
		public override int GetNumItems()
		{
			// The count covers stock items only and does not include the ad row that GetItem
			// allows for.
			return MoneySettings.Instance.Items.Count;
		}

		/// <summary>
		/// Render the item at the specified index
		/// </summary>
		/// <param name="g">Graphics</param>
		/// <param name="rc">the display rect of the item</param>
		/// <param name="ndx">the item index to render</param>
		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			// Here ndx indexes Items directly, with no ad offset, and an out-of-range value
			// throws.
			StockItem item = MoneySettings.Instance.Items[ndx];
			SolidBrush pb = Constants.BlackBrush;
			StringFormat sf = new StringFormat();
			Image img = imgUnk;
			Rectangle r = rc;

			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Far;

			// Zero change keeps the unknown arrow and the black brush; only a nonzero change picks
			// an arrow and a colour.
			if (item.Change < 0) {img = imgDn;pb = Constants.RedBrush;}
			else if (item.Change > 0) {img = imgUp;pb = Constants.DkGreenBrush;}

			int y;
			
			if (img != null)
			{
				y = rc.Y + ((rc.Height - img.Height)/2);
				Utility.DrawImageTransparent(g,img,Configuration.ScaleX(2),y);
			}

			string str = string.Empty;

			if (item.IsValidSymbol)
			{

				// Trade, change and percent are joined with commas into one right-aligned string,
				// drawn on the same rect as the symbol.
				str = string.Format("{0},{1},{2}", Utility.FormatCurrency(item.Trade, 8), Utility.FormatSigned(item.Change, 6), Utility.FormatPercent(item.PercentChange, 6));
			}
			else
			{
				str = SharedStrings.InvalidStockSymbol;
			}

			g.DrawString(str, Constants.FontBold, pb, r, sf);

			// Draw Stock name aligned with right side of image graphic
			string sym = item.Symbol;
			// Only the text after the first colon is shown, so a symbol like "X:ABC" draws as
			// "ABC".
			int loc = sym.IndexOf(':');

			if (loc != -1)
			{
				sym = sym.Substring(loc + 1);
			}

			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;

			// This dereferences img even though the draw above checks it for null, so a missing
			// image throws here.
			r.X += img.Width + Configuration.ScaleX(5);

			g.DrawString(sym, Constants.FontBold, pb, r, sf);

			g.DrawLine(Constants.SeparatorLinePen,0,rc.Bottom - 1,rc.Right,rc.Bottom - 1);
		}
	}
}
