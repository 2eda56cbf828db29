using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using Money.Data;

namespace Money.UserControls
{
	/// <summary>
	/// Summary description for HistoricalVolume.
	/// </summary>
	public class HistoricalVolumeView : UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components;
		protected IProvideHistoryItems pPHI;
		protected IProvideScrollInfo pPSI;
		protected IProvideDataView pPDV;
		protected DBGraphics memGraphics = new DBGraphics();
		private Pen LtBluePen = new Pen(Color.LightBlue);

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null){components.Dispose();}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
		#endregion
		
		/// <summary>
		/// Constructor
		/// </summary>
		public HistoricalVolumeView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Interface to provide access to HistoryItems
		/// </summary>
		/// <param name="intf">interface to provide items</param>
		public void SetIProvideHistItems(IProvideHistoryItems intf)
		{
			pPHI = intf;
		}

		/// <summary>
		/// Interface to provide access to ScrollInfo
		/// </summary>
		/// <param name="intf">interface to provide scroll information</param>
		public void SetIProvideScrollInfo(IProvideScrollInfo intf)
		{
			pPSI = intf;
		}

		/// <summary>
		/// Interface to provide access to provide data view info
		/// </summary>
		/// <param name="intf">interface to provide data view info</param>
		public void SetIProvideDataView(IProvideDataView intf)
		{
			pPDV = intf;
		}

		/// <summary>
		/// Refresh portfolio view
		/// </summary>
		public void RefreshView()
		{
		}

		/// <summary>
		/// Handles OnMouseDown event
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Handles OnMouseUp event
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Handles OnPaintBackground event
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Handles OnResize event
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnResize(EventArgs e)
		{
		}

		/// <summary>
		/// Handles OnPaint event
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The buffer is prepared on every paint; if double buffering is unavailable, drawing
			// goes straight to the screen Graphics.
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
			Graphics g = e.Graphics;

			if (memGraphics.CanDoubleBuffer()) { g = memGraphics.g; }

			// fill in background
			g.FillRectangle(Constants.WhiteBrush,0,0,this.ClientRectangle.Width, this.ClientRectangle.Height);

			// draw lines
			g.DrawLine(Constants.SeparatorLinePen,0,0,this.ClientRectangle.Width,0);
			g.DrawLine(Constants.ShadingPen,0,1,this.ClientRectangle.Width,1);

			if (pPHI != null && pPSI != null && pPDV != null)
			{
				int x = pPSI.GetScrollPos();
				int Count = pPHI.GetItemCount(0);
				int itemspacing = pPDV.GetItemSpacing();
				Pen p = new Pen(Color.DarkBlue);
				int max = pPHI.MaxVolume(0);
				double volPerPixel;

				// Adding 10% headroom keeps the tallest bar below the top edge: a max of 5,000,000
				// becomes 5,500,000.
				max += (int)(max * 0.10);

				// Volume per pixel, kept as a fraction so that a max below the height still
				// scales its bars; a max of 0 counts as 1, so volumes of 0 lie on the bottom.
				volPerPixel = (double)Math.Max(max, 1)/this.ClientRectangle.Height;

				DrawGrid(g,max);

				for (int i = 0; i < Count; i++)
				{
					// The rightmost 40 pixels are kept for the volume labels drawn by DrawGrid.
					if ((x + itemspacing) > (this.ClientRectangle.Right - 40))
					{
						break;
					}

					// Bars scrolled left of zero are skipped, but x still advances so later bars
					// stay aligned.
					if ((x + itemspacing) > 0)
					{
						HistoryItem hi = pPHI.GetItem(0, i);
						int y = this.ClientRectangle.Bottom - (int)(hi.Volume / volPerPixel);

						g.DrawLine(p, x, y, x, this.ClientRectangle.Bottom);
					}

					x += itemspacing;
				}

				p.Dispose();
			}

			if (memGraphics.CanDoubleBuffer()){ memGraphics.Render(e.Graphics);	}
		}

		// Draw the grid
		protected void DrawGrid(Graphics g, int maxvol)
		{
			int xincrement = pPDV.GetGridSpacing();
			int x = pPSI.GetScrollPos();
			StringFormat sf = new StringFormat();
			CultureInfo US = new CultureInfo("en-us");

			sf.Alignment = StringAlignment.Center;

			// How many horizontal lines should we draw
			int nLines;
			double granularity;
			double display;
			Rectangle r = this.ClientRectangle;
			// The label box is 40 wide at the bottom-right and moves up one font height for each
			// grid line.
			Rectangle rc = new Rectangle(r.Width - 40,this.ClientRectangle.Bottom - Constants.FontBoldHeight,40, Constants.FontBoldHeight);

			// One grid line per font height; a height below the font height gives 0 lines, and
			// none is drawn.
			nLines = this.ClientRectangle.Height / Constants.FontBoldHeight;
			// The step is converted to millions afterwards: 5,500,000 over 10 lines gives a step of
			// 0.55M.
			granularity = (double)maxvol/nLines;
			granularity /= 1000000;
			display = granularity;

			for (int z = 0; z < nLines; z++)
			{
				g.DrawLine(LtBluePen,0,rc.Y,this.ClientRectangle.Width - 40,rc.Y);
				// The label is shifted up half a line to centre it on the grid line, then put back
				// before moving to the next line.
				rc.Y -= (Constants.FontBoldHeight / 2);
				// The millions are shown with up to one decimal, so small steps like 0.55 read
				// "0.6M", "1.1M" and so on.
				g.DrawString(display.ToString("0.#", US) + "M", Constants.FontBold, Constants.BlackBrush, rc, sf);
				rc.Y += (Constants.FontBoldHeight / 2);
				rc.Y -= Constants.FontBoldHeight;
				display+=granularity;
			}
			sf.Dispose();

			// Vertical lines start from the scroll position and stop before the 40-pixel label
			// column.
			while (x <= (this.ClientRectangle.Right - 40))
			{
				if (x > 0)
				{
					g.DrawLine(this.LtBluePen,x,this.ClientRectangle.Top + 2,x,this.ClientRectangle.Bottom);
				}

				x += xincrement;
			}
		}

		/// <summary>
		/// Move down to next item in ui
		/// </summary>
		/// <returns>true if handles operation</returns>
		public bool MoveDown()
		{
			return false;
		}
		
		/// <summary>
		/// Move up to next item in ui
		/// </summary>
		/// <returns>true if handles operation</returns>
		public bool MoveUp()
		{
			return false;
		}

		/// <summary>
		/// Move Left to next item in ui
		/// </summary>
		/// <returns>true if handles operation</returns>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Move Right to next item in ui
		/// </summary>
		/// <returns>true if handles operation</returns>
		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		/// <summary>
		/// Invoke the action of the active item in ui
		/// </summary>
		/// <returns>true if handles operation</returns>
		public bool Action()
		{
			return false;
		}

		/// <summary>
		/// Sets the focus to the current item
		/// </summary>
		/// <returns></returns>
		public bool SetFocus()
		{
			return false;
		}

		/// <summary>
		/// Move the focus from the current item
		/// </summary>
		/// <returns>true if handles operation</returns>
		public bool LoseFocus()
		{
			return false;
		}

		/// <summary>
		/// Provide handling of key events
		/// </summary>
		/// <param name="e">key event arguments</param>
		/// <returns>true if handled</returns>
		public bool HandleKey(KeyEventArgs e) { return false; }
	}

	class HistoryDataSet
	{
		public List<HistoryItem> Results;
		public float MaxPrice;
		public float MinPrice;
		public int MaxVolume;
		public int MinVolume;
		public string Symbol = string.Empty;
	}
}
