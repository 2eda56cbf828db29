using System;
using System.Drawing;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Off-screen buffer for flicker-free painting: draw into g, then Render copies the buffer to
	/// the screen. The bitmap is kept between paints and remade only when the size changes.
	/// </summary>
	public class DBGraphics : IDisposable
	{
		private Bitmap bitmap = null;
		private Graphics graphics = null;

		/// <summary>
		/// Graphics of the buffer; null until CreateDoubleBuffer succeeds.
		/// </summary>
		public Graphics g
		{
			get { return graphics; }
		}

		/// <summary>
		/// Makes (or keeps) a buffer of the given size; false when the size is empty or the bitmap
		/// cannot be made, in which case the caller draws straight to the screen.
		/// </summary>
		public bool CreateDoubleBuffer(Graphics screen, int width, int height)
		{
			if (bitmap != null && bitmap.Width == width && bitmap.Height == height)
			{
				return true;
			}

			Dispose();
			if (width <= 0 || height <= 0)
			{
				return false;
			}

			try
			{
				bitmap = new Bitmap(width, height, screen);
				graphics = Graphics.FromImage(bitmap);
			}
			catch (Exception)
			{
				Dispose();
			}
			return graphics != null;
		}

		public bool CanDoubleBuffer()
		{
			return graphics != null;
		}

		/// <summary>
		/// Copies the buffer to the top left of the target.
		/// </summary>
		public void Render(Graphics target)
		{
			if (bitmap != null)
			{
				target.DrawImageUnscaled(bitmap, 0, 0);
			}
		}

		public void Dispose()
		{
			if (graphics != null)
			{
				graphics.Dispose();
				graphics = null;
			}
			if (bitmap != null)
			{
				bitmap.Dispose();
				bitmap = null;
			}
		}
	}
}
