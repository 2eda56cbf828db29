using System;
using System.Collections.Generic;
using System.IO;

using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Quotes for the saved symbols (MoneySettings.Items); a good reply also sets DateLastUpdated.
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

		public override bool ProcessResponse(Stream dataStream, ProxyServerBase psBase)
		{
			if (!base.ProcessResponse(dataStream, psBase))
			{
				return false;
			}
			MoneySettings.Instance.DateLastUpdated = DateTime.Now;
			return true;
		}
	}
}
