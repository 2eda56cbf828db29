using System.Drawing;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A row of text in a RenderedControl that the user cannot edit (a heading, or a blank line
	/// when the text is empty).
	/// </summary>
	public class RenderedStatic
	{
		private string strText;
		private StringFormat format;
		private bool bold;
		private Brush brush;

		/// <summary>
		/// The RenderedControl showing this row, told to repaint when the row changes.
		/// </summary>
		internal RenderedControl Owner = null;

		public RenderedStatic(string text, StringFormat format, bool bBold, Color color)
		{
			strText = (text == null) ? string.Empty : text;
			this.format = (format == null) ? new StringFormat(StringFormatFlags.NoWrap) : format;
			bold = bBold;
			brush = new SolidBrush(color);
		}

		public string StrText
		{
			get { return strText; }
			set
			{
				strText = (value == null) ? string.Empty : value;
				Changed();
			}
		}

		protected void Changed()
		{
			if (Owner != null)
			{
				Owner.ItemChanged();
			}
		}

		internal virtual int GetHeight()
		{
			return (bold ? Constants.FontBoldHeight : Constants.FontNormalHeight) + Configuration.ScaleY(4);
		}

		/// <summary>
		/// Draws the row in rc; labelWidth is the width of the label column of the control.
		/// </summary>
		internal virtual void Draw(Graphics g, Rectangle rc, int labelWidth)
		{
			Rectangle rcText = Rectangle.Inflate(rc, -Configuration.ScaleX(4), 0);
			format.LineAlignment = StringAlignment.Center;
			g.DrawString(strText, bold ? Constants.FontBold : Constants.FontNormal, brush, rcText, format);
		}
	}
}
