using System.Drawing;
using PEXShared.Controls;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// Draws a SimpleSelector and tells which of its items lies under a point.
	/// </summary>
	public interface ISupportSimpleSelector
	{
		/// <summary>
		/// True when clicking an item other than the current one also selects it (raises
		/// SelectorItemSelected), as on a tab strip.
		/// </summary>
		bool SelectOnClick { get; }

		void Draw(Graphics g, Rectangle rc, SimpleSelector selector, bool bFocus);

		/// <summary>
		/// Index of the item a click at pt asks for, or -1 for none.
		/// </summary>
		int HitTest(Rectangle rc, SimpleSelector selector, Point pt);
	}
}
