/*
 * Records one portfolio transaction: its kind, date, symbol, share and money amounts, and the IDs
 * of transactions linked to it. A buy tracks AvailableShares, which Position.Sell lowers as sales
 * are matched to it, and a sale records its Earnings. NextTxnID hands out increasing IDs, and
 * Serialize and Deserialize use one fixed field order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PEXShared;
using PEXShared.Interfaces;

namespace Money.Data
{
	public class TransactionItem : ISerializable
	{
		#region Public Constants
		public enum TransactionType
		{
			Buy,			// Long position
			Sell,			// Long Position (only if there's an existing position -- no commissions)
			SharesIn,		// Long Position (no commissions)
			SharesOut,		// Long Position (only if there's an existing position - no commissions)
			SellShort,		// Short Position
			BuyToCover,		// Short position (only if there's an existing position)
			CashIn,
			CashOut,		// Only on cash position
			InterestIncome,	// Only on cash position
			MarginInterest	// Only on cash position
		}
		#endregion

		#region Public Member Variables
		/// <summary>
		/// Stays 0 until the caller assigns an ID.
		/// </summary>
		public long TxnID = 0;
		public TransactionType Type = TransactionType.Buy;
		public DateTime Date = DateTime.MinValue;
		public string Symbol = string.Empty;
		public double TxnShares = 0;
		public double Price = 0;
		/// <summary>
		/// Cash value used by the cash types in place of shares times price.
		/// </summary>
		public double Amount = 0;
		public double Commission = 0;
		public double Earnings = 0;
		/// <summary>
		/// Shares from this transaction not yet matched to a sale. Position sums these to get its
		/// share count.
		/// </summary>
		public double AvailableShares = 0;
		/// <summary>
		/// IDs of the sales matched against this buy, added by Position.Sell.
		/// </summary>
		public List<long> LinkedTxns = new List<long>();
		#endregion

		#region Public Methods

		#region Constructors
		public TransactionItem()
		{
		}
		#endregion

		#region Public Properties
		private static long lastTxnID = 0;
		private static object csTxnID = new object();
		public static long NextTxnID
		{
			get
			{
				// Uses the clock ticks, but always moves past the last ID given, so two calls
				// within the same tick still return different IDs.
				lock (csTxnID)
				{
					// With lastTxnID at 500 and Now.Ticks at 400, this returns 501; with Ticks at
					// 900, it returns 900.
					lastTxnID = Math.Max(lastTxnID + 1, DateTime.Now.Ticks);
					return lastTxnID;
				}
			}
		}

		/// <summary>
		/// Localized label for the type, or empty for a value outside the enum.
		/// </summary>
		public string TypeString
		{
			get
			{
				switch(Type)
				{
					case TransactionType.Buy:
						return Strings.Buy;

					case TransactionType.Sell:
						return Strings.Sell;

					case TransactionType.SharesIn:
						return Strings.SharesIn;

					case TransactionType.SharesOut:
						return Strings.SharesOut;

					case TransactionType.SellShort:
						return Strings.SellShort;

					case TransactionType.BuyToCover:
						return Strings.BuyToCover;

					case TransactionType.CashIn:
						return Strings.CashIn;

					case TransactionType.CashOut:
						return Strings.CashOut;

					case TransactionType.InterestIncome:
						return Strings.InterestIncome;

					case TransactionType.MarginInterest:
						return Strings.MarginInterest;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Buys and shares-in are the only transactions a sale can be matched against.
		/// </summary>
		public bool IsBuy
		{
			get
			{
				switch(Type)
				{
					case TransactionType.Buy:
					case TransactionType.SharesIn:
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Sell, shares-out and sell-short count as sales; buy-to-cover counts as neither a buy nor
		/// a sale.
		/// </summary>
		public bool IsSell
		{
			get
			{
				switch(Type)
				{
					case TransactionType.Sell:
					case TransactionType.SharesOut:
					case TransactionType.SellShort:
						return true;
				}
				return false;
			}
		}

		public bool IsCash
		{
			get
			{
				switch(Type)
				{
					case TransactionType.CashIn:
					case TransactionType.CashOut:
					case TransactionType.InterestIncome:
					case TransactionType.MarginInterest:
						return true;
				}
				return false;
			}
		}
		#endregion

		/// <summary>
		/// Cash types show their amount; all others show shares, symbol and price per share.
		/// </summary>
		public override string ToString()
		{
			if (this.IsCash)
				return string.Format("{0} {1}", this.TypeString, this.Amount.ToString("C"));
			return string.Format("{0} {1} {2} @ {3}/share", this.TypeString, this.TxnShares.ToString("N"), this.Symbol, this.Price.ToString("C"));
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// Type is written as its int value and Date as ticks, followed by the linked-ID count and
		/// the IDs.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(TxnID);
			writer.Write((int)Type);
			writer.Write(Date.Ticks);
			writer.Write(Symbol);
			writer.Write(TxnShares);
			writer.Write(Price);
			writer.Write(Amount);
			writer.Write(Commission);
			writer.Write(Earnings);
			writer.Write(AvailableShares);
			writer.Write(LinkedTxns.Count);
			for(int n = 0; n < LinkedTxns.Count; n++)
			{
				writer.Write(LinkedTxns[n]);
			}
			return true;
		}

		/// <summary>
		/// Reads the fields in the order Serialize writes them and appends the linked IDs to the
		/// existing list.
		/// </summary>
		public bool Deserialize(BinaryReader reader, string version)
		{
            TxnID = reader.ReadInt64();
			Type = (TransactionType)reader.ReadInt32();
            Date = new DateTime(reader.ReadInt64());

			Symbol = reader.ReadString();
			TxnShares = reader.ReadDouble();
			Price = reader.ReadDouble();
			Amount = reader.ReadDouble();
			Commission = reader.ReadDouble();
			Earnings = reader.ReadDouble();
			AvailableShares = reader.ReadDouble();
			int nCount = reader.ReadInt32();
			for(int n = 0; n < nCount; n++)
			{
				LinkedTxns.Add(reader.ReadInt64());
			}
			return true;
		}
		#endregion
	}
}
