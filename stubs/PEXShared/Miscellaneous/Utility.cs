using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using PEXShared.Data;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Shared helpers. This part: number formatting and parsing, images, layout and country codes.
	/// </summary>
	public static partial class Utility
	{
		#region Formatting
		/// <summary>
		/// Number patterns tried in turn until the text fits the width: full, without thousands
		/// separators, then without decimals.
		/// </summary>
		private static readonly string[] NumberPatterns = { "#,##0.00", "0.00", "#,##0", "0" };

		/// <summary>
		/// Dollar amount in at most width characters where possible, e.g. "$1,234.50", "-$3.10".
		/// </summary>
		public static string FormatCurrency(double value, int width)
		{
			return FitWidth(value, width, "$", "-$", "$", string.Empty);
		}

		/// <summary>
		/// Signed number in at most width characters where possible, e.g. "+1.25", "-0.40", "0.00".
		/// </summary>
		public static string FormatSigned(double value, int width)
		{
			return FitWidth(value, width, "+", "-", string.Empty, string.Empty);
		}

		/// <summary>
		/// A fraction as a signed percentage in at most width characters where possible, e.g.
		/// 0.0204 gives "+2.04%".
		/// </summary>
		public static string FormatPercent(double value, int width)
		{
			return FitWidth(value * 100.0, width, "+", "-", string.Empty, "%");
		}

		/// <summary>
		/// The first of NumberPatterns whose text fits width (else the shortest), with the prefix
		/// for the sign of the shown digits and the suffix. Not-a-number gives "--".
		/// </summary>
		private static string FitWidth(double value, int width, string positive, string negative, string zero, string suffix)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return "--";

			string text = string.Empty;
			foreach (string pattern in NumberPatterns)
			{
				string digits = Math.Abs(value).ToString(pattern, CultureInfo.InvariantCulture);
				string prefix = zero;
				if (double.Parse(digits, NumberStyles.Number, CultureInfo.InvariantCulture) != 0)
					prefix = (value < 0) ? negative : positive;
				text = prefix + digits + suffix;
				if (text.Length <= width)
					break;
			}
			return text;
		}
		#endregion

		#region Parsing
		/// <summary>
		/// Integer in text such as " 12 "; 0 when the text holds none.
		/// </summary>
		public static int ParseInteger(string text)
		{
			int value;
			return int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		/// <summary>
		/// Date in text written in format (invariant culture); DateTime.MinValue when it does not
		/// match.
		/// </summary>
		public static DateTime ParseDateTime(string text, string format)
		{
			DateTime value;
			return DateTime.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value) ? value : DateTime.MinValue;
		}
		#endregion

		#region Images and layout
		/// <summary>
		/// The picture embedded under name (e.g. "ExpressResources.Money.up.png") in any loaded
		/// assembly, as a new bitmap the caller owns; null when there is none.
		/// </summary>
		public static Image LoadImage(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
					continue;
				using (Stream stream = assembly.GetManifestResourceStream(name))
				{
					if (stream != null)
					{
						using (Image image = Image.FromStream(stream))
						{
							return new Bitmap(image);
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Draws image at (x, y), leaving out the pixels of its top-left pixel's colour.
		/// </summary>
		public static void DrawImageTransparent(Graphics g, Image image, int x, int y)
		{
			Bitmap bitmap = image as Bitmap;
			Color key = (bitmap != null) ? bitmap.GetPixel(0, 0) : Color.Magenta;
			DrawImageTransparent(g, image, x, y, key);
		}

		/// <summary>
		/// Draws image at (x, y), leaving out the pixels of colour key.
		/// </summary>
		public static void DrawImageTransparent(Graphics g, Image image, int x, int y, Color key)
		{
			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetColorKey(key, key);
				g.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
		}

		/// <summary>
		/// Column ndx of count equal columns side by side in rc; the last one also takes what the
		/// division leaves over.
		/// </summary>
		internal static Rectangle ColumnRect(Rectangle rc, int count, int ndx)
		{
			int width = rc.Width / count;
			int x = rc.X + ndx * width;
			return new Rectangle(x, rc.Y, (ndx == count - 1) ? rc.Right - x : width, rc.Height);
		}
		#endregion

		#region Country codes
		/// <summary>
		/// Countries whose stock markets the quote feed covers.
		/// </summary>
		public static readonly List<CountryCode> STCountryCodes = new List<CountryCode>(new CountryCode[]
		{
			new CountryCode("US", "United States"),
			new CountryCode("CA", "Canada"),
			new CountryCode("MX", "Mexico"),
			new CountryCode("GB", "United Kingdom"),
			new CountryCode("DE", "Germany"),
			new CountryCode("FR", "France"),
			new CountryCode("JP", "Japan"),
			new CountryCode("HK", "Hong Kong"),
			new CountryCode("AU", "Australia")
		});

		/// <summary>
		/// North American countries.
		/// </summary>
		public static readonly List<CountryCode> NACountryCodes = new List<CountryCode>(new CountryCode[]
		{
			new CountryCode("US", "United States"),
			new CountryCode("CA", "Canada"),
			new CountryCode("MX", "Mexico")
		});

		/// <summary>
		/// The stock-market country whose name or two-letter code is text, ignoring case; null
		/// when none is.
		/// </summary>
		public static CountryCode FindCountry(string text)
		{
			foreach (CountryCode cc in STCountryCodes)
			{
				if (cc.Country.Equals(text, StringComparison.OrdinalIgnoreCase) || cc.Abbreviation.Equals(text, StringComparison.OrdinalIgnoreCase))
					return cc;
			}
			return null;
		}

		/// <summary>
		/// Whether code is the two-letter code of a stock-market country.
		/// </summary>
		public static bool IsValidStocksCC(string code)
		{
			CountryCode cc = FindCountry(code);
			return cc != null && cc.Abbreviation.Equals(code, StringComparison.OrdinalIgnoreCase);
		}
		#endregion
	}
}
