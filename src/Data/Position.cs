/*
 * Holds one symbol's quote item, its owning portfolio and the transactions filed under it. It
 * derives share count, holding value, cost and gains from these. Sales are matched against earlier
 * buys by ID: each matched buy's remaining shares are reduced and the sale is linked to it. Only
 * the quote item is serialized, and Portfolio.Deserialize reattaches the transactions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using PEXShared.Data;
using PEXShared.Interfaces;

namespace Money.Data
{
	public class Position : ISerializable
	{
		#region Public Methods

		#region Constructors
		/// <summary>
		/// StockItem stays null until the first AddTransaction or Deserialize sets it, and Symbol
		/// and the quote properties need it.
		/// </summary>
		public Position(Portfolio portfolio)
		{
			_portfolio = portfolio;
		}

		public Position(string symbol, Portfolio portfolio)
		{
			StockItem = new StockItem(symbol);
			_portfolio = portfolio;
		}
		#endregion

		#region Adding And Removing Transactions
		/// <summary>
		/// A duplicate item is ignored. When no quote item exists yet, the transaction's symbol
		/// supplies one.
		/// </summary>
		public void AddTransaction(TransactionItem item)
		{
			if (!Transactions.Contains(item))
				Transactions.Add(item);

			if (StockItem == null)
				StockItem = new StockItem(item.Symbol);
		}

		public void RemoveTransaction(TransactionItem item)
		{
			Transactions.Remove(item);
		}

		/// <summary>
		/// Replaces the quote item. While the portfolio streams, the new trade price is compared
		/// with the old one, so 10.00 to 10.25 gives Advancing. Outside streaming, or on the first
		/// quote, PhaseDir is Neutral.
		/// </summary>
		public void UpdateStock(StockItem stock)
		{
			StockChange dir = StockChange.Neutral;
			if (StockItem != null)
			{
				if (_portfolio.IsStreaming)
				{
					if (stock.Trade > StockItem.Trade)
						dir = StockChange.Advancing;
					else if (stock.Trade < StockItem.Trade)
						dir = StockChange.Declining;
				}
				StockItem = null;
			}
			StockItem = stock;
			StockItem.PhaseDir = dir;
		}

		/// <summary>
		/// Adds the ID of each buy or shares-in that is dated on or before the sale and alone still
		/// holds enough shares to cover it. Returns whether the list is non-empty, which also
		/// counts IDs the caller put there beforehand.
		/// </summary>
		public bool CanSell(TransactionItem newItem, List<long> matches)
		{
			foreach(TransactionItem item in Transactions)
			{
				if (item.IsBuy && item.AvailableShares >= newItem.TxnShares && item.Date <= newItem.Date)
					matches.Add(item.TxnID);
			}
			return matches.Count > 0;
		}

		/// <summary>
		/// Does nothing unless the chosen buy is here and has enough shares. Earnings subtract both
		/// commissions: selling 10 at 12 against a buy at 10, with commission 5 on each, gives 120
		/// - 100 - 5 - 5 = 10. The sale is then added through the portfolio under its symbol's
		/// position.
		/// </summary>
		public void Sell(TransactionItem newItem, long ExistingTxnID)
		{
			TransactionItem item = GetTransactionByID(ExistingTxnID);
			if (item != null && item.AvailableShares >= newItem.TxnShares)
			{
				item.AvailableShares -= newItem.TxnShares;
				item.LinkedTxns.Add(newItem.TxnID);

				newItem.Earnings = newItem.TxnShares * newItem.Price - newItem.TxnShares * item.Price - newItem.Commission - item.Commission;

				_portfolio.AddTransaction(newItem);
			}
		}
		
		public TransactionItem GetTransactionByID(long ID)
		{
			foreach(TransactionItem t in Transactions)
			{
				if (t.TxnID == ID)
					return t;
			}
			return null;
		}

		/// <summary>
		/// Collects, depth first, the IDs of transactions that link to ID and, recursively, of
		/// those that link to them.
		/// </summary>
		public List<long> GetRelatedTransactions(long ID)
		{
			List<long> list = new List<long>();

			InternalGetRelatedTransactions(ID, list);

			return list;
		}

		private void InternalGetRelatedTransactions(long ID, List<long> outList)
		{
			foreach(TransactionItem t in Transactions)
			{
				foreach( long linkedID in t.LinkedTxns)
				{
					if (linkedID == ID)
					{
						outList.Add(t.TxnID);
						InternalGetRelatedTransactions(t.TxnID, outList);
					}
				}
			}
		}
		#endregion
		#region Position Characteristics
		public override string ToString()
		{
			return Symbol + " " + this.HoldingsValue.ToString("C");
		}
		#endregion

		#endregion

		#region Public Properties
		public string Symbol
		{
			get 
			{
				// An empty quote symbol reads as "$$CASH", matching how Portfolio files cash
				// transactions.
				if (StockItem.Symbol.Equals(string.Empty))
					return "$$CASH";

				return StockItem.Symbol;
			}
		}
		/// <summary>
		/// Reading returns the last direction and resets it to Neutral, so each change is reported
		/// once.
		/// </summary>
		public StockChange PhaseDir
		{
			get
			{
				StockChange retVal = StockItem.PhaseDir;
				StockItem.PhaseDir = StockChange.Neutral;
				return retVal;
			}
		}
		public string LastDate
		{
			get { return StockItem.Date; }
		}
		public string LastTime
		{
			get { return StockItem.Time; }
		}
		public double Last
		{
			get { return StockItem.Trade; }
		}
		public double Change
		{
			get { return StockItem.Change; }
		}
		public double Volume
		{
			get { return StockItem.Volume; }
		}
		/// <summary>
		/// Sums AvailableShares over every transaction, so sold shares are already taken off their
		/// buys.
		/// </summary>
		public double Shares
		{
			get
			{
				double shares = 0;
				foreach(TransactionItem item in Transactions)
				{
					shares += item.AvailableShares;
				}
				return shares;
			}
		}
		public bool IsCash
		{
			get { return (StockItem.Symbol.Equals("$$CASH") || StockItem.Symbol.Equals(string.Empty)); }
		}
		public double HoldingsValue
		{
			// This doesn't account for margin, which can be up to 50% cash (someone else's)
			get 
			{ 
				// A stock position is worth its shares times the last trade. The cash position
				// reports the portfolio's AvailableCash.
				if (!IsCash)
					return Shares * StockItem.Trade;
				return _portfolio.AvailableCash;
			}
		}
		/// <summary>
		/// Sums commission plus remaining shares times price over every transaction.
		/// </summary>
		public double PricePaid
		{
			get
			{
				double amt = 0;
				foreach(TransactionItem item in Transactions)
				{
					amt += item.Commission + item.AvailableShares * item.Price;
				}
				return amt;
			}
		}
		public double AmtDayChange
		{
			get { return Shares * StockItem.Change; }
		}
		public double PctDayChange
		{
			get { return StockItem.PercentChange; }
		}
		public double AmtTotalChange
		{
			get { return HoldingsValue - PricePaid; }
		}
		/// <summary>
		/// Divides by PricePaid, so a position with zero cost gives infinity or NaN under double
		/// division.
		/// </summary>
		public double PctTotalChange
		{
			get { return AmtTotalChange / PricePaid; }
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// Writes only the quote item; Portfolio.Serialize writes the transactions separately.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			StockItem.Serialize(writer);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			StockItem = new StockItem(reader, version);

			return true;
		}
		#endregion

		#region Private Members

		#region Member Variables
		protected Portfolio _portfolio;
		protected StockItem StockItem;
		protected List<TransactionItem> Transactions = new List<TransactionItem>();
		#endregion

		#endregion

		#region Static Methods
		#endregion

	}
}
