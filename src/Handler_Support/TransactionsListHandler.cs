/*
 * Draws transaction rows for a list, either as a one-line summary or as a two-line detail view,
 * depending on the Summary flag. GetItemSize and OnDrawItem both read that flag, so it should be
 * set before the list measures and paints rows. OnDrawItem hands each row to DrawSummary or
 * DrawDetail and then draws a separator along the row's bottom edge. DrawDetail reuses DrawSummary
 * for its first line.
 */
using System;
using System.Drawing;

using Money.Data;
using PEXShared.Miscellaneous;
using PEXShared.Handler_Support;


namespace Money.Handler_Support
{
	/// <summary>
	/// Summary description for TransactionsListHandler.
	/// </summary>
	internal class TransactionsListHandler : BaseListHandler
	{
		public bool Summary ;

		public override int GetItemSize(int ndx)
		{
			// Summary rows use the base class's _ItemSize. Detail rows are a fixed 40 pixels so
			// the second line, drawn 15 pixels lower, fits.
			int size = _ItemSize;

			if (!Summary)
				size = 40;

			return size;
		}

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			TransactionItem item = _Items[ndx] as TransactionItem ;

			// Only the text area loses 2 pixels on each side. The separator below still starts at
			// x 0.
			rc.Inflate(-2, 0);

			if (Summary)
			{
				DrawSummary(g, rc, item) ;
			}
			else
			{
				DrawDetail(g, rc, item);
			}

			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}

		private void DrawSummary(Graphics g, Rectangle rc, TransactionItem item)
		{
			//
			// Draw the date at the top
			//
			StringFormat format = new StringFormat();

			// Month and day are padded to two digits, so month 3 and day 7 come out as "03/07/"
			// followed by the year.
			string Date = String.Format("{0,2:00}/{1,2:00}/{2}", item.Date.Month, item.Date.Day, item.Date.Year);
			string Symbol = item.Symbol;
			if (Symbol.Equals(String.Empty))
				Symbol = "-";

			string Amount = Utility.FormatCurrency(item.Amount,8);
			// When shares were traded, the amount becomes shares times price in the "C" format.
			// For example, 10 shares at 2.50 replaces the FormatCurrency amount with 25.00 in
			// currency form.
			if (item.TxnShares > 0)
				Amount = (item.TxnShares * item.Price).ToString("C");

			g.DrawString(Date, Constants.FontNormal, Constants.BlackBrush, rc);

			format.Alignment = StringAlignment.Far;
			g.DrawString(Amount, Constants.FontNormal, Constants.BlackBrush, rc, format);

			// The type label starts 5 pixels past the measured date width, and the symbol starts
			// 60 pixels after that. The right-aligned amount shares the same rectangle, so long
			// text can overlap it.
			SizeF size = g.MeasureString(Date, Constants.FontNormal);
			rc.X += (int)size.Width + 5;
			g.DrawString(item.TypeString, Constants.FontBold, Constants.BlackBrush, rc);

			rc.X += 60;
			g.DrawString(Symbol, Constants.FontNormal, Constants.BlackBrush, rc);
		}

		private void DrawDetail(Graphics g, Rectangle rc, TransactionItem item)
		{
			string Shares = "-";

			if (item.TxnShares > 0)
				Shares = String.Format("Shares: {0}", item.TxnShares.ToString("N"));

			string txt = "-";

			if (item.Price > 0)
				txt = String.Format("{0}/share", Utility.FormatCurrency(item.Price,8));

			DrawSummary(g, rc, item);

			// The second line holds the share count on the left and the per-share price on the
			// right. Each falls back to "-" when its value is zero or negative.
			rc.Y += 15;
			g.DrawString(Shares, Constants.FontNormal, Constants.BlackBrush, rc);

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Far;
			

			g.DrawString(txt, Constants.FontNormal, Constants.BlackBrush, rc, format);
		}

		public TransactionsListHandler()
		{
		}
	}
}
