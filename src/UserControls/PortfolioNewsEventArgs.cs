/*
 * Event data pairing an item with its selected index; the constructor takes the item first.
 */
using System;

namespace Money.UserControls
{
	public class PortfolioNewsEventArgs : EventArgs
	{
		public int SelectedIndex;
		public object Item;

		public PortfolioNewsEventArgs(object item, int selectedIndex)
		{
			SelectedIndex = selectedIndex;
			Item = item;
		}
	}
}
