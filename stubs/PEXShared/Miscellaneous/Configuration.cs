using System;
using System.Drawing;
using System.Windows.Forms;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Facts about the device: screen scale and shape, platform, and whether the program is the
	/// active one.
	/// </summary>
	public static class Configuration
	{
		private static float scaleX = 0;
		private static float scaleY = 0;
		private static bool? isPocketPC;

		/// <summary>
		/// Set by the main form as it is activated and deactivated.
		/// </summary>
		public static bool IsAppActive = false;

		/// <summary>
		/// Whether this is a Pocket PC (Windows CE). Settable so a desktop run can take the
		/// handheld's paths.
		/// </summary>
		public static bool IsPocketPC
		{
			get
			{
				if (!isPocketPC.HasValue)
					isPocketPC = (Environment.OSVersion.Platform == PlatformID.WinCE);
				return isPocketPC.Value;
			}
			set { isPocketPC = value; }
		}

		/// <summary>
		/// Horizontal size in pixels on this screen of a size given for a 96 dpi screen.
		/// </summary>
		public static int ScaleX(int size)
		{
			ReadDpi();
			return (int) Math.Round(size * scaleX);
		}

		/// <summary>
		/// Vertical size in pixels on this screen of a size given for a 96 dpi screen.
		/// </summary>
		public static int ScaleY(int size)
		{
			ReadDpi();
			return (int) Math.Round(size * scaleY);
		}

		public static bool IsPortraitScreen
		{
			get
			{
				Rectangle rc = Screen.PrimaryScreen.Bounds;
				return rc.Height > rc.Width;
			}
		}

		public static bool IsSquareScreen
		{
			get
			{
				Rectangle rc = Screen.PrimaryScreen.Bounds;
				return rc.Height == rc.Width;
			}
		}

		/// <summary>
		/// Reads the screen's dpi once; 96 dpi when there is no screen to ask.
		/// </summary>
		private static void ReadDpi()
		{
			if (scaleX > 0)
				return;
			float dpiX = 96F, dpiY = 96F;
			try
			{
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					dpiX = g.DpiX;
					dpiY = g.DpiY;
				}
			}
			catch (Exception)
			{
			}
			scaleY = dpiY / 96F;
			scaleX = dpiX / 96F;
		}
	}
}
