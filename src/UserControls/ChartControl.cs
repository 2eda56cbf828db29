/*
 * Declares the chart drawing styles, a scroll notification, and the interfaces a chart uses to
 * read history datasets, scroll position, and grid and item spacing.
 */
using System.Windows.Forms;
using PEXShared;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using Money.Data;

namespace Money.UserControls
{
	public enum ChartTypeEnum
	{
		Line,
		OHLC,
		Candle
	}

	public delegate void EmbeddedControlScrolled(object sender);

	public interface IProvideHistoryItems
	{
		int MaxVolume(int dataset);
		int MinVolume(int dataset);
		float MaxPrice(int dataset);
		float MinPrice(int dataset);
		/// <summary>
		/// Takes a dataset index and then an item index within that dataset.
		/// </summary>
		Money.Data.HistoryItem GetItem(int dataset, int i);
		string GetItemSymbol(int dataset);
		int GetItemCount(int dataset);
		int GetDatasetCount();
		void RemoveDataSet(int dataset);
	}

	public interface IProvideScrollInfo
	{
		int GetScrollPos();
		bool SetScrollPos(int offset);
		bool CanScroll(int dir);
	}

	public interface IProvideDataView
	{
		int GetGridSpacing();
		int GetItemSpacing();
	}
}
