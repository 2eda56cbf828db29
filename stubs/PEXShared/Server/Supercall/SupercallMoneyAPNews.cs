namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Story summaries of the market and business news categories MARKETS and BUSINESS.
	/// </summary>
	public class SupercallMoneyAPNews : SupercallMoneyNews
	{
		public SupercallMoneyAPNews()
			: base("MARKETS", "BUSINESS")
		{
		}

		public override string GetDesc()
		{
			return "Money AP News";
		}
	}
}
