/*
 * Draws a one-line quote for a StockItem: a direction arrow, the price, and the change with its
 * percent change, coloured by direction. The background is shaded when the control has focus. The
 * arrow images are static, so they are loaded once and shared by every instance. The tabbing
 * members only track focus and report every move as unhandled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

using Money.Data;

namespace Money.Prototype.Controls
{
	public class CurrentPositionControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components;

		public event CustomFormChangeFocus CustomFormChangeFocus;

		/// <summary>
		/// Exceptions thrown by handlers are logged here rather than passed to the caller.
		/// </summary>
		protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
		{
			try
			{
				if (CustomFormChangeFocus != null)
				{
					CustomFormChangeFocus(this, e);
				}
			}
			catch (Exception ex)
			{
				Logger.global.severe(ex.Message);
			}
		}

		public CurrentPositionControl()
		{
			// Each image is loaded only if still null, so only the first instance pays for
			// loading.
			if (imgUp == null)
			{
				imgUp = Utility.LoadImage("ExpressResources.Money.up.png");
			}
			if (imgDn == null)
			{
				imgDn = Utility.LoadImage("ExpressResources.Money.down.png");
			}
			if (imgUnk == null)
			{
				imgUnk = Utility.LoadImage("ExpressResources.Money.unknown.png");
			}
			
			if (imgUpLg == null)
			{
				imgUpLg = Utility.LoadImage("ExpressResources.Money.up_large.png");
			}
			if (imgDnLg == null)
			{
				imgDnLg = Utility.LoadImage("ExpressResources.Money.down_large.png");
			}
			if (imgUnkLg == null)
			{
				imgUnkLg = Utility.LoadImage("ExpressResources.Money.unknown_large.png");
			}

			// This call is required by the Windows.Forms Designer.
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
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
		#endregion
		/// <summary>
		/// Must be set before the control paints, because OnPaint reads Change, Trade and
		/// PercentChange from it.
		/// </summary>
		public StockItem Item;

		/// <summary>
		/// Off-screen buffer used to draw the whole control before copying it to the screen.
		/// </summary>
		DBGraphics memGraphics = new DBGraphics();
		static Image imgUp;
		static Image imgDn;
		static Image imgUnk;
		static Image imgUpLg;
		static Image imgDnLg;
		static Image imgUnkLg;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (ControlHasFocus)
			{
			}
			else
			{
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself, so a separate erase is
		/// not needed.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Drawing goes to the buffer when one could be made, otherwise straight to the screen.
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
			Graphics g = e.Graphics;
			if (memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			// Focus changes only this background fill; SetFocus and LoseFocus invalidate so it is
			// repainted.
			if (ControlHasFocus)
			{
				g.FillRectangle(Constants.ShadingBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
			}
			else
			{
				g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
			}

			System.Drawing.SolidBrush brush = Constants.BlackBrush;
			Image src = null;
			Rectangle rct = ClientRectangle;
			float size = 8.0F;
			// The text rectangle starts 10 pixels in, matching the x position where the arrow is
			// drawn.
			rct.X += 10;

			// Portrait screens use the large images and a 16-point font; otherwise the small
			// images and 8 points are used.
			if (Configuration.IsPortraitScreen)
			{
				size = 16;
				src = imgUnkLg;
				// A zero change keeps the unknown image and black text.
				if (Item.Change < 0)
				{
					src = imgDnLg;
					brush = Constants.RedBrush;
				}
				else if (Item.Change > 0)
				{
					src = imgUpLg;
					brush = Constants.DkGreenBrush;
				}
			}
			else
			{
				src = imgUnk;
				if (Item.Change < 0)
				{
					src = imgDn;
					brush = Constants.RedBrush;
				}
				else if (Item.Change > 0)
				{
					src = imgUp;
					brush = Constants.DkGreenBrush;
				}
			}
			// draw image
			if (src != null)
			{
				// center the image in the control
				int y = rct.Y + (rct.Height - src.Height) / 2;

				System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
				// Magenta pixels in the arrow images are drawn as transparent.
				ia.SetColorKey(Color.Magenta, Color.Magenta);
				// The vertical position centres the image, e.g. a 30-pixel client height and a
				// 16-pixel image give y = 7.
				Rectangle destRect = new Rectangle(10, y, src.Width, src.Height);
				g.DrawImage(src, destRect, 0, 0, src.Width, src.Height, GraphicsUnit.Pixel, ia);
				ia.Dispose();

				// increment width of text to write
				rct.X += src.Width + (Configuration.IsPortraitScreen?10:5);
			}

			Font f = new Font("Arial", size, FontStyle.Bold);
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;

			// draw trade value
			string str = Item.Trade.ToString("c");
			g.DrawString(str, f, brush, rct, sf);
			SizeF sz = g.MeasureString(str, f);
			// The change text starts where the price ended, e.g. a measured width of 52.7 moves X
			// by 52.
			rct.X += (int)sz.Width;

			// In portrait the rectangle is shifted so the smaller normal-font change text lines up
			// with the larger bold price.
			if (Configuration.IsPortraitScreen)
			{
				// center text
				rct.Y = rct.Y + (int)sz.Height/2 - Constants.FontNormalHeight/2 - 3;
			}

			// draw update string
			str = String.Format("  {0} ({1})", Utility.FormatSigned(Item.Change, 6), Utility.FormatPercent(Item.PercentChange, 6));
			g.DrawString(str, Constants.FontNormal, brush, rct, sf);
			f.Dispose();
			sf.Dispose();

			// Copies the finished buffer to the screen in one step.
			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}

		#region ISupportTabbing Members

		bool ControlHasFocus = false;

		/// <summary>
		/// Movement and action calls return false so the parent handles navigation.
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


		#endregion
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
	}
}
