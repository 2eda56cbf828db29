/*
 * Keeps a named list of transactions and groups them into per-symbol positions, with cash held
 * under "$$CASH". It derives cash, cost and total value from those positions and draws a scrolling
 * quote ticker into a cached bitmap. While streaming, it polls quotes through PortfolioProxyServer
 * on a TaskManager task. Edits mark the shared PortfolioCache dirty. Deserialize reads positions
 * before transactions and then sets LoadedFromCache; after that, AddTransaction keeps both lists
 * sorted.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace Money.Data
{
	/// <summary>
	/// Signature of the PortfolioCache.PortfolioChanged event; the sender is the portfolio whose
	/// quotes changed.
	/// </summary>
	public delegate void PortfolioChanged(object sender);

	public class Portfolio : ISerializable
	{
		#region Public Delegates
		#endregion

		#region Public Methods

		#region Constructors
		public Portfolio()
		{
		}
		#endregion

		#region Properties
		public string Name
		{
			get { return _Name; }
			// Marks the shared cache dirty so that the renamed portfolio is written on the next
			// save.
			set { PortfolioCache.Instance.SetDirty(); _Name = value; }
		}

		/// <summary>
		/// Every transaction in the portfolio. Once loading finishes, this list is kept newest
		/// first.
		/// </summary>
		List<TransactionItem> Transactions = new List<TransactionItem>();
		/// <summary>
		/// One entry per symbol. After loading, the list is sorted by symbol with the cash position
		/// moved to the end.
		/// </summary>
		List<Position> Positions = new List<Position>();
		/// <summary>
		/// Lock object that guards _TickerImage between GetTickerImage and ResetTickerImage.
		/// </summary>
		object csImage = new object();

		// Sorting by date
		private int CompareItemsByDate(TransactionItem t1, TransactionItem t2)
		{
			return DateTime.Compare(t1.Date, t2.Date);
		}

		// Sorting by symbol
		private int CompareItemsBySymbol(Position p1, Position p2)
		{
			return String.Compare(p1.Symbol, p2.Symbol);
		}

		/// <summary>
		/// Moves the "$$CASH" position, if there is one, to the end so that it follows the
		/// symbol-sorted stocks.
		/// </summary>
		private void AdjustCashPosition()
		{
			Position position = FindPosition("$$CASH");
			if (position != null)
			{
				Positions.Remove(position);
				Positions.Add(position);
			}
		}

		/// <summary>
		/// Builds the same text that DrawTicker draws, measured wholly in the bold font, to give
		/// the bitmap its width.
		/// </summary>
		private SizeF GetTickerStringSize(Graphics g)
		{
			string sBuffer = string.Empty;
			foreach(Position position in Positions)
			{
				if (position.Symbol != string.Empty)
				{
					sBuffer += string.Format("{0}: {1}, {2}    ", 
						position.Symbol, 
						position.Last.ToString("####0.00"), 
						position.Change.ToString("+###0.00;-###0.00"));
				}
			}
			sBuffer += string.Format(" {0}  ", Strings.TwentyMinDelay);
			return g.MeasureString(sBuffer, Constants.FontBold);
		}

		/// <summary>
		/// Fills the area with magenta, then draws each position left to right. The symbol uses the
		/// normal font, and the price and change use bold. The colour is red for a fall, dark green
		/// for a rise and black otherwise. Each piece advances x by its measured width, and the
		/// delay notice comes last.
		/// </summary>
		private void DrawTicker(Graphics g, Rectangle rc)
		{
			int nWidth = rc.Width;
			SolidBrush brush = new SolidBrush(Color.Magenta);
			g.FillRectangle(brush, 0, 0, nWidth, rc.Height);
			brush.Dispose();

			// We use a StringAlignment that will 
			// center the text in the logical units of the current page
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Near;

			int x = rc.Left;
			Brush textBrush = null;
			foreach(Position position in Positions)
			{
				if (position.Symbol != string.Empty)
				{
					textBrush = Constants.BlackBrush;
					if (position.Change < 0)
						textBrush = Constants.RedBrush;
					else if (position.Change > 0)
						textBrush = Constants.DkGreenBrush;

					// draw the symbol
					string sBuffer = position.Symbol + ":";
					g.DrawString(sBuffer, Constants.FontNormal, textBrush, new Rectangle(x, rc.Top, rc.Width - x, rc.Height), format);
					x += g.MeasureString(sBuffer, Constants.FontNormal).ToSize().Width;
					// draw the last traded price and the change
					sBuffer = position.Last.ToString("####0.00") + ",  " +
						position.Change.ToString("+###0.00;-###0.00") + "    ";
					g.DrawString(sBuffer, Constants.FontBold, textBrush, new Rectangle(x, rc.Top, rc.Width - x, rc.Height), format);
					x += g.MeasureString(sBuffer, Constants.FontBold).ToSize().Width;
				}
			}
			g.DrawString(Strings.TwentyMinDelay, Constants.FontBold, Constants.BlackBrush, new Rectangle(x, rc.Top, rc.Width - x, rc.Height), format);
			format.Dispose();
		}

		/// <summary>
		/// Drops the cached bitmap so that the next GetTickerImage redraws it with fresh quotes.
		/// ProcessResponse calls this after applying new quotes.
		/// </summary>
		public void ResetTickerImage()
		{
			lock (csImage)
			{
				if (_TickerImage != null)
					_TickerImage.Dispose();
				_TickerImage = null;
			}
		}

		/// <summary>
		/// Horizontal scroll position of the ticker, advanced by 4 on each GetTickerImage call.
		/// </summary>
		public int TickerXOffset = 0;
		private Image _TickerImage;
		/// <summary>
		/// Redraws the bitmap on the first call after a reset, sized to the measured text width and
		/// the given height, and restarts the offset. For an image 200 wide, the offset runs 4, 8,
		/// up to 200, and the call that reaches 204 sets it back to 0.
		/// </summary>
		public Image GetTickerImage(Graphics g, int height)
		{
			Image image = null;

			lock (csImage)
			{
				if (_TickerImage == null)
				{
					int nWidth = GetTickerStringSize(g).ToSize().Width;

					_TickerImage = new Bitmap(nWidth, height);
					using (Graphics gImage = Graphics.FromImage(_TickerImage))
						DrawTicker(gImage, new Rectangle(0, 0, nWidth, height));
					TickerXOffset = 0;
				}
				TickerXOffset += 4;
				image = _TickerImage;
			}

			// Uses the image taken under the lock, which a ResetTickerImage since then leaves alone.
			if (TickerXOffset > image.Width)
				TickerXOffset = 0;

			return image;
		}

		public List<TransactionItem> AllTransactions
		{
			get { return Transactions; }
		}

		public List<Position> AllPositions
		{
			get { return Positions; }
		}

		/// <summary>
		/// Passes the quote to the first position whose symbol matches exactly, case included. A
		/// quote for a symbol that is not held is ignored.
		/// </summary>
		public void UpdateStock(StockItem stock)
		{
			foreach(Position position in Positions)
			{
				if (position.Symbol.Equals(stock.Symbol))
				{
					position.UpdateStock(stock);
					return;
				}
			}
		}

		/// <summary>
		/// Comma-separated symbols of all positions, such as "AAA,BBB,$$CASH". PortfolioProxyServer
		/// sends this list as the p1 parameter.
		/// </summary>
		public string GetPositions()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach(Position position in Positions)
			{
				if (sb.Length > 0)
					sb.Append(",");
				sb.Append(position.Symbol);
			}

			return sb.ToString();
		}
		#endregion

		#region Adding And Removing Transactions
		/// <summary>
		/// Returns null for an out-of-range index instead of throwing.
		/// </summary>
		public TransactionItem GetTransaction(int index)
		{
			if (index >= 0 && index < Transactions.Count)
				return Transactions[index];
			return null;
		}

		/// <summary>
		/// Linear search by TxnID that returns null when no transaction matches.
		/// </summary>
		public TransactionItem GetTransactionByID(int ID)
		{
			foreach(TransactionItem t in Transactions)
			{
				if (t.TxnID == ID)
					return t;
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive match on Symbol; cash is found under "$$CASH".
		/// </summary>
		public Position FindPosition(string symbol)
		{
			foreach(Position p in Positions)
			{
				if (p.Symbol.Equals(symbol))
					return p;
			}
			return null;
		}

		/// <summary>
		/// Creates a position whose quote item carries the symbol. The list is not re-sorted and
		/// the cache is not marked dirty.
		/// </summary>
		public void AddPosition(string symbol)
		{
            Position position = new Position(symbol, this);
			Positions.Add(position);
		}

		/// <summary>
		/// Appends the item and files it under the position whose symbol matches, ignoring case. An
		/// empty symbol means "$$CASH". When no position matches, a new one is created and takes
		/// its quote symbol from this transaction. During Deserialize, LoadedFromCache is still
		/// false, so replayed items skip sorting and dirty marking.
		/// </summary>
		public void AddTransaction(TransactionItem item)
		{
			Transactions.Add(item);

			bool bFound = false;
			string symbol = item.Symbol;
			if (item.Symbol.Equals(string.Empty))
				symbol = "$$CASH";

			foreach(Position position in Positions)
			{
				if (position.Symbol.Equals(symbol, StringComparison.CurrentCultureIgnoreCase))
				{
					position.AddTransaction(item);
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
                Position position = new Position(this);
				position.AddTransaction(item);
				Positions.Add(position);
			}

			// Keep the positions and transactions sorted
			if (LoadedFromCache)
			{
				// Only a new position can change the symbol order, so adding to an existing
				// position skips the re-sort.
				if (!bFound)
				{
					Positions.Sort(new Comparison<Position>(CompareItemsBySymbol));
					AdjustCashPosition();
				}
				PortfolioCache.Instance.SetDirty();
				// Sorting by date ascending and then reversing leaves the newest transaction
				// first.
				Transactions.Sort(new Comparison<TransactionItem>(CompareItemsByDate));
				Transactions.Reverse();
			}
		}

		/// <summary>
		/// Removes the position and then every transaction whose symbol, reading empty as "$$CASH",
		/// equals the position's symbol. Returns false and removes nothing when the position is not
		/// in the list.
		/// </summary>
		public bool RemovePosition(Position position)
		{
			bool removed = Positions.Remove(position);
			if (removed)
			{
				// remove all the transactions bound to the position
				int n = 0;
				// The index advances only when nothing is removed, because RemoveAt shifts the
				// next item into slot n.
				while (n < Transactions.Count)
				{
					TransactionItem t = Transactions[n];
					// Cash transactions with an empty symbol belong to "$$CASH", as in AddTransaction.
					if ((t.Symbol.Equals(string.Empty) ? "$$CASH" : t.Symbol).Equals(position.Symbol))
						Transactions.RemoveAt(n);
					else
						n++;
				}
			}
			return removed;
		}

		/// <summary>
		/// Removes the item from the portfolio list and then from the position whose symbol matches
		/// case-sensitively. The cache is marked dirty only when such a position is found.
		/// </summary>
		public bool RemoveTransaction(TransactionItem item)
		{
			bool removed = Transactions.Remove(item);
			if (removed)
			{
				foreach(Position position in Positions)
				{
					if (position.Symbol.Equals(item.Symbol.Equals(string.Empty) ? "$$CASH" : item.Symbol))
					{
						position.RemoveTransaction(item);
						PortfolioCache.Instance.SetDirty();
						break;
					}
				}
			}
			return removed;
		}
		#endregion

		#region Portfolio Characteristics
		/// <summary>
		/// Net cash from the whole history. Buys subtract shares times price plus commission, and
		/// sells add shares times price less commission. Cash-in, interest income and margin
		/// interest add Amount, cash-out subtracts it, and other types are ignored. For example,
		/// CashIn 1000 then Buy 10 at 50 with commission 5 gives 1000 - 505 = 495.
		/// </summary>
		public double AvailableCash
		{
			get
			{
				double amt = 0;
				foreach(TransactionItem item in Transactions)
				{
					switch(item.Type)
					{
						case TransactionItem.TransactionType.Buy:
							amt -= item.TxnShares * item.Price + item.Commission;
							break;

						case TransactionItem.TransactionType.Sell:
							amt += item.TxnShares * item.Price - item.Commission;
							break;

						case TransactionItem.TransactionType.CashIn:
						case TransactionItem.TransactionType.InterestIncome:
						case TransactionItem.TransactionType.MarginInterest:
							amt += item.Amount;
							break;

						case TransactionItem.TransactionType.CashOut:
							amt -= item.Amount;
							break;
					}
				}
				return amt;
			}
		}

		/// <summary>
		/// Sums the cost basis of every position except "$$CASH".
		/// </summary>
		public double PricePaid
		{
			get
			{
				double amt = 0;
				foreach(Position position in Positions)
				{
                    if (position.Symbol != "$$CASH")
					    amt += position.PricePaid;
				}
				return amt;
			}
		}

		/// <summary>
		/// Sums HoldingsValue over every position. The cash position contributes AvailableCash.
		/// </summary>
		public double TotalValue
		{
			get
			{
				double amt = 0;
				foreach(Position position in Positions)
				{
					amt += position.HoldingsValue;
				}
				return amt;
			}
		}

		/// <summary>
		/// Name followed by the total value in currency format.
		/// </summary>
		public override string ToString()
		{
			return Name + " " + this.TotalValue.ToString("C");
		}
		#endregion

		#region Network Real-time Updates
		/// <summary>
		/// True between StartStreaming and StopStreaming; UpdateNow returns at once while it is
		/// false.
		/// </summary>
		private bool bStreaming;
		/// <summary>
		/// ID of the queued TaskManager task, or 0 when none is queued.
		/// </summary>
		private int nStreamingID;

		public bool IsStreaming
		{
			get { return bStreaming; }
		}
		/// <summary>
		/// Queues UpdateNow to run with no delay. A second call while already streaming does
		/// nothing.
		/// </summary>
		public void StartStreaming()
		{
			if (!bStreaming)
			{
				bStreaming = true;
				nStreamingID = TaskManager.AddTask(new TaskManager.TaskCallback(UpdateNow), 0, true, "Portfolio.UpdateNow");
			}
		}

		/// <summary>
		/// Removes the queued task, if any, and clears the flag so that a later UpdateNow returns
		/// without querying.
		/// </summary>
		public void StopStreaming()
		{
			if (nStreamingID != 0)
				TaskManager.RemoveTask(nStreamingID);
			nStreamingID = 0;
			bStreaming = false;
		}

		/// <summary>
		/// Sends the portfolio's symbols through a new PortfolioProxyServer. Its response handling
		/// updates each position's quote and resets the ticker image.
		/// </summary>
		protected void UpdateNow()
		{
			if (!bStreaming)
				return;

			PortfolioProxyServer server = new PortfolioProxyServer(this);
			if (server != null)
			{
				server.Process(false);
				if (server.ProcessResponse())
				{
					// Queues the next run in 10000 ms only after a good response. An error
					// response ends the polling, and StartStreaming can start it again.
					nStreamingID = TaskManager.AddTask(new TaskManager.TaskCallback(UpdateNow), 10000, true, "Portfolio.UpdateNow");
					PortfolioCache.Instance.OnPortfolioChanged(this);
				}
				else
					StopStreaming();
			}
		}
		#endregion

		#region ISerializable Members
		/// <summary>
		/// Writes the name, then the position count and each position's quote data, then the
		/// transaction count and each transaction. Deserialize reads in this same order.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(_Name);

			writer.Write(Positions.Count);
			for(int n = 0; n < Positions.Count; n++)
			{
				Position position = Positions[n];
				position.Serialize(writer);
			}

			writer.Write(Transactions.Count);
			for(int n = 0; n < Transactions.Count; n++)
			{
				TransactionItem item = Transactions[n];
				item.Serialize(writer);
			}

			return true;
		}

		/// <summary>
		/// Reads the layout that Serialize writes. Positions come first so that AddTransaction
		/// attaches each transaction to an existing position instead of creating one. Because
		/// LoadedFromCache is still false, nothing is sorted or marked dirty until the single sort
		/// at the end.
		/// </summary>
		public bool Deserialize(BinaryReader reader, string version)
		{
			_Name = reader.ReadString();

			int nCount = reader.ReadInt32();
			for(int n = 0; n < nCount; n++)
			{
				Position position = new Position(this);
				position.Deserialize(reader, version);
				Positions.Add(position);
			}

			nCount = reader.ReadInt32();
			for (int n = 0; n < nCount; n++)
			{
				TransactionItem item = new TransactionItem();
				item.Deserialize(reader, version);
				AddTransaction(item);
			}

			// Keep the positions and transactions sorted
			Transactions.Sort(new Comparison<TransactionItem>(CompareItemsByDate));
			Transactions.Reverse();
			Positions.Sort(new Comparison<Position>(CompareItemsBySymbol));
			AdjustCashPosition();

			// From here on, AddTransaction keeps the lists sorted and marks the cache dirty.
			LoadedFromCache = true;

			return true;
		}
		#endregion

		#endregion

		#region Private Members
		#region Private Data
		private string _Name = string.Empty;
		private bool LoadedFromCache = false;
		#endregion
		#endregion
	}
}
