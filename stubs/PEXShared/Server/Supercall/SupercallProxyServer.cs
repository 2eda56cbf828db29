using System;
using System.Collections.Generic;
using System.Text;

using PEXShared.Interfaces;

namespace PEXShared.Server.Supercall
{
	/// <summary>
	/// Sends the requests of all its items in one call. The reply holds one section per item, in
	/// the order of Items, and each item reads its own.
	/// </summary>
	public class SupercallProxyServer : ProxyServerBase
	{
		#region Public Members
		public List<ISupportSupercall> Items = new List<ISupportSupercall>();
		#endregion

		#region Constructors
		public SupercallProxyServer()
		{
			BasePage = "supercall.php?";
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Appends the name of parameter n of item id: "&amp;PRODUCTidpn=".
		/// </summary>
		public static void SupercallURLElement(string product, int id, int n, StringBuilder sb)
		{
			sb.AppendFormat("&{0}{1}p{2}=", product, id, n);
		}
		#endregion

		#region Overrides
		/// <summary>
		/// supercall.php?cmd=supercall&amp;n=COUNT then, for each item id = 1..COUNT,
		/// "&amp;cid=COMMAND" and the item's own parameters.
		/// </summary>
		protected override string ConstructURL()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ConstructURL());
			sb.Append(ConstructCommonURLComponents(Command));
			sb.AppendFormat("&n={0}", Items.Count);
			for (int n = 0; n < Items.Count; n++)
			{
				int id = n + 1;
				sb.AppendFormat("&c{0}={1}", id, Items[n].GetCommand());
				Items[n].ConstructURL(id, sb);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Hands the reply to each item in order; stops at the first one that fails.
		/// </summary>
		public override bool ProcessResponse()
		{
			if (!HasResponse())
			{
				return false;
			}
			dataStream.Position = 0;
			foreach (ISupportSupercall item in Items)
			{
				delimiter = DefaultDelimiter;
				if (!item.ProcessResponse(dataStream, this))
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Private Members
		protected const string Command = "supercall";
		#endregion
	}
}
