namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Story summaries of the hot stocks category HS.
	/// </summary>
	public class SupercallMoneyHotStocks : SupercallMoneyNews
	{
		public SupercallMoneyHotStocks()
			: base("HS")
		{
		}

		public override string GetDesc()
		{
			return "Money Hot Stocks";
		}
	}
}
