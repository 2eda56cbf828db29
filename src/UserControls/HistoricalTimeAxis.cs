/*
 * Draws a horizontal time axis that labels the first item of each month, with scroll arrows at
 * either end. Until SetIProvideHistItems and SetIProvideDataView have been called, it paints only
 * a white background, a top line and the arrows. The scroll provider supplies the starting x
 * position and which arrows to show, the data view supplies the pixel spacing per item, and the
 * history provider supplies dated items through GetItemCount(0) and GetItem(0, i). Painting goes
 * through an off-screen buffer when one is available. The tabbing methods all return false.
 */
namespace Money.UserControls {
    using PEXShared.Handler_Support;
    using PEXShared.Miscellaneous;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Money.Data;
    using PEXShared.Interfaces;

    public class HistoricalTimeAxis : UserControl, ISupportTabbing {
        protected Image leftArrow  = Utility.LoadImage("ExpressResources.Shared.left_arrow.png");
        protected Image rightArrow = Utility.LoadImage("ExpressResources.Shared.right_arrow.png");
        protected DBGraphics memGraphics = new DBGraphics();
        private Pen LtBluePen = new Pen(Color.LightBlue);

        protected IProvideHistoryItems pPHI = null;
        protected IProvideScrollInfo pPSI = null;
        protected IProvideDataView pPDV = null;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public event EmbeddedControlScrolled EmbeddedControlScrolled;

        /// <summary>
        /// Raises the event with this control as the argument, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnEmbeddedControlScrolled() {
            if( EmbeddedControlScrolled != null ) {
                EmbeddedControlScrolled(this);
            }
        }

        public HistoricalTimeAxis() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public void SetIProvideHistItems(IProvideHistoryItems intf) { pPHI = intf; }
        public void SetIProvideScrollInfo(IProvideScrollInfo intf) { pPSI = intf; }
        public void SetIProvideDataView(IProvideDataView intf) { pPDV = intf; }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            // Do nothing
        }
        protected override void OnResize(EventArgs e) {
            base.OnResize (e);
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            int nStartPos;
            int nCount;
            int nDataSpacing;
            string sLastLabel;

            // The buffer is sized to the client area on every paint. When CanDoubleBuffer is
            // false, drawing goes straight to e.Graphics.
            memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);
            Graphics g = e.Graphics;
            if( memGraphics.CanDoubleBuffer() ) {g = memGraphics.g;}
            g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            // The line stops 40 pixels short of the right edge, the same margin at which the label
            // loop stops.
            g.DrawLine(LtBluePen, 0, 0, this.ClientRectangle.Width - 40, 0);

            DrawArrows(g);
            // Only these two are checked, yet pPSI is also read, so all three providers must be
            // set before labels can be drawn.
            if( pPHI != null && pPDV != null ) {
                nStartPos = pPSI.GetScrollPos();
                nCount = pPHI.GetItemCount(0);
                nDataSpacing = pPDV.GetItemSpacing();
                sLastLabel = string.Empty;
                string[] sMonths = new string[12] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
                int iArrowWidth = (leftArrow != null ? leftArrow.Width : 0);
                Rectangle rcStr = this.ClientRectangle;
                StringFormat attr = new StringFormat();

                attr.LineAlignment = StringAlignment.Center;
                // nStartPos is the x of item i and advances by the spacing on every item. Items
                // left of the edge are skipped but still advance it. With a scroll position of
                // -300 and spacing 10, items 0 to 29 are skipped and item 30, at x 0, is the first
                // considered.
                for( int i = 0; i < nCount; i++ ) {
                    if( nStartPos + nDataSpacing > this.ClientRectangle.Right - 40 ) {
                        break;
                    }
                    if( nStartPos + nDataSpacing > 0 ) {
                        HistoryItem hitem = pPHI.GetItem(0, i);
                        string sText = string.Format("{0}{1}", sMonths[hitem.Date.Month - 1], hitem.Date.Year.ToString().Substring(2, 2));
                        // A label is drawn only for items dated on days 1 to 4 whose text differs
                        // from the last label. For example, items on Mar 2 and Mar 3 of the same
                        // year both give the same text, and only the first is drawn. The year text
                        // keeps its third and fourth characters.
                        if( hitem.Date.Day >= 1 && hitem.Date.Day < 5 && sLastLabel != sText ) {
                            rcStr.X = nStartPos;
                            // A label that would start inside the left arrow is pushed right by
                            // the arrow's width.
                            if( rcStr.X <= iArrowWidth ) {
                                rcStr.X += iArrowWidth;
                            }
                            g.DrawString(sText, Constants.FontNormal, Constants.BlackBrush, rcStr, attr);
                            sLastLabel = sText;
                        }
                    }
                    nStartPos += nDataSpacing;
                }
                attr.Dispose();
            }
            if( memGraphics.CanDoubleBuffer() ) {
                memGraphics.Render(e.Graphics);
            }
        }

        private void DrawArrows(Graphics g) {
            if( pPSI != null ) {
                if( pPSI.CanScroll(0) && leftArrow != null ) {
                    // Each arrow is centred vertically. CanScroll(0) controls the left arrow and
                    // CanScroll(1) the right.
                    g.DrawImage(leftArrow, 0, this.ClientRectangle.Height / 2 - leftArrow.Height / 2);
                }
                if( pPSI.CanScroll(1) && rightArrow != null ) {
                    g.DrawImage(rightArrow, this.ClientRectangle.Right - rightArrow.Width, this.ClientRectangle.Height / 2 - rightArrow.Height / 2);
                }
            }
        }

        #region ISupportTabbing Interface
        public bool MoveDown() {
            return false;
        }

        public bool MoveUp() {
            return false;
        }

        public bool MoveLeft(bool bRocker) {
            return false;
        }

        public bool MoveRight(bool bRocker) {
            return false;
        }

        public bool Action() {
            return false;
        }

        public bool SetFocus() {
            return false;
        }

        public bool LoseFocus() {
            return false;
        }

        public bool HandleKey(KeyEventArgs e) {
            return false;
        }

        #endregion


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // Disposes the designer container only on an explicit dispose.
            if( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            // 
            // HistoricalTimeAxis
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        }
        #endregion
    }
}
