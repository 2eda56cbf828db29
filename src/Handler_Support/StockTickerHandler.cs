/*
 * Builds the contents of a scrolling ticker from the configured index quotes. Refresh turns each
 * quote into measured, coloured text pieces and sums their widths. The ticker host reads these
 * pieces back through the count, item, total width, step size and timer interval members.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using PEXShared.Interfaces;
using PEXShared.Data;
using PEXShared.Miscellaneous;


using PEXShared;
using PEXShared.util.logging;

using Money.Data;

namespace Money.Handler_Support
{
	/// <summary>
	/// One piece of ticker text with its font, brush and pixel width, drawn left-aligned,
	/// vertically centred and without wrapping.
	/// </summary>
	public class TickerElement
	{
		String text = String.Empty;
		Font font;
		Brush brush = Constants.BlackBrush;
		StringFormat sf = new StringFormat();
		int width;

		public TickerElement(Graphics g, String text, Brush brush, Font font)
		{
			this.text = text;
			this.font = font;
			this.brush = brush;

			// calculate how wide this element wants to be
			width = g.MeasureString(text, font).ToSize().Width;
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Near;
			sf.FormatFlags = StringFormatFlags.NoWrap;
		}

		public int Width
		{
			get
			{
				return width;
			}
		}

		public void Render(Graphics g, Rectangle rc)
		{
			g.DrawString(text, font, brush, rc, sf);
		}
	}
	public class StockTickerHandler : ISupportTicker
	{
		List<TickerElement> Items = new List<TickerElement>();
		public StockTickerHandler()
		{
		}

		int _totalwidth = 0;
		string _TickerString = String.Empty;
		public void Refresh()
		{
			// create a dummy container and compute the required width
			using (Control dummy = new Control())
			{
				// A throwaway control supplies a Graphics object just for measuring text.
				Graphics g = dummy.CreateGraphics();
				
				_totalwidth = 0;
				Items.Clear();
				for (int n = 0; n < MoneySettings.Instance.Indicies.Count; n++)
				{
				    StockItem item = MoneySettings.Instance.Indicies[n];

				    Brush brush = Constants.BlackBrush;
				    // Green when the index is up, red when down, black when unchanged.
				    if (item.Change > 0 )
				        brush = Constants.DkGreenBrush;
				    else 
				        if (item.Change < 0)
				        brush = Constants.RedBrush;

					// Two pieces per index: the name in the normal font, then price and signed
					// change in bold, e.g. 1234.5 and 3.2 give "1234.50, +3.20  ".
					Items.Add(new TickerElement(g, String.Format("{0}: ", item.Company), brush, Constants.FontNormal));
					Items.Add(new TickerElement(g, String.Format("{0}, {1}  ", item.Trade.ToString("####0.00"), item.Change.ToString("+###0.00;-###0.00")), brush, Constants.FontBold));
				}

				// After all indexes come the last-update time and the delay notice, both in black.
				Items.Add(new TickerElement(g, String.Format("{0}  ", MoneySettings.Instance.DateLastUpdated.ToString("MM/dd/yyyy, h:mmtt")), Constants.BlackBrush, Constants.FontNormal));
				Items.Add(new TickerElement(g, String.Format("{0}  ", Strings.TwentyMinDelay), Constants.BlackBrush, Constants.FontBold));

				g.Dispose();

				// TotalWidth is the sum of all piece widths, e.g. 40 + 90 + 120 + 80 = 330.
				for (int n = 0; n < Items.Count; n++)
				{
					_totalwidth += Items[n].Width;
				}

			}
		}

		#region ISupportTicker Members

		public int TotalWidth
		{
			get
			{
				return _totalwidth;
			}
		}

		public object GetItem(int ndx)
		{
			if (ndx >= 0 && ndx < Items.Count)
			{
				return Items[ndx];
			}
			else
			{
				return null;
			}
		}

		public int GetNumItems()
		{
			return Items.Count;
		}

		public int GetTickerMovementPixels()
		{
			// The ticker moves one scaled pixel per tick, with a tick every 50 ms.
			return Configuration.ScaleX(1);
		}

		public int GetTimerInterval()
		{
			return 50;
		}

		#endregion
	}
}
