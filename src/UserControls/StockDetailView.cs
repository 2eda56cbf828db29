/*
 * Shows one stock quote as a column of caption and value label pairs, and lets the caller page
 * through it by scrolling. Setting Item fills every label from a StockItem, colors the trade and
 * change rows by the sign of the change, and scrolls back to the top. MoveDown and MoveUp shift
 * the vertical scroll by one client height less one pixel. The other ISupportTabbing members do
 * nothing and return false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

using Money.Data;

namespace Money.UserControls
{
	/// <summary>
	/// Summary description for StockDetailView.
	/// </summary>
	public partial class StockDetailView : UserControl, PEXShared.Interfaces.ISupportTabbing
	{
		private System.ComponentModel.IContainer components;

		public StockDetailView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			hiddenPanel.Location = new Point(0,0);
			hiddenPanel.Size = new Size(1,this.Height);
			this.Controls.Add(hiddenPanel);

			this.AutoScroll=true;
		}

        /// <summary>
        /// Write-only property. The value must not be null, because its members are read without a
        /// check. Captions are reloaded from Strings on every set, so they follow the current
        /// resource text.
        /// </summary>
        public PEXShared.Data.StockItem Item
        {
            set
            {
                static52Week.Text = Strings.WeekRange;
                staticAsk.Text = Strings.Ask;
                staticBid.Text = Strings.Bid;
                staticChange.Text = Strings.Change;
                staticDaysRange.Text = Strings.DaysRange;
                staticLastTrade.Text = Strings.LastTrade;
                staticLastTradeTime.Text = Strings.LastTradeTime;
                staticOpenPrice.Text = Strings.OpenPrice;
                staticPreviousClose.Text = Strings.PreviousClose;
                staticVolume.Text = Strings.Volume;

                lbl_Company.Text = value.Company;
                lblSymbol.Text = string.Format("({0})", value.Symbol);
                lbl_LastTrade.Text = Utility.FormatCurrency(value.Trade,8);
                // When Time is empty, only Date is shown; otherwise the label reads "Date, Time".
                if (value.Time!=string.Empty)
                {lbl_LastTime.Text = value.Date +", "+value.Time;}
                else
                {lbl_LastTime.Text = value.Date;}
                
                // Produces the signed change followed by the percent change in parentheses, each
                // formatted through Utility.
                lbl_Change.Text = string.Format("{0} ({1})",Utility.FormatSigned(value.Change,6),Utility.FormatPercent(value.PercentChange,6));
                lbl_PrevClose.Text = Utility.FormatCurrency(value.PreviousClose,8);
                lbl_OpenPrice.Text = Utility.FormatCurrency(value.Open,8);
                lbl_DayRange.Text = Utility.FormatCurrency(value.DayLow,8) +" - "+Utility.FormatCurrency(value.DayHigh,8);
                lbl_52Range.Text = value.YearRange;
                lbl_Volume.Text = value.Volume.ToString();
                lbl_Bid.Text = value.Bid.ToString("C");
                lbl_Ask.Text = value.Ask.ToString("C");

                // A change of zero keeps black; a negative change gives red and a positive change
                // gives dark green. Only the last-trade and change rows take this color.
                Color clText = Color.Black;
                if (value.Change < 0)
                {
                    clText = Color.Red;
                }
                else if (value.Change > 0)
                {
                    clText = Color.DarkGreen;
                }
                staticLastTrade.ForeColor = clText;
                lbl_LastTrade.ForeColor = clText;
                staticChange.ForeColor = clText;
                lbl_Change.ForeColor = clText;
                // Resets the scroll so each newly set item starts at the top.
                this.AutoScrollPosition = new Point(0, 0);
            }
        }

        #region ISupportTabbing
        bool ISupportTabbing.MoveDown()
        {
            // Once scrolled, the getter reports Y as zero or negative, while the setter expects a
            // positive offset, hence Math.Abs. With a client height of 177 at the top, the target
            // is 176. WinForms clamps the target to the scroll range, so at the bottom Y stays
            // equal to cur and false is returned.
            int cur = this.AutoScrollPosition.Y;
            int newval = Math.Abs(this.AutoScrollPosition.Y);
            newval += (this.ClientRectangle.Height - 1);
            this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, newval);

            return this.AutoScrollPosition.Y != cur;
        }
        bool ISupportTabbing.MoveUp()
        {
            // At the top there is nothing to scroll back to, so false is returned.
            if (this.AutoScrollPosition.Y != 0)
            {
                int newval = Math.Abs(this.AutoScrollPosition.Y);
                // Going back removes the same page as MoveDown adds; a negative result is clamped
                // to the top.
                newval -= (this.ClientRectangle.Height - 1);
                this.AutoScrollPosition = new Point(this.AutoScrollPosition.X, newval);

                return true;
            }
            return false;
        }
        /// <summary>
        /// Keys are not handled here; this always returns false.
        /// </summary>
        bool ISupportTabbing.HandleKey(System.Windows.Forms.KeyEventArgs args)
        {
            return false;
        }
        bool ISupportTabbing.MoveLeft(bool bRocker)
        {
            return false;
        }
        bool ISupportTabbing.MoveRight(bool bRocker)
        {
            return false;
        }
        bool ISupportTabbing.Action()
        {
            return false;
        }

        bool ISupportTabbing.SetFocus()
        {
            return false;
        }

        bool ISupportTabbing.LoseFocus()
        {
            return false;
        }
        #endregion
    }
}
