using System.Collections.Generic;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Quotes for the saved symbols (MoneySettings.Items).
	/// </summary>
	public class SupercallMoneyStocks : SupercallMoneyQuotes
	{
		protected override List<StockItem> Stocks
		{
			get { return MoneySettings.Instance.Items; }
		}

		public override string GetDesc()
		{
			return "Money Stocks";
		}
	}
}
