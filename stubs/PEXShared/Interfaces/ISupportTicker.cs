namespace PEXShared.Interfaces
{
	/// <summary>
	/// Supplies the elements of a scrolling ticker: the control draws GetItem(0..GetNumItems()-1)
	/// side by side and moves the strip GetTickerMovementPixels() every GetTimerInterval() ms,
	/// wrapping after TotalWidth pixels.
	/// </summary>
	public interface ISupportTicker
	{
		/// <summary>
		/// Rebuilds the elements from the current data.
		/// </summary>
		void Refresh();

		/// <summary>
		/// Width in pixels of all the elements together.
		/// </summary>
		int TotalWidth { get; }

		object GetItem(int ndx);
		int GetNumItems();
		int GetTickerMovementPixels();
		int GetTimerInterval();
	}
}
