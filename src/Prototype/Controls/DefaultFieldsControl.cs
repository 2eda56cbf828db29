/*
 * Draws one quote's details for Item as a fixed two-column panel, painting through a DBGraphics
 * back buffer when one is available and copying it to the screen at the end. The left column shows
 * last trade, date and time, change, and the day and 52-week ranges. The right column, split off
 * by a vertical rule 85 pixels from the right edge, shows previous close and open, then volume,
 * bid and ask only when they are nonzero. Focus arrives through ISupportTabbing: SetFocus and
 * LoseFocus flip a flag and repaint, and that flag picks a shaded or white background.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Interfaces;
using PEXShared.Controls;
using PEXShared.Handler_Support;

namespace Money.Prototype.Controls
{
	public class DefaultFieldsControl : UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components = null;
		private CustomFormChangeFocus changeFocusHandlers;
		/// <summary>
		/// Back buffer kept across paints; CreateDoubleBuffer is called with the current client
		/// size on every paint.
		/// </summary>
		DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Must be assigned before the control first paints, since OnPaint reads its fields with no
		/// null check.
		/// </summary>
		public StockItem Item = null;
		/// <summary>
		/// Set only by SetFocus and LoseFocus; it chooses the background brush in OnPaint.
		/// </summary>
		bool ControlHasFocus = false;

		public DefaultFieldsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.AutoScaleMode = AutoScaleMode.Inherit;
		}
		#endregion

		#region Event Handlers
		public event CustomFormChangeFocus CustomFormChangeFocus
		{
			add
			{
				// Handlers live in a private multicast delegate that is combined and removed by
				// hand, so subscribers are held only in changeFocusHandlers.
				changeFocusHandlers = (CustomFormChangeFocus)Delegate.Combine(changeFocusHandlers,value);
			}
			remove
			{
				changeFocusHandlers = (CustomFormChangeFocus)Delegate.Remove(changeFocusHandlers,value);
			}
		}
		protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
		{
			// An exception from any handler is logged as severe through the global logger and not
			// rethrown, so handlers after the failing one in the invocation list are not called.
			try
			{
				// Invokes the delegates.
				if(changeFocusHandlers != null)
				{
					changeFocusHandlers(this,e);
				}
			}
			catch(Exception ex)
			{
				PEXShared.util.logging.Logger.global.severe(ex.Message);
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Empty overrides skip the base UserControl behavior, so MouseDown and MouseUp events are
		/// not raised to subscribers.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e)
		{
		}
		protected override void OnMouseUp( MouseEventArgs e)
		{
		}

		/// <summary>
		/// OnPaint fills the whole client area itself, so no separate background erase is done.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			bool HasVol = true;
			bool HasBid = true;
			bool HasAsk = true;

			int coffset = 4;
			// Portrait screens double the extra gap between groups from 4 to 8 pixels.
			if (Configuration.IsPortraitScreen )
				coffset = 8;

			// A zero volume, ask or bid counts as absent, and that row is left out, moving any
			// rows below it up.
			if (Item.Volume == 0)
				HasVol = false;

			if (Item.Ask == 0)
				HasAsk = false;

			if (Item.Bid == 0)
				HasBid = false;

			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

			Graphics g = e.Graphics;
			// Drawing falls back to the screen Graphics when no back buffer exists, and the final
			// Render is skipped in that case too.
			if ( memGraphics.CanDoubleBuffer() ) 
				g = memGraphics.g;


			if ( ControlHasFocus)
				g.FillRectangle(Constants.ShadingBrush,0,0,this.ClientRectangle.Width,this.ClientRectangle.Height);
			else
				g.FillRectangle(Constants.WhiteBrush,0,0,this.ClientRectangle.Width,this.ClientRectangle.Height);

			string str = string.Empty;

			// The left column starts 10 pixels in and 5 down, and each line advances by
			// FontNormalHeight, bold headers included.
			Rectangle rc = this.ClientRectangle;
			rc.X += 10;
			rc.Y += 5;

			g.DrawString("Last Trade",Constants.FontBold,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = Item.Trade.ToString("c");
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = string.Format("{0} {1}",Item.Date,Item.Time);
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = string.Format("Change {0} ({1})",Utility.FormatSigned(Item.Change,6),Utility.FormatPercent(Item.PercentChange,6));
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
			// Groups are separated by a 120-pixel horizontal rule with coffset pixels of space
			// above and below it.
			rc.Y +=Constants.FontNormalHeight+coffset;
			g.DrawLine(Constants.BlackPen,rc.X,rc.Y,rc.X+120,rc.Y);
			rc.Y += coffset;

			g.DrawString("Range",Constants.FontBold,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = string.Format("Day: {0} - {1}",Item.DayLow.ToString("c"),Item.DayHigh.ToString("c"));			
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = string.Format("52 Week: {0}",Item.YearRange);
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);

			// The right column resets to the top; its rule sits 85 pixels from the right edge and
			// its text starts 10 pixels past the rule.
			rc = this.ClientRectangle;
			rc.X = ClientRectangle.Right-85;
			rc.Y +=  5;

			g.DrawLine(Constants.BlackPen,rc.X,rc.Y,rc.X,ClientRectangle.Bottom-5);

			rc.X += 10;

			g.DrawString("Prev Close",Constants.FontBold,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = Item.PreviousClose.ToString("c");
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight+coffset;

			g.DrawString("Open Price",Constants.FontBold,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight;
			str = Item.Open.ToString("c");
			g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
			rc.Y +=Constants.FontNormalHeight+coffset;

			if ( HasVol )
			{
				g.DrawString("Volume",Constants.FontBold,Constants.BlackBrush,rc);
				rc.Y +=Constants.FontNormalHeight;
				// With a culture using '.' for decimals, 1234567 formats as "1,234,567.00" and the
				// Replace leaves "1,234,567".
				str = Item.Volume.ToString("n").Replace(".00","");
				g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rc);
				rc.Y +=Constants.FontNormalHeight+coffset;
			}

			if ( HasBid )
			{
				// The label goes at the column start and the value 25 pixels to its right on the
				// same line.
				Rectangle rcColumn = rc;
				rcColumn.X += 25;
				str = Item.Bid.ToString("c");
				g.DrawString("Bid:",Constants.FontBold,Constants.BlackBrush,rc);
				g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rcColumn);
				rc.Y +=Constants.FontNormalHeight;
				rcColumn.Y +=Constants.FontNormalHeight;
			}

			if ( HasAsk )
			{
				Rectangle rcColumn = rc;
				rcColumn.X += 25;
				str = Item.Ask.ToString("c");
				g.DrawString("Ask:",Constants.FontBold,Constants.BlackBrush,rc);
				g.DrawString(str,Constants.FontNormal,Constants.BlackBrush,rcColumn);
			}

			if ( memGraphics.CanDoubleBuffer() ) 
				memGraphics.Render(e.Graphics);
		}
		#endregion

		#region ISupportTabbing Members

		/// <summary>
		/// Navigation, action and key input are all declined by returning false; only the focus
		/// changes are accepted.
		/// </summary>
		public bool MoveDown()
		{
			return false;
		}

		public bool MoveUp()
		{
			return false;
		}

		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		public bool Action()
		{
			return false;
		}

		public bool SetFocus()
		{
			ControlHasFocus = true;
			Invalidate();
			return true;
		}
		public bool LoseFocus()
		{
			ControlHasFocus = false;
			Invalidate();
			return true;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion
	}
}
