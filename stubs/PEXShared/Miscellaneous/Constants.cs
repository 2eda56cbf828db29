using System;
using System.Drawing;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Shared fonts, their line heights, brushes and pens. Created once; never dispose them.
	/// </summary>
	public static class Constants
	{
		#region Fonts
		public static readonly Font FontNormal = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Regular);
		public static readonly Font FontNormalUnderline = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Underline);
		public static readonly Font FontBold = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Bold);
		private static readonly Font FontTall = new Font(FontFamily.GenericSansSerif, 11F, FontStyle.Bold);

		/// <summary>
		/// Line heights in pixels of the fonts above.
		/// </summary>
		public static readonly int FontNormalHeight = LineHeight(FontNormal);
		public static readonly int FontBoldHeight = LineHeight(FontBold);
		public static readonly int FontTallHeight = LineHeight(FontTall);

		private static int LineHeight(Font font)
		{
			return (int) Math.Ceiling(font.GetHeight(96F));
		}
		#endregion

		#region Brushes and pens
		public static readonly SolidBrush BlackBrush = new SolidBrush(Color.Black);
		public static readonly SolidBrush WhiteBrush = new SolidBrush(Color.White);
		public static readonly SolidBrush RedBrush = new SolidBrush(Color.Red);
		public static readonly SolidBrush GreenBrush = new SolidBrush(Color.Green);
		public static readonly SolidBrush DkGreenBrush = new SolidBrush(Color.DarkGreen);
		public static readonly SolidBrush BlueBrush = new SolidBrush(Color.Blue);
		/// <summary>
		/// Background of the selected row in a focused list.
		/// </summary>
		public static readonly SolidBrush ShadingBrush = new SolidBrush(Color.FromArgb(198, 219, 255));
		/// <summary>
		/// Background of the selected row when its list does not have focus.
		/// </summary>
		public static readonly SolidBrush InactiveShadingBrush = new SolidBrush(Color.FromArgb(225, 225, 225));

		public static readonly Pen BlackPen = new Pen(Color.Black);
		public static readonly Pen SeparatorLinePen = new Pen(Color.FromArgb(200, 200, 200));
		public static readonly Pen ShadingPen = new Pen(Color.FromArgb(120, 150, 210));
		#endregion

		#region String formats
		/// <summary>
		/// One line, centred vertically and cut with an ellipsis, hiding a menu text's '&'; the
		/// second one also centred across. Shared by the controls' painting: never change them.
		/// </summary>
		internal static readonly StringFormat LineFormat = NewLineFormat(StringAlignment.Near);
		internal static readonly StringFormat CenteredLineFormat = NewLineFormat(StringAlignment.Center);

		private static StringFormat NewLineFormat(StringAlignment alignment)
		{
			StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
			sf.Alignment = alignment;
			sf.LineAlignment = StringAlignment.Center;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			return sf;
		}
		#endregion
	}
}
