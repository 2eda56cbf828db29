using PEXShared.Server.Supercall;

namespace PEXShared.Server.Uclick
{
	/// <summary>
	/// Story summaries of the Burns columns category BURNS.
	/// </summary>
	public class SupercallMoneyUClickNews : SupercallMoneyNews
	{
		public SupercallMoneyUClickNews()
			: base("BURNS")
		{
		}

		public override string GetDesc()
		{
			return "Money Burns Columns";
		}
	}
}
