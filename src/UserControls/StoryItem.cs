/*
 * Lays out one story row as optional stacked sections: a bold symbol line, a date line, then the
 * time-and-title line, with an optional rule at the bottom. Height reports how many pixels a
 * caller should give Render for the chosen flags. Render then records the area left below the
 * header lines in rcItem.
 */
using System.Drawing;

using PEXShared.Controls;
using PEXShared.Miscellaneous;
using PEXShared.Handler_Support;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Money.UserControls
{
	public class StoryItem
	{
		/// <summary>
		/// These are static, so changing a row height affects every StoryItem at once.
		/// </summary>
		public static int symbHeight = 20;
		public static int dateHeight = 12;
		public static int stryHeight = 15;
		public int Height
		{
			get 
			{
				// The story line always counts, and DrawLine adds one more stryHeight; with symbol
				// and date on and no line, the total is 20+12+15 = 47.
				int total = 0;
				if ( DrawSymbol )
					total += symbHeight;
				if ( DrawDate )
					total += dateHeight;
				if ( DrawLine )
					total += stryHeight;
                total += stryHeight;
                
				return total;
			}
		}
		public string Symbol = string.Empty;
		public string Date = string.Empty;
		public string Time = string.Empty;
		public string Title = string.Empty;
		public string ID = string.Empty;

		public bool DrawSymbol = false;
		public bool DrawDate = false;
		public bool DrawLine = false;
		public Rectangle rcItem = Rectangle.Empty;

		public StoryItem()
		{
		}

		public void Render(Graphics g,Rectangle rc,bool Selected, bool HasFocus)
		{
			StringFormat format = new StringFormat();

			if ( DrawSymbol )
			{
				Rectangle rcSymb = rc;
				rcSymb.Height = symbHeight;
				rcSymb.X += 4;

				format.LineAlignment = StringAlignment.Center;
				g.DrawString(Symbol,Constants.FontBold,Constants.BlackBrush,rcSymb,format);
				rc.Height -= rcSymb.Height;
				rc.Y +=rcSymb.Height;
			}

			if ( DrawDate )
			{
				Rectangle rcDate = rc;
				rcDate.Height = dateHeight;
				rcDate.X += 4;

				format.LineAlignment = StringAlignment.Center;
				g.DrawString(Date,Constants.FontNormal,Constants.BlackBrush,rcDate,format);
				rc.Height -= rcDate.Height;
				rc.Y +=rcDate.Height;
			}


			// An empty Title draws no story line and no selection shading; a selected row is
			// shaded with ShadingBrush when HasFocus is set and with InactiveShadingBrush
			// otherwise.
			if ( Title != string.Empty )
			{
				Rectangle rcStory = rc;
				rcStory.Height = stryHeight;

				if ( Selected )
				{
					if ( HasFocus )
						g.FillRectangle(Constants.ShadingBrush,rcStory);
					else
						g.FillRectangle(Constants.InactiveShadingBrush,rcStory);
				}


				rcStory.X += 10;
				g.DrawString(Time,Constants.FontNormal,Constants.BlackBrush,rcStory);
				// Time sits 10 pixels in, and the title starts 55 pixels further along, at 65.
				rcStory.X += 55;
				g.DrawString(Title,Constants.FontNormal,Constants.BlackBrush,rcStory);
			}

			if ( DrawLine )
				g.DrawLine(Constants.BlackPen,4,rc.Bottom-1,rc.Width-4,rc.Bottom-1);

			format.Dispose();
			rcItem = rc;
		}
	}
}
