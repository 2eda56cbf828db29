/*
 * Requests current quotes for one portfolio's symbols and applies each returned quote to that
 * portfolio's positions.
 */
using System;

using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using PEXShared.util.logging;

namespace Money.Data
{
	public class PortfolioProxyServer : ProxyServerBase
	{
		#region Public Constants
		#endregion

		#region Public Methods

		#region Constructors
		public PortfolioProxyServer(Portfolio portfolio)
		{
			BasePage = "express30_stocks.php?";
			Portfolio = portfolio;
		}
		#endregion

		#endregion

		#region Overrides
		/// <summary>
		/// Appends the base URL, the common components for the s_bl command, and p1 set to the
		/// comma-separated symbol list.
		/// </summary>
		protected override string ConstructURL()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.Append(base.ConstructURL());
			sb.Append(base.ConstructCommonURLComponents(Command));
			sb.Append("&p1=");
			sb.Append(Portfolio.GetPositions());

			return sb.ToString();
		}

		/// <summary>
		/// An "error" token goes to the login handler and returns false, which makes UpdateNow stop
		/// polling. After "start", a "symbols-N" token gives the count; for "symbols-3" the text
		/// after the 8-character prefix yields 3. Each entry is read as a StockItem and applied,
		/// and then the ticker image is reset.
		/// </summary>
		public override bool ProcessResponse()
		{
			string token = base.ParseToken(dataStream);
			if (token.IndexOf("error") >= 0)
			{
				// Handle invalid user name or password
				Utility.HandleInvalidLogin(token, this);
				return false;
			}
			if (token.IndexOf("start") >= 0)
			{
				int nCount = 0;
				token = base.ParseToken(dataStream);
				if (token.IndexOf("symbols-") == 0)
					nCount = Utility.ParseInteger(token.Substring(8, token.Length - 8));

				for (int n = 0; n < nCount; n++)
				{
					token = base.ParseToken(dataStream);
	
					StockItem stock = new StockItem(dataStream, this);
					Portfolio.UpdateStock(stock);
				}
				Portfolio.ResetTickerImage();
			}
			return true;
		}
		#endregion

		#region Private Members
		protected const string Command = "s_bl";
		protected Portfolio Portfolio;
		#endregion
	}
}
