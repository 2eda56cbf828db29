/*
 * A scrollable, owner-drawn list of news headlines for a set of symbols, grouped by symbol with
 * the newest first. Symbols stores the symbol list. UpdateStories then builds the rows from
 * CompanyNewsCache and stretches a 1-pixel hidden panel to their total height, so AutoScroll gives
 * the scrollbar the right range. OnPaint draws rows offset by the scroll position and records the
 * first and last visible indices, which HitTarget and EnsureSelectedItemVisible depend on.
 * Selection moves by mouse or by MoveUp/MoveDown and raises NewsItemChanged. Releasing on the
 * selected row, or calling Action, raises NewsItemSelected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;

using PEXShared.Data;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using PEXShared.Interfaces;
using PEXShared.util.logging;


namespace Money.UserControls
{
	/// <summary>
	/// Summary description for PortfolioNewsControl.
	/// </summary>
	public class PortfolioNewsControl : UserControl, ISupportTabbing
	{
		// Design time objects
		private System.ComponentModel.IContainer components;
		#region Generated Code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
		#endregion

		/// <summary>
		/// Rebuilt by CalcTotalHeight. SelectedIndex, FirstVisibleIndex and LastVisibleIndex all
		/// index into this list.
		/// </summary>
		private List<StoryItem> Items = new List<StoryItem>();
        protected List<string> SymbolList = new List<string>();
		protected DBGraphics memGraphics = new DBGraphics();

		// Events
		#region NewsItemSelected
		private NewsItemSelected NewsItemSelectedEvent;
		public event NewsItemSelected NewsItemSelected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { NewsItemSelectedEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { NewsItemSelectedEvent -= value; }
		}
		public virtual void OnNewsItemSelected(PortfolioNewsEventArgs e)
		{
			NewsItemSelected nis = NewsItemSelectedEvent;
			if (nis!=null)
				nis(this, e);
		}
		#endregion

		#region NewsItemChanged

		private NewsItemChanged NewsItemChangedEvent;
		public event NewsItemChanged NewsItemChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { NewsItemChangedEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { NewsItemChangedEvent -= value; }
		}
		public virtual void OnNewsItemChanged(PortfolioNewsEventArgs e)
		{
			NewsItemChanged nic = NewsItemChangedEvent;
			if (nic!=null)
				nic(this, e);
		}

		#endregion

		// Misc member variables
		private int SelectedIndex;
		private int FirstVisibleIndex;
		private int LastVisibleIndex;
		private int TotalHeight;
		private bool ControlHasFocus;

		private bool inMouseDown;
		/// <summary>
		/// Only the size of this panel matters: its height is the scrollable content height that
		/// AutoScroll works from.
		/// </summary>
		private Panel hiddenPanel = new Panel();

		private IFormatProvider culture;

		public PortfolioNewsControl()
		{
			this.InitializeComponent();

			culture = new CultureInfo("en-US",true);
			hiddenPanel.Location = new Point(0,0);
			hiddenPanel.Size = new Size(1,1);
			Controls.Add(hiddenPanel);

			AutoScroll = true;
		}

#region Story list

		public string Symbols
		{
			set
			{
				char[] delim = {','} ;
				// The value is split on commas without trimming, so "A, B" gives "A" and " B", and
				// an empty string gives one empty symbol. Stories are not reloaded until
				// UpdateStories is called.
				string[] rgvalue = value.Split(delim) ;
				SymbolList.Clear();

				Reset();
				for (int i = 0; i <= rgvalue.GetUpperBound(0); i++) 
				{
					 SymbolList.Add(rgvalue[i]);
				}
			}
		}

		public void Reset()
		{
			AutoScrollPosition = new Point(0,0);
		}

		public void UpdateStories()
		{
			Cursor.Current = Cursors.WaitCursor;

			TotalHeight = CalcTotalHeight() ;
			// The selection goes back to the first row, but the scroll position is left unchanged
			// here.
			SelectedIndex = 0 ;

			if (TotalHeight != hiddenPanel.Size.Height)
			{
				hiddenPanel.Size = new Size(1,TotalHeight)  ;
			}

			Cursor.Current = Cursors.Default;
		}


		private int CompareItemsByDate(NewsItem t1, NewsItem t2) 
		{
			return DateTime.Compare(t1.Date, t2.Date);
		}

		private int CalcTotalHeight()
		{
			string prevDate = string.Empty;
			string prevSymbol = string.Empty;
			int totalHeight = 0;
			StoryItem si;

			Items.Clear();
			for (int i = 0; i < SymbolList.Count; i++ )
			{
                
				List<NewsItem> stories = Money.Data.CompanyNewsCache.Instance.LoadCompanyNewsStories(SymbolList[i]);
				if (stories.Count>1)
				{
					// Sorting ascending by date and then reversing puts the newest story first
					// within each symbol.
					stories.Sort(new Comparison<NewsItem>(CompareItemsByDate));
					stories.Reverse();
				}

				for (int j = 0; j < stories.Count; j++)
				{

					NewsItem ni = stories[j];

					si = new StoryItem();
					si.ID = ni.Number;
					si.Title = ni.Title;
					si.Symbol = SymbolList[i];
					si.Date = ni.Date.ToString("MMM dd");
					si.Time = ni.Date.ToShortTimeString();

					// At each new symbol, the previous row is marked to draw a separator line and
					// an extra stryHeight is added to the total. For example, two symbols add one
					// such height.
					if (si.Symbol != prevSymbol)
					{
						if (Items.Count != 0)
						{
							StoryItem item = Items[Items.Count-1];
							item.DrawLine = true;
							totalHeight += StoryItem.stryHeight;
						}

						si.DrawSymbol = true;
						prevSymbol = si.Symbol;
					}

					// The date header is keyed on the "MMM dd" text and prevDate is not reset
					// between symbols. So a new group whose first story has the same day text as
					// the row above shows no date.
					if (si.Date != prevDate)
					{
						si.DrawDate = true;
						prevDate = si.Date;
					}

					totalHeight += si.Height;

					Items.Add(si);
				}
			}

			return totalHeight;
		}

		protected void SetInitialScrollPosition()
		{
			int ScrollPosition ;
			ScrollPosition = CalcItemScrollPosition(SelectedIndex);

			AutoScrollPosition = new Point(AutoScrollPosition.X, ScrollPosition);
		}

		/// <summary>
		/// Sums the heights of the rows before ndx. An ndx of 0 gives 0, and an ndx of 3 gives the
		/// heights of rows 0 to 2.
		/// </summary>
		protected int CalcItemScrollPosition(int ndx)
		{
			int yPos = 0;

			for (int i = 0; i < ndx; i++)
			{
				yPos += Items[i].Height;
			}

			return yPos;
		}

		protected bool EnsureSelectedItemVisible()
		{
			// AutoScrollPosition.Y is zero or negative when scrolled, so Abs turns it into the
			// content offset.
			int ScrollPosition = Math.Abs(this.AutoScrollPosition.Y);
			Rectangle rcItem = Rectangle.Empty;
			bool bUpdateScrollPosition = false;

			//
			// First make sure the item is totally visible
			//
			if (SelectedIndex >= 0)
			{
				if (SelectedIndex < Items.Count)
					rcItem = Items[SelectedIndex].rcItem;

				// A row outside the range recorded by the last paint makes the view jump so the
				// row sits at the top.
				if (SelectedIndex < FirstVisibleIndex || SelectedIndex > LastVisibleIndex)
				{
					ScrollPosition = CalcItemScrollPosition(SelectedIndex);

					bUpdateScrollPosition = true;

				}
			}

			if (SelectedIndex == 0 && ScrollPosition != 0)
			{
				ScrollPosition = 0;

				bUpdateScrollPosition = true;

			}
			else if (SelectedIndex == (Items.Count-1) && SelectedIndex > LastVisibleIndex)
			{
				// The last row scrolls to the end: panel height minus client height, plus 1.
				ScrollPosition = this.hiddenPanel.Size.Height - ClientRectangle.Height + 1;

				bUpdateScrollPosition = true;

			}
			else if (rcItem.Top < ClientRectangle.Top)
			{
				ScrollPosition = CalcItemScrollPosition(SelectedIndex);

				bUpdateScrollPosition = true;

			}
			else if (rcItem.Bottom > ClientRectangle.Bottom)
			{
				ScrollPosition += (rcItem.Bottom - ClientRectangle.Bottom);

				bUpdateScrollPosition = true;

			}

			if (bUpdateScrollPosition)
			{
				AutoScrollPosition = new Point(AutoScrollPosition.X, ScrollPosition);
				Invalidate();
			}

			return bUpdateScrollPosition;
		}
		#endregion
		#region overrides

		// ==================================================================================
		// Control overrides
		// ==================================================================================

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Ignores a second press before release, so one click changes the selection at most
			// once.
			if (inMouseDown)
				return;

			inMouseDown = true;

			int idx = HitTarget(e);

			if (idx != -1 && SelectedIndex != idx)
			{
				SelectedIndex = idx;
				Invalidate();
				OnNewsItemChanged(new PortfolioNewsEventArgs(Items[SelectedIndex],SelectedIndex));
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (inMouseDown)
			{
				inMouseDown = false;

				int idx = HitTarget(e);

				// Releasing on the row that the press selected or kept selected activates it.
				// Releasing elsewhere does nothing.
				if (idx != -1 && SelectedIndex == idx)
				{
					Action();
				}
			}
		}

		protected int HitTarget(MouseEventArgs e)
		{
			Point thePoint = new Point(e.X, e.Y);

			// The scan starts at FirstVisibleIndex because rows above it were not drawn on the
			// last paint.
			for (int i = FirstVisibleIndex; i < Items.Count; i++)
			{
				StoryItem item = Items[i];
				if (item.rcItem.Contains(thePoint))
					return i;
			}		

			return -1;
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself, and skipping the separate
		/// background erase avoids flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Draws to an off-screen buffer when one is available, then copies it to the screen in
			// a single step.
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
			
			Graphics g = e.Graphics ;
			if (memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			g.FillRectangle(Constants.WhiteBrush, 0,0,ClientRectangle.Width,ClientRectangle.Height);

			Rectangle rcItem = ClientRectangle;
			// Rows start at the negative scroll offset. Rows whose bottom is at or above 0 are not
			// drawn but still advance Y.
			rcItem.Y = AutoScrollPosition.Y;
			rcItem.Height = 0;

			int itmCount = Items.Count;
			StoryItem si;
			bool bSelected;
			bool firstItem = false;
			LastVisibleIndex = itmCount - 1;

			for (int i = 0; i < itmCount; i++)
			{
				si = Items[i];

				rcItem.Height = si.Height;

				bSelected = false;
				if (SelectedIndex == i)
				{
					bSelected = true;
				}

				if (rcItem.Bottom > 0)
				{
					if (!firstItem)
					{
						firstItem = true;
						FirstVisibleIndex = i;
					}
					
					si.Render(g,rcItem,bSelected,ControlHasFocus);
				}

				rcItem.Y += si.Height;

				// Painting stops once an item's top passes the bottom of the view. If the list
				// ends first, LastVisibleIndex is the last item.
				if (rcItem.Top > ClientRectangle.Bottom)
				{
					LastVisibleIndex = i;
					break;
				}
			}

			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}
		#endregion

		#region ISupportTabbing
		// ==================================================================================
		// ISupportTabbing methods
		// ==================================================================================
		public bool MoveDown()
		{
			// Changing the selection scrolls it into view and then notifies listeners. At the last
			// row, false is returned to the container.
			if (SelectedIndex < Items.Count-1)
			{
				SelectedIndex++;
				EnsureSelectedItemVisible();
				Invalidate();
				OnNewsItemChanged(new PortfolioNewsEventArgs(Items[SelectedIndex],SelectedIndex));
				return true;
			}
			return false;
		}

		public bool MoveUp()
		{
			if (SelectedIndex > 0)
			{
				SelectedIndex--;
				EnsureSelectedItemVisible();
				Invalidate();
				OnNewsItemChanged(new PortfolioNewsEventArgs(Items[SelectedIndex],SelectedIndex));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Horizontal moves are never handled, so the false result leaves them to the container.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			return false;
		}

		public bool MoveRight(bool bRocker)
		{
			return false;
		}

		public bool Action()
		{
			// An empty list raises nothing. Otherwise SelectedIndex, set to 0 by UpdateStories,
			// picks the story to report.
			if (Items.Count > 0)
			{
				OnNewsItemSelected(new PortfolioNewsEventArgs(Items[SelectedIndex],SelectedIndex));
				return true;
			}
			return false;
		}

		public bool SetFocus()
		{
			// Only changes how rows are drawn. It returns false, as LoseFocus does.
			ControlHasFocus = true;
			if (Visible)
				Invalidate();
			return false;
		}

		public bool LoseFocus()
		{
			ControlHasFocus = false;
			if (Visible)
				Invalidate();
			return false;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
		#endregion
	}
}
