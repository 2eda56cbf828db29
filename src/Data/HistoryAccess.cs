/*
 * Declares the history period choices and the field identifiers that data sources use to name
 * quote fields.
 */
namespace Money.Data
{
	public enum HistoryType
	{
		Daily,
		Weekly,
		Monthly
	}

	public enum FID
	{
		Unknown,
		Date,
		Open,
		High,
		Low,
		Close,
		AdjClose,
		Dividend,
		Time,
		Symbol,
		CompanyName,
		Ask,
		Bid,
		Last,
		Change,
		OpenInt,
		Strike,
		PrevClose,
		Volume
	}
}
