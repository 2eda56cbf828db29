using System.Drawing;
using System.Windows.Forms;

namespace Money.UserControls {
	partial class StockDetailView {

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lbl_Company = new System.Windows.Forms.Label();
			this.staticLastTrade = new System.Windows.Forms.Label();
			this.lbl_LastTrade = new System.Windows.Forms.Label();
			this.lbl_LastTime = new System.Windows.Forms.Label();
			this.staticLastTradeTime = new System.Windows.Forms.Label();
			this.lbl_Change = new System.Windows.Forms.Label();
			this.staticChange = new System.Windows.Forms.Label();
			this.lbl_PrevClose = new System.Windows.Forms.Label();
			this.staticPreviousClose = new System.Windows.Forms.Label();
			this.lbl_OpenPrice = new System.Windows.Forms.Label();
			this.staticOpenPrice = new System.Windows.Forms.Label();
			this.lbl_DayRange = new System.Windows.Forms.Label();
			this.staticDaysRange = new System.Windows.Forms.Label();
			this.lbl_52Range = new System.Windows.Forms.Label();
			this.static52Week = new System.Windows.Forms.Label();
			this.lbl_Volume = new System.Windows.Forms.Label();
			this.staticVolume = new System.Windows.Forms.Label();
			this.lbl_Bid = new System.Windows.Forms.Label();
			this.staticBid = new System.Windows.Forms.Label();
			this.lbl_Ask = new System.Windows.Forms.Label();
			this.staticAsk = new System.Windows.Forms.Label();
			this.lblSymbol = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbl_Company
			// 
			this.lbl_Company.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Company.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lbl_Company.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lbl_Company.Location = new System.Drawing.Point(0, 4);
			this.lbl_Company.Name = "lbl_Company";
			this.lbl_Company.Size = new System.Drawing.Size(191, 20);
			this.lbl_Company.Text = "label1";
			this.lbl_Company.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticLastTrade
			// 
			this.staticLastTrade.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticLastTrade.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticLastTrade.ForeColor = System.Drawing.Color.Black;
			this.staticLastTrade.Location = new System.Drawing.Point(0, 45);
			this.staticLastTrade.Name = "staticLastTrade";
			this.staticLastTrade.Size = new System.Drawing.Size(204, 22);
			this.staticLastTrade.Text = "Last Trade";
			this.staticLastTrade.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_LastTrade
			// 
			this.lbl_LastTrade.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_LastTrade.ForeColor = System.Drawing.Color.Red;
			this.lbl_LastTrade.Location = new System.Drawing.Point(0, 62);
			this.lbl_LastTrade.Name = "lbl_LastTrade";
			this.lbl_LastTrade.Size = new System.Drawing.Size(204, 22);
			this.lbl_LastTrade.Text = "lbl_LastTrade";
			this.lbl_LastTrade.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_LastTime
			// 
			this.lbl_LastTime.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_LastTime.ForeColor = System.Drawing.Color.Black;
			this.lbl_LastTime.Location = new System.Drawing.Point(0, 101);
			this.lbl_LastTime.Name = "lbl_LastTime";
			this.lbl_LastTime.Size = new System.Drawing.Size(204, 22);
			this.lbl_LastTime.Text = "lbl_LastTime";
			this.lbl_LastTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticLastTradeTime
			// 
			this.staticLastTradeTime.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticLastTradeTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticLastTradeTime.ForeColor = System.Drawing.Color.Black;
			this.staticLastTradeTime.Location = new System.Drawing.Point(0, 84);
			this.staticLastTradeTime.Name = "staticLastTradeTime";
			this.staticLastTradeTime.Size = new System.Drawing.Size(204, 22);
			this.staticLastTradeTime.Text = "Last Trade Time";
			this.staticLastTradeTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_Change
			// 
			this.lbl_Change.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Change.ForeColor = System.Drawing.Color.Red;
			this.lbl_Change.Location = new System.Drawing.Point(0, 140);
			this.lbl_Change.Name = "lbl_Change";
			this.lbl_Change.Size = new System.Drawing.Size(204, 22);
			this.lbl_Change.Text = "lbl_Change";
			this.lbl_Change.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticChange
			// 
			this.staticChange.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticChange.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticChange.ForeColor = System.Drawing.Color.Black;
			this.staticChange.Location = new System.Drawing.Point(0, 123);
			this.staticChange.Name = "staticChange";
			this.staticChange.Size = new System.Drawing.Size(204, 22);
			this.staticChange.Text = "Change";
			this.staticChange.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_PrevClose
			// 
			this.lbl_PrevClose.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_PrevClose.ForeColor = System.Drawing.Color.Black;
			this.lbl_PrevClose.Location = new System.Drawing.Point(0, 179);
			this.lbl_PrevClose.Name = "lbl_PrevClose";
			this.lbl_PrevClose.Size = new System.Drawing.Size(204, 22);
			this.lbl_PrevClose.Text = "lbl_PrevClose";
			this.lbl_PrevClose.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticPreviousClose
			// 
			this.staticPreviousClose.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticPreviousClose.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticPreviousClose.ForeColor = System.Drawing.Color.Black;
			this.staticPreviousClose.Location = new System.Drawing.Point(0, 162);
			this.staticPreviousClose.Name = "staticPreviousClose";
			this.staticPreviousClose.Size = new System.Drawing.Size(204, 22);
			this.staticPreviousClose.Text = "Previous Close";
			this.staticPreviousClose.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_OpenPrice
			// 
			this.lbl_OpenPrice.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_OpenPrice.ForeColor = System.Drawing.Color.Black;
			this.lbl_OpenPrice.Location = new System.Drawing.Point(0, 218);
			this.lbl_OpenPrice.Name = "lbl_OpenPrice";
			this.lbl_OpenPrice.Size = new System.Drawing.Size(204, 22);
			this.lbl_OpenPrice.Text = "lbl_OpenPrice";
			this.lbl_OpenPrice.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticOpenPrice
			// 
			this.staticOpenPrice.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticOpenPrice.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticOpenPrice.ForeColor = System.Drawing.Color.Black;
			this.staticOpenPrice.Location = new System.Drawing.Point(0, 201);
			this.staticOpenPrice.Name = "staticOpenPrice";
			this.staticOpenPrice.Size = new System.Drawing.Size(204, 22);
			this.staticOpenPrice.Text = "Open Price";
			this.staticOpenPrice.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_DayRange
			// 
			this.lbl_DayRange.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_DayRange.ForeColor = System.Drawing.Color.Black;
			this.lbl_DayRange.Location = new System.Drawing.Point(0, 257);
			this.lbl_DayRange.Name = "lbl_DayRange";
			this.lbl_DayRange.Size = new System.Drawing.Size(204, 22);
			this.lbl_DayRange.Text = "lbl_DayRange";
			this.lbl_DayRange.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticDaysRange
			// 
			this.staticDaysRange.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticDaysRange.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticDaysRange.ForeColor = System.Drawing.Color.Black;
			this.staticDaysRange.Location = new System.Drawing.Point(0, 240);
			this.staticDaysRange.Name = "staticDaysRange";
			this.staticDaysRange.Size = new System.Drawing.Size(204, 22);
			this.staticDaysRange.Text = "Day\'s Range";
			this.staticDaysRange.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_52Range
			// 
			this.lbl_52Range.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_52Range.ForeColor = System.Drawing.Color.Black;
			this.lbl_52Range.Location = new System.Drawing.Point(0, 296);
			this.lbl_52Range.Name = "lbl_52Range";
			this.lbl_52Range.Size = new System.Drawing.Size(204, 22);
			this.lbl_52Range.Text = "lbl_52Range";
			this.lbl_52Range.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// static52Week
			// 
			this.static52Week.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.static52Week.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.static52Week.ForeColor = System.Drawing.Color.Black;
			this.static52Week.Location = new System.Drawing.Point(0, 279);
			this.static52Week.Name = "static52Week";
			this.static52Week.Size = new System.Drawing.Size(204, 22);
			this.static52Week.Text = "52 Week Range";
			this.static52Week.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_Volume
			// 
			this.lbl_Volume.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Volume.ForeColor = System.Drawing.Color.Black;
			this.lbl_Volume.Location = new System.Drawing.Point(0, 335);
			this.lbl_Volume.Name = "lbl_Volume";
			this.lbl_Volume.Size = new System.Drawing.Size(204, 22);
			this.lbl_Volume.Text = "lbl_Volume";
			this.lbl_Volume.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticVolume
			// 
			this.staticVolume.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticVolume.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticVolume.ForeColor = System.Drawing.Color.Black;
			this.staticVolume.Location = new System.Drawing.Point(0, 318);
			this.staticVolume.Name = "staticVolume";
			this.staticVolume.Size = new System.Drawing.Size(204, 22);
			this.staticVolume.Text = "Volume";
			this.staticVolume.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_Bid
			// 
			this.lbl_Bid.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Bid.ForeColor = System.Drawing.Color.Black;
			this.lbl_Bid.Location = new System.Drawing.Point(0, 374);
			this.lbl_Bid.Name = "lbl_Bid";
			this.lbl_Bid.Size = new System.Drawing.Size(204, 22);
			this.lbl_Bid.Text = "lbl_Bid";
			this.lbl_Bid.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticBid
			// 
			this.staticBid.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticBid.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticBid.ForeColor = System.Drawing.Color.Black;
			this.staticBid.Location = new System.Drawing.Point(0, 357);
			this.staticBid.Name = "staticBid";
			this.staticBid.Size = new System.Drawing.Size(204, 22);
			this.staticBid.Text = "Bid";
			this.staticBid.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lbl_Ask
			// 
			this.lbl_Ask.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Ask.ForeColor = System.Drawing.Color.Black;
			this.lbl_Ask.Location = new System.Drawing.Point(0, 413);
			this.lbl_Ask.Name = "lbl_Ask";
			this.lbl_Ask.Size = new System.Drawing.Size(204, 22);
			this.lbl_Ask.Text = "lbl_Ask";
			this.lbl_Ask.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// staticAsk
			// 
			this.staticAsk.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.staticAsk.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.staticAsk.ForeColor = System.Drawing.Color.Black;
			this.staticAsk.Location = new System.Drawing.Point(0, 396);
			this.staticAsk.Name = "staticAsk";
			this.staticAsk.Size = new System.Drawing.Size(204, 22);
			this.staticAsk.Text = "Ask";
			this.staticAsk.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblSymbol
			// 
			this.lblSymbol.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSymbol.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.lblSymbol.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblSymbol.Location = new System.Drawing.Point(-1, 26);
			this.lblSymbol.Name = "lblSymbol";
			this.lblSymbol.Size = new System.Drawing.Size(204, 20);
			this.lblSymbol.Text = "label1";
			this.lblSymbol.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// StockDetailView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblSymbol);
			this.Controls.Add(this.lbl_Ask);
			this.Controls.Add(this.staticAsk);
			this.Controls.Add(this.lbl_Bid);
			this.Controls.Add(this.staticBid);
			this.Controls.Add(this.lbl_Volume);
			this.Controls.Add(this.staticVolume);
			this.Controls.Add(this.lbl_52Range);
			this.Controls.Add(this.static52Week);
			this.Controls.Add(this.lbl_DayRange);
			this.Controls.Add(this.staticDaysRange);
			this.Controls.Add(this.lbl_OpenPrice);
			this.Controls.Add(this.staticOpenPrice);
			this.Controls.Add(this.lbl_PrevClose);
			this.Controls.Add(this.staticPreviousClose);
			this.Controls.Add(this.lbl_Change);
			this.Controls.Add(this.staticChange);
			this.Controls.Add(this.lbl_LastTime);
			this.Controls.Add(this.staticLastTradeTime);
			this.Controls.Add(this.lbl_LastTrade);
			this.Controls.Add(this.staticLastTrade);
			this.Controls.Add(this.lbl_Company);
			this.Name = "StockDetailView";
			this.Size = new System.Drawing.Size(201, 177);
			this.ResumeLayout(false);
		}

		#endregion

		private Panel hiddenPanel = new Panel();
		private Label lbl_Company;
		private Label staticLastTrade;
		private Label lbl_LastTrade;
		private Label lbl_LastTime;
		private Label staticLastTradeTime;
		private Label lbl_Change;
		private Label staticChange;
		private Label lbl_PrevClose;
		private Label staticPreviousClose;
		private Label lbl_OpenPrice;
		private Label staticOpenPrice;
		private Label lbl_DayRange;
		private Label staticDaysRange;
		private Label lbl_52Range;
		private Label static52Week;
		private Label lbl_Volume;
		private Label staticVolume;
		private Label lbl_Bid;
		private Label staticBid;
		private Label lbl_Ask;
		private Label staticAsk;
		private Label lblSymbol;
	}
}
