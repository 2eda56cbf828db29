using System.Drawing;
using System.Windows.Forms;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls
{
	/// <summary>
	/// Strip at the top of a screen showing its title in bold over a shaded band.
	/// </summary>
	public class TitleBar : Control
	{
		private string title = string.Empty;

		public TitleBar()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			Height = Constants.FontBoldHeight + Configuration.ScaleY(4);
		}

		public string Title
		{
			set
			{
				title = (value == null) ? string.Empty : value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(Constants.ShadingBrush, ClientRectangle);
			g.DrawLine(Constants.SeparatorLinePen, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);

			Rectangle rc = new Rectangle(Configuration.ScaleX(4), 0, ClientSize.Width - Configuration.ScaleX(8), ClientSize.Height);
			g.DrawString(title, Constants.FontBold, Constants.BlackBrush, rc, Constants.LineFormat);
		}
	}
}
