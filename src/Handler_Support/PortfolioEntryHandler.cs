/*
 * Supplies a list handler that paints the positions of one portfolio as rows, with the row layout
 * chosen by View. Setting ActivePortfolio resets the selection to the first row and, the first
 * time a portfolio name is seen, queues a task that fetches company news for its positions through
 * a supercall and records that name once the response has been processed, which NewsReceived then
 * reports. The base list calls GetNumItems, GetItemSize and OnDrawItem to lay out and paint rows.
 * The drawing helpers pick red, green or black text and up or down tick images from the sign of a
 * change. Tick images and phase brushes are static, created by the first instance and shared by
 * every later one.
 */
namespace Money.Handler_Support {
    using Money.Data;
    using PEXShared.Handler_Support;
    using PEXShared.Miscellaneous;
    using PEXShared.Server.Supercall;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PEXShared.Data;
    using PEXShared.util.logging;

    internal class PortfolioEntryHandler : BaseListHandler {
        /// <summary>
        /// Null until ActivePortfolio is set. GetSelectedItem, GetNumItems and NewsReceived check
        /// for null, but OnDrawItem and the cash branch of DrawPerformanceView read it without a
        /// check, so they need a portfolio to be set.
        /// </summary>
        protected Portfolio _Portfolio;
        public ViewType View = ViewType.Performance;
        /// <summary>
        /// Portfolio names whose news request has been queued. rcvdCompanyNews holds the names
        /// whose request completed. Both are keyed by name, so two portfolios with the same name
        /// share one request.
        /// </summary>
        protected List<string> reqCompanyNews = new List<string>();
        protected List<string> rcvdCompanyNews = new List<string>();
        /// <summary>
        /// Static so the images and brushes are loaded once for all handlers; the constructor fills
        /// each one only while it is still null.
        /// </summary>
        protected static Image imgUp = null;
        protected static Image imgDn = null;
        /// <summary>
        /// Light green and light pink backgrounds that GetPhaseBrush places behind the last price
        /// in the Basic view.
        /// </summary>
        protected static SolidBrush phaseUp = null;
        protected static SolidBrush phaseDn = null;

        protected static Logger logger = LogManager.getLogManager().getLogger("Portfolio");

        public PortfolioEntryHandler() {
            if( imgUp == null ) {
                imgUp = Utility.LoadImage("ExpressResources.Money.TickUp.png");
            }
            if( imgDn == null ) {
                imgDn = Utility.LoadImage("ExpressResources.Money.TickDn.png");
            }
            if( phaseUp == null ) {
                phaseUp = new SolidBrush(Color.FromArgb(225, 251, 214));
            }
            if( phaseDn == null ) {
                phaseDn = new SolidBrush(Color.FromArgb(255, 231, 229));
            }
        }

        //
        // Properties
        //

        public Portfolio ActivePortfolio {
            get {
                return _Portfolio;
            } set {
                // The value must not be null, because its Name is read right after the assignment.
                _Portfolio = value;
                _Index = 0;
                if( reqCompanyNews.Contains(_Portfolio.Name) == false ) {
                    // Copied into a local so the delegate captures this portfolio rather than the
                    // field, which a later assignment can change before the task runs.
                    Portfolio portfolio = _Portfolio;
                    TaskManager.AddTask(new TaskManager.TaskCallback(delegate { RequestCompanyNews(portfolio); }), 0.0, "RequestCompanyNews");
                    // Recorded as soon as the task is queued, so selecting the same portfolio
                    // again before the news arrives queues nothing more. If the request throws,
                    // the name stays here without reaching rcvdCompanyNews and the request is
                    // never queued again.
                    reqCompanyNews.Add(_Portfolio.Name);
                }
            }
        }

        public bool NewsReceived {
            get {
                // True only when a portfolio is active and its news request has run through
                // ProcessResponse.
                if( _Portfolio != null && rcvdCompanyNews.Contains(_Portfolio.Name) ) {
                    return true;
                }
                return false;
            }
        }

        //
        // Methods;
        //

        private void RequestCompanyNews(Portfolio portfolio) {
            // Takes the portfolio that was active when the task was queued, so switching again
            // before it runs still fetches and marks that portfolio's news.
            string symbols = portfolio.GetPositions();

            SupercallProxyServer server = new SupercallProxyServer();
            // A single company-news item for the whole symbol string is sent; Process runs before
            // ProcessResponse.
            server.Items.Add(new SupercallMoneyCompanyNews(symbols));
            server.Process();
            server.ProcessResponse();
            // Marked only after both calls return, so an exception in either leaves NewsReceived
            // false for this portfolio.
            rcvdCompanyNews.Add(portfolio.Name);
        }

        public override object GetSelectedItem() {
            // Returns null when no portfolio is set or _Index is outside the list, for example
            // _Index 3 with three positions.
            if( _Portfolio != null && _Index >= 0 && _Index < _Portfolio.AllPositions.Count ) {
                return _Portfolio.AllPositions[_Index];
            }
            return null;
        }

        public override int GetNumItems() {
            if( _Portfolio != null ) {
                return _Portfolio.AllPositions.Count;
            }
            return 0;
        }

        /// <summary>
        /// ndx is ignored, so every row in a view has the same height. Performance uses 65 pixels
        /// to fit four text lines at offsets 0, 15, 30 and 45; the other views use 20.
        /// </summary>
        public override int GetItemSize(int ndx) {
            int iSize = 20;
            switch( View ) {
            case ViewType.Performance:
                iSize = 65;
                break;
            case ViewType.Basic:
                break;
            case ViewType.DayWatch:
                break;
            }
            return iSize;
        }

        /// <summary>
        /// Inflate(-2, 0) moves the row rectangle 2 pixels right and makes it 4 pixels narrower.
        /// The separator still starts at x 0, so it runs from the left edge to 2 pixels short of
        /// the right edge. OrigNdx is not used.
        /// </summary>
        protected override void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx) {
            Position item = _Portfolio.AllPositions[ndx];

            rc.Inflate(-2, 0);
            switch( View ) {
            case ViewType.Basic:
                DrawBasicView(g, rc, item);
                break;
            case ViewType.DayWatch:
                DrawDayWatchView(g, rc, item);
                break;
            case ViewType.Performance:
                DrawPerformanceView(g, rc, item);
                break;
            }
            g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
        }

        /// <summary>
        /// The price, change and percent text is first measured as one string so the block can be
        /// right-aligned. For example, a width of 120 with rc.Right at 236 starts it at x 116. The
        /// text is then drawn in two pieces so that only the price gets the phase background. The
        /// tick goes at rc.X + 5 and the symbol at rc.X + 20, clear of the tick.
        /// </summary>
        private void DrawBasicView(Graphics g, Rectangle rc, Position item) {
            Rectangle rcText = rc;
            string text;
            SizeF sz;

            // Cash is detected here by the "$$CASH" symbol, and such a row shows only its symbol.
            // The Performance view uses IsCash instead.
            if( item.Symbol.Equals("$$CASH") == false ) {
                text = string.Format("{0},{1},{2}", Utility.FormatCurrency(item.Last, 8), Utility.FormatSigned(item.Change, 7), Utility.FormatPercent(item.PctDayChange, 7));
                sz = g.MeasureString(text, Constants.FontNormal);
                rcText.X = rc.Right - (int) sz.Width;

                // Draw Current Price followed by the Changes
                text = Utility.FormatCurrency(item.Last, 8);
                sz = g.MeasureString(text, Constants.FontNormal);
                rcText.Width = (int) sz.Width;
                // GetPhaseBrush returns null for any direction other than advancing or declining,
                // and then no background is filled.
                SolidBrush phaseBrush = GetPhaseBrush(item.PhaseDir);
                if( phaseBrush != null ) {
                    g.FillRectangle(phaseBrush, rcText);
                }
                g.DrawString(text, Constants.FontNormal, GetValueBrush(item.Change), rcText);

                rcText.X += (int) sz.Width;
                text = string.Format(",{0},{1}", Utility.FormatSigned(item.Change, 7), Utility.FormatPercent(item.PctDayChange, 7));
                sz = g.MeasureString(text, Constants.FontNormal);
                rcText.Width = (int) sz.Width;
                g.DrawString(text, Constants.FontNormal, GetValueBrush(item.Change), rcText);

                // Draw the tick
                Image img = GetValueImage(item.Change);
                if( img != null ) {
                    Rectangle rcTick = rc;
                    rcTick.X += 5;
                    Utility.DrawImageTransparent(g, img, rcTick.X, rcTick.Y);
                }
            }
            // Draw Symbol
            rcText = rc;
            rcText.X += 20;
            g.DrawString(item.Symbol, Constants.FontBold, Constants.BlackBrush, rcText);
        }

        private void DrawDayWatchView(Graphics g, Rectangle rc, Position item) {
        }

        private void DrawPerformanceView(Graphics g, Rectangle rc, Position item) {
            StringFormat alnText = new StringFormat();
            string text = string.Empty;
            Rectangle rcText = rc;
            // The width of this sample text sets a fixed value column 40 pixels in, so the share
            // counts and the figures on the following lines right-align at the same edge.
            SizeF lnSize = g.MeasureString("XXXXXX.XX shares", Constants.FontNormal);

            if( item.IsCash == false ) {
                g.DrawString(item.Symbol, Constants.FontNormalUnderline, Constants.BlueBrush, rcText);
                alnText.Alignment = StringAlignment.Far;
                g.DrawString(item.HoldingsValue.ToString("C"), Constants.FontBold, Constants.BlackBrush, rcText, alnText);

                Rectangle rcVal = rcText;
                rcVal.X += 40;
                rcVal.Width = (int) lnSize.Width;
                rcVal.Height = (int) lnSize.Height;
                alnText.Alignment = StringAlignment.Far;
                text = string.Format("{0} shares", item.Shares.ToString("N"));
                g.DrawString(text, Constants.FontNormal, Constants.BlackBrush, rcVal, alnText);

                // Widened after the shares line because the later value lines share this column.
                rcVal.Width += 10; // Bigger than bold font width

                rcText.Y += 15;
                rcVal.Y += 15;
                g.DrawString("Last:", Constants.FontBold, Constants.BlackBrush, rcText);
                text = string.Format("{0}, {1}", Utility.FormatCurrency(item.Last, 8), Utility.FormatSigned(item.Change, 7));
                g.DrawString(text, Constants.FontNormal, GetValueBrush(item.Change), rcVal, alnText);

                // LastDate is parsed as "M/d/yyyy" and shown as "MMM dd", with LastTime appended
                // only when it is not empty.
                DateTime dtt = Utility.ParseDateTime(item.LastDate, "M/d/yyyy");
                text = dtt.ToString("MMM dd");
                if( item.LastTime != string.Empty ) {
                    text = text + " " + item.LastTime;
                }
                g.DrawString(text, Constants.FontNormal, Constants.BlackBrush, rcText, alnText);

                rcText.Y += 15;
                rcVal.Y += 15;
                g.DrawString("Day:", Constants.FontBold, Constants.BlackBrush, rcText);
                text = string.Format("{0},{1}", Utility.FormatSigned(item.AmtDayChange, 7), Utility.FormatPercent(item.PctDayChange, 7));
                g.DrawString(text, Constants.FontNormal, GetValueBrush(item.AmtDayChange), rcVal, alnText);

                if( item.Volume > 0 ) {
                    text = string.Format("Vol: {0}", item.Volume.ToString("N"));
                    text = text.Replace(".00", ""); // Remove .00 if volume is an integer
                    g.DrawString(text, Constants.FontNormal, Constants.BlackBrush, rcText, alnText);
                }

                rcText.Y += 15;
                rcVal.Y += 15;
                g.DrawString("Gain:", Constants.FontBold, Constants.BlackBrush, rcText);
                text = string.Format("{0},{1}", Utility.FormatSigned(item.AmtTotalChange, 7), Utility.FormatPercent(item.PctTotalChange, 7));
                g.DrawString(text, Constants.FontNormal, GetValueBrush(item.AmtTotalChange), rcVal, alnText);
            } else {
                // Summary totals are shown on the cash row. For example, PricePaid 1000,
                // TotalValue 1300 and AvailableCash 200 give a change of 100 and a ratio of 0.1.
                // These are doubles, so a PricePaid of 0 yields Infinity or NaN rather than an
                // exception.
                double totCost = _Portfolio.PricePaid;
                double totVal = _Portfolio.TotalValue;
                double totChg = totVal - totCost - _Portfolio.AvailableCash;
                double totPct = totChg / totCost;
                g.DrawString(item.Symbol, Constants.FontBold, Constants.BlackBrush, rc);
                alnText.Alignment = StringAlignment.Far;
                g.DrawString(item.HoldingsValue.ToString("C"), Constants.FontBold, Constants.BlackBrush, rc, alnText);

                // Draw separator line
                rc.Y += 30;
                g.DrawLine(Constants.SeparatorLinePen, 0, rc.Y - 1, rc.Right, rc.Y - 1);

                g.DrawString("Total:", Constants.FontBold, Constants.BlackBrush, rc);
                alnText.Alignment = StringAlignment.Far;
                g.DrawString(totVal.ToString("C"), Constants.FontBold, Constants.BlackBrush, rc, alnText);
                // Moves the change text 45 pixels right so it follows the "Total:" label.
                rc.X += 45;
                text = string.Format("{0},{1}", Utility.FormatSigned(totChg, 7), Utility.FormatPercent(totPct, 7));
                g.DrawString(text, Constants.FontNormal, GetValueBrush(totChg), rc);
            }
        }

        private SolidBrush GetPhaseBrush(StockChange dir) {
            switch( dir ) {
                case StockChange.Advancing:
                    return phaseUp;
                case StockChange.Declining:
                    return phaseDn;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Negative maps to red, positive to green, and exactly zero to black.
        /// </summary>
        private SolidBrush GetValueBrush(double value) {
            if( value < 0 ) {
                return Constants.RedBrush;
            } else if( value > 0 ) {
                return Constants.GreenBrush;
            }
            return Constants.BlackBrush;
        }

        /// <summary>
        /// Zero gives no image, so no tick is drawn for an unchanged price.
        /// </summary>
        private Image GetValueImage(double value) {
            if( value < 0 ) {
                return imgDn;
            } else if( value > 0 ) {
                return imgUp;
            }
            return null;
        }

        public enum ViewType { Basic, DayWatch, Performance };

    }
}
