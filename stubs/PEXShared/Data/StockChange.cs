namespace PEXShared.Data
{
	/// <summary>
	/// Direction of a price move.
	/// </summary>
	public enum StockChange
	{
		Neutral,
		Advancing,
		Declining
	}
}
