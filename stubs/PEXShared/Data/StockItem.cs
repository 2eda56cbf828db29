using System;
using System.Globalization;
using System.IO;
using PEXShared.Server;

namespace PEXShared.Data
{
	/// <summary>
	/// One quote: a stock or an index. Two items are equal when their symbols match, ignoring
	/// case. PercentChange is a fraction (0.0204 for 2.04%), as Utility.FormatPercent expects.
	/// </summary>
	public class StockItem
	{
		/// <summary>
		/// Token the feed writes for every field of a symbol it does not know.
		/// </summary>
		private const string NotAvailable = "N/A";

		#region Public Members
		public string Symbol = string.Empty;
		public string Company = string.Empty;
		public double Trade;
		public double Change;
		public double PercentChange;
		/// <summary>
		/// Date of the last trade as the feed writes it (MM/dd/yyyy).
		/// </summary>
		public string Date = string.Empty;
		/// <summary>
		/// Time of the last trade as the feed writes it (e.g. 4:00PM).
		/// </summary>
		public string Time = string.Empty;
		public double PreviousClose;
		public double Open;
		public double DayLow;
		public double DayHigh;
		/// <summary>
		/// 52-week range as text, e.g. "12.50 - 20.10".
		/// </summary>
		public string YearRange = string.Empty;
		public double Volume;
		public double Bid;
		public double Ask;
		/// <summary>
		/// Direction of the last streamed update; set by the position that holds the quote.
		/// </summary>
		public StockChange PhaseDir = StockChange.Neutral;
		/// <summary>
		/// False once the feed has answered "N/A" for this symbol.
		/// </summary>
		public bool IsValidSymbol = true;
		#endregion

		private bool bHasData = false;

		#region Constructors
		/// <summary>
		/// A symbol with no quote yet.
		/// </summary>
		public StockItem(string symbol)
		{
			Symbol = symbol;
		}

		/// <summary>
		/// Reads an item written by Serialize.
		/// </summary>
		public StockItem(BinaryReader reader, string version)
		{
			Symbol = reader.ReadString();
			Company = reader.ReadString();
			Trade = reader.ReadDouble();
			Change = reader.ReadDouble();
			PercentChange = reader.ReadDouble();
			Date = reader.ReadString();
			Time = reader.ReadString();
			PreviousClose = reader.ReadDouble();
			Open = reader.ReadDouble();
			DayLow = reader.ReadDouble();
			DayHigh = reader.ReadDouble();
			YearRange = reader.ReadString();
			Volume = reader.ReadDouble();
			Bid = reader.ReadDouble();
			Ask = reader.ReadDouble();
			IsValidSymbol = reader.ReadBoolean();
			bHasData = reader.ReadBoolean();
		}

		/// <summary>
		/// Reads one feed record of 15 tokens: symbol, company, trade, change, percent change,
		/// date, time, previous close, open, day low, day high, year range, volume, bid, ask.
		/// A record whose trade is "N/A" marks the symbol invalid.
		/// </summary>
		public StockItem(Stream stream, ProxyServerBase proxyServer)
		{
			Symbol = proxyServer.ParseToken(stream).Trim();
			Company = proxyServer.ParseToken(stream).Trim();
			string trade = proxyServer.ParseToken(stream).Trim();
			Trade = ParseNumber(trade);
			Change = ParseNumber(proxyServer.ParseToken(stream));
			PercentChange = ParseNumber(proxyServer.ParseToken(stream)) / 100.0;
			Date = proxyServer.ParseToken(stream).Trim();
			Time = proxyServer.ParseToken(stream).Trim();
			PreviousClose = ParseNumber(proxyServer.ParseToken(stream));
			Open = ParseNumber(proxyServer.ParseToken(stream));
			DayLow = ParseNumber(proxyServer.ParseToken(stream));
			DayHigh = ParseNumber(proxyServer.ParseToken(stream));
			YearRange = proxyServer.ParseToken(stream).Trim();
			Volume = ParseNumber(proxyServer.ParseToken(stream));
			Bid = ParseNumber(proxyServer.ParseToken(stream));
			Ask = ParseNumber(proxyServer.ParseToken(stream));

			IsValidSymbol = !trade.Equals(NotAvailable, StringComparison.OrdinalIgnoreCase);
			bHasData = IsValidSymbol;
			if (!IsValidSymbol)
			{
				Company = string.Empty;
				Date = string.Empty;
				Time = string.Empty;
				YearRange = string.Empty;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// True once a quote for a known symbol has arrived.
		/// </summary>
		public bool HasData()
		{
			return bHasData;
		}

		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Symbol);
			writer.Write(Company);
			writer.Write(Trade);
			writer.Write(Change);
			writer.Write(PercentChange);
			writer.Write(Date);
			writer.Write(Time);
			writer.Write(PreviousClose);
			writer.Write(Open);
			writer.Write(DayLow);
			writer.Write(DayHigh);
			writer.Write(YearRange);
			writer.Write(Volume);
			writer.Write(Bid);
			writer.Write(Ask);
			writer.Write(IsValidSymbol);
			writer.Write(bHasData);
			return true;
		}

		public override bool Equals(object obj)
		{
			StockItem other = obj as StockItem;
			return other != null && string.Equals(Symbol, other.Symbol, StringComparison.OrdinalIgnoreCase);
		}

		public override int GetHashCode()
		{
			return Symbol.ToUpperInvariant().GetHashCode();
		}
		#endregion

		/// <summary>
		/// Number in invariant form; signs, '%' and thousands commas allowed; "N/A" or any other
		/// text gives 0.
		/// </summary>
		private static double ParseNumber(string token)
		{
			double value;
			string text = token.Trim().Replace(",", string.Empty).Replace("%", string.Empty);
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
		}
	}
}
