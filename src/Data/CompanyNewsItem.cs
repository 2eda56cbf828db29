using System;
using PEXShared.Data;


namespace Money.Data
{
	/// <summary>
	/// Summary description for CompanyNewsItem.
	/// </summary>
	internal class CompanyNewsItem
	{
		public NewsItem Story ;
		/// <summary>
		/// Initialised to empty rather than null.
		/// </summary>
		public String Symbols = System.String.Empty ;
	}
}
