using System.Collections.Generic;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Quotes for the indices of the ticker (MoneySettings.Indicies).
	/// </summary>
	public class SupercallMoneyIndicies : SupercallMoneyQuotes
	{
		protected override List<StockItem> Stocks
		{
			get { return MoneySettings.Instance.Indicies; }
		}

		public override string GetDesc()
		{
			return "Money Indices";
		}
	}
}
