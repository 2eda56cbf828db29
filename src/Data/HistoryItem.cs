/*
 * Holds one price bar from history data, with a completeness check and the bar's direction from
 * open to close.
 */
using System;
using PEXShared;
using PEXShared.Data;

namespace Money.Data
{
	public class HistoryItem
	{
		#region Public Methods

		#region Constructors
		public HistoryItem()
		{
			Date = DateTime.MinValue;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// False while Date is still the constructor's DateTime.MinValue or while any of Open,
		/// High, Low or Close is exactly zero. Volume and AdjClose are not checked.
		/// </summary>
		public bool DataValid
		{
			get
			{
				if (Date.Equals(DateTime.MinValue))
					return false;
				if (Open == 0.0F)
					return false;
				if (High == 0.0F)
					return false;
				if (Low == 0.0F)
					return false;
				if (Close == 0.0F)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Compares only Close with Open. Open 10.0 and Close 10.5 gives Advancing, and equal
		/// values give Neutral.
		/// </summary>
		public StockChange Direction
		{
			get
			{
				float change = this.Close - this.Open;
				if (change > 0.0F)
					return StockChange.Advancing;
				else if (change < 0.0F)
					return StockChange.Declining;
				return StockChange.Neutral;
			}
		}
		#endregion
		#endregion

		#region Public Members
		public DateTime Date;
		public float Open;
		public float High;
		public float Low;
		public float Close;
		public float AdjClose;
		public int Volume;
		#endregion
	}
}
