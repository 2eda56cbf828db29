using System.Drawing;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// What a RenderedListControl asks of its handler. Rows are numbered as shown: when the
	/// handler shows an ad, row 0 is the ad and item n is row n + 1.
	/// </summary>
	public interface ISupportRenderedList
	{
		/// <summary>
		/// Number of items, not counting the ad row.
		/// </summary>
		int GetNumItems();
		bool ShowAd();
		int GetItemSize(int ndx);
		object GetSelectedItem();
		int GetSelectedIndex();
		void SetSelectedIndex(int ndx);
		/// <summary>
		/// Draws row ndx in rc, shaded when selected (lighter when the list has no focus).
		/// </summary>
		void DrawItem(Graphics g, Rectangle rc, int ndx, bool bSelected, bool bFocused);
		/// <summary>
		/// Row ndx was clicked or actioned with Enter, before the list raises ListItemSelected.
		/// </summary>
		void ActivateItem(int ndx);
	}
}
