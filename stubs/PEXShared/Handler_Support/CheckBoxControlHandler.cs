using System.Drawing;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// A list of check boxes, addressed by the order they were added. Enter or a click on a row
	/// toggles it.
	/// </summary>
	public class CheckBoxControlHandler : BaseListHandler
	{
		private class CheckItem
		{
			public string Text;
			public bool Checked;
		}

		public void AddString(string text)
		{
			CheckItem item = new CheckItem();
			item.Text = text;
			_Items.Add(item);
		}

		public void SetItemChecked(int ndx, bool bChecked)
		{
			((CheckItem) _Items[ndx]).Checked = bChecked;
		}

		public bool IsChecked(int ndx)
		{
			return ((CheckItem) _Items[ndx]).Checked;
		}

		public override void ActivateItem(int ndx)
		{
			CheckItem item = GetItem(ndx) as CheckItem;
			if (item != null)
			{
				item.Checked = !item.Checked;
			}
			else
			{
				base.ActivateItem(ndx);
			}
		}

		protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx)
		{
			CheckItem item = (CheckItem) _Items[ndx];
			int size = Constants.FontNormalHeight - Configuration.ScaleY(2);
			Rectangle box = new Rectangle(rc.X + Configuration.ScaleX(4), rc.Y + (rc.Height - size) / 2, size, size);

			g.FillRectangle(Constants.WhiteBrush, box);
			g.DrawRectangle(Constants.BlackPen, box);
			if (item.Checked)
			{
				Point[] mark = new Point[]
				{
					new Point(box.X + 2, box.Y + size / 2),
					new Point(box.X + size / 2 - 1, box.Bottom - 3),
					new Point(box.Right - 2, box.Y + 2)
				};
				g.DrawLines(Constants.BlackPen, mark);
				for (int n = 0; n < mark.Length; n++)
				{
					mark[n].Y++;
				}
				g.DrawLines(Constants.BlackPen, mark);
			}

			Rectangle rcText = rc;
			rcText.X = box.Right + Configuration.ScaleX(6);
			rcText.Width = rc.Right - rcText.X;
			g.DrawString(item.Text, Constants.FontNormal, Constants.BlackBrush, rcText, Constants.LineFormat);
			g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
		}
	}
}
