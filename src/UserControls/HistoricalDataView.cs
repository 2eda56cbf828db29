/*
 * Draws price history for one or more datasets as a line, OHLC or candle chart and scrolls it
 * horizontally. Data comes through the history-items interface set by SetIProvideHistItems.
 * RefreshView derives the shared price range and the price-per-pixel ratio that every draw method
 * uses to map prices to y, so it must run after data changes and before a meaningful paint.
 * xOffset is zero or negative and shifts all bars left; keyboard, drag and SetScrollPos change it
 * within MaxWidth, which the ChartType setter derives from item count and bar width. Symbol labels
 * drawn across the top also serve as hit areas, and tapping one removes that dataset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;

using PEXShared.Miscellaneous;
using PEXShared.Data;

using Money.Data;

namespace Money.UserControls
{
	public class HistoricalDataView : System.Windows.Forms.UserControl, PEXShared.Interfaces.ISupportTabbing, IProvideScrollInfo, IProvideDataView
	{
		public HistoricalDataView()
		{
			InitializeComponent();
			// Dataset i is drawn in DataSetColor[i], so these thirteen colors bound how many
			// datasets can be drawn.
			DataSetColor.Add(Color.Blue);
			DataSetColor.Add(Color.Magenta);
			DataSetColor.Add(Color.Green);
			DataSetColor.Add(Color.Salmon);
			DataSetColor.Add(Color.Yellow);
			DataSetColor.Add(Color.Brown);
			DataSetColor.Add(Color.Red);
			DataSetColor.Add(Color.Goldenrod);
			DataSetColor.Add(Color.Cyan);
			DataSetColor.Add(Color.Black);
			DataSetColor.Add(Color.Aqua);
			DataSetColor.Add(Color.Purple);
			DataSetColor.Add(Color.Plum);
		}

		protected override void Dispose ( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		}
		#endregion

		private IContainer components = null;

		private EmbeddedControlScrolled _EmbeddedControlScrolled;
		public event EmbeddedControlScrolled EmbeddedControlScrolled
		{
			// Synchronized add and remove lock on the instance, so concurrent subscriptions do not
			// lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_EmbeddedControlScrolled += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_EmbeddedControlScrolled -= value;
			}
		}

		/// <summary>
		/// Raised after each successful MoveLeft or MoveRight step, including steps made by
		/// dragging, with this view as the argument.
		/// </summary>
		protected virtual void OnEmbeddedControlScrolled()
		{
			if(_EmbeddedControlScrolled != null)
				_EmbeddedControlScrolled(this);
		}

		private ChartTypeEnum _ChartType;
		public ChartTypeEnum ChartType
		{
			set
			{
				_ChartType = value;
				// xPts is the horizontal pixels per item: 7 for OHLC and candle bars, 5 for line
				// points; any other chart type keeps the previous value.
				switch( _ChartType )
				{
					case ChartTypeEnum.OHLC:
					case ChartTypeEnum.Candle:
						xPts = 7;
						break;
					case ChartTypeEnum.Line:
						xPts = 5;
						break;
				}

				if( pPHI != null )
				{
					// Total scrollable width is every item of the first dataset plus the 40-pixel
					// label column; for example, 100 OHLC items give 100 * 7 + 40 = 740, and the
					// view then jumps to the latest items.
					MaxWidth = pPHI.GetItemCount( 0 ) * xPts + 40;
					SetScrollPos( -1 );
				}
				else
				{
					// With no data source the chart spans just the visible width and sits at the
					// start.
					MaxWidth = this.ClientRectangle.Width;
					SetScrollPos( 0 );
				}
			}
		}

		protected IProvideHistoryItems pPHI = null;
		protected IProvideFieldData pPFD = null;
		protected List<Rectangle> DataSetRect = 
			new List<Rectangle>();
		protected DBGraphics memGraphics = 
			new DBGraphics();
		protected List<Color> DataSetColor =
			new List<Color>();
		private Pen BluePen = new Pen( Color.Blue );
		private Pen LtBluePen = new Pen( Color.LightBlue );
        /// <summary>
        /// pMin and pMax start at the opposite extremes so the first dataset's prices always
        /// replace them.
        /// </summary>
        private float pMax = float.MinValue;
        private float pMin = float.MaxValue;
        private float pDiff;
		/// <summary>
		/// Price units per pixel of height, and every y coordinate is Bottom minus (price - pMin) /
		/// pRatio.
		/// </summary>
		private float pRatio;
		/// <summary>
		/// Point.Empty marks that no drag is in progress.
		/// </summary>
		private Point prevPoint = Point.Empty;
		private int MaxWidth = 0;
		/// <summary>
		/// Zero or negative pixel shift applied to the grid and all bars; -500 means the first 500
		/// pixels of the chart are scrolled off the left edge.
		/// </summary>
		private int xOffset = 0;
		private int xPts = 5;

		public void SetIProvideHistItems( IProvideHistoryItems intf )
		{
			pPHI = intf;
		}

		public void SetIProvideFieldData( IProvideFieldData intf )
		{
			pPFD = intf;
		}

		public void RefreshView()
		{
		    pMax = float.MinValue;
		    pMin = float.MaxValue;
			// The range spans all datasets so they share one vertical scale; for example, min 30
			// and max 50 over a 200-pixel height give pDiff 20 and pRatio 0.1, so a price of 40
			// lands 100 pixels above the bottom.
			int count = pPHI.GetDatasetCount();
			for( int i = 0; i < count; i++ )
			{
				pMax = Math.Max( pMax, pPHI.MaxPrice( i ) );
				pMin = Math.Min( pMin, pPHI.MinPrice( i ) );
			}

			pDiff = pMax - pMin;
			pRatio = pDiff / this.ClientRectangle.Height;

			this.Invalidate();
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			Point pt = new Point( e.X, e.Y );
			// A press on a symbol label does not start a drag, because the label is handled on
			// mouse up instead.
			for( int i = 0; i < DataSetRect.Count; i++ )
			{
				if( DataSetRect[ i ].Contains( pt ) )
				{
					return;
				}
			}
			prevPoint = pt;
		}

		protected override void OnMouseUp( MouseEventArgs e )
		{
			Point pt = new Point( e.X, e.Y );
			// Removal is allowed only while more than one dataset is shown, so the last one is
			// kept; the dataset removed is the one whose label contains the release point.
			if( DataSetRect.Count > 1 )
			{
				for( int i = 0; i < DataSetRect.Count; i++ )
				{
					if( DataSetRect[ i ].Contains( pt ) )
					{
						pPHI.RemoveDataSet( i );
						break;
					}
				}
			}
			prevPoint = Point.Empty;
		}

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (prevPoint != Point.Empty)
            {
                Point pt = new Point(e.X, e.Y);
                // Each move event scrolls by one full grid step in the drag direction, however far
                // the pointer moved.
                if (pt.X > prevPoint.X)
                {
                    MoveRight(false);
                }
                else if (pt.X < prevPoint.X)
                {
                    MoveLeft(false);
                }
                prevPoint = pt;
            }
        }

        /// <summary>
        /// Left empty so the default background erase is skipped, since OnPaint fills the whole
        /// client area itself.
        /// </summary>
        protected override void OnPaintBackground( PaintEventArgs e )
		{
            
		}

		protected override void OnResize(EventArgs e)
		{
			// Until RefreshView has found a nonzero price range there is nothing to rescale.
			if( pDiff != 0f )
			{
				pRatio = pDiff / this.ClientRectangle.Height;
				SetScrollPos( -1 );
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			// Draws into an off-screen buffer when one is available and copies it to the screen at
			// the end; otherwise it draws directly.
			memGraphics.CreateDoubleBuffer( e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height );
			Graphics graphics = e.Graphics;
			if( memGraphics.CanDoubleBuffer() )
				graphics = memGraphics.g;

			graphics.FillRectangle (Constants.WhiteBrush, 0, 0, 
				ClientRectangle.Width, ClientRectangle.Height);
			
			// The grid and labels go first so the bars are drawn on top, and DrawFieldData also
			// rebuilds the label hit rectangles used by the mouse handlers.
			DrawGrid( graphics );
			DrawFieldData( graphics );

			if( pPHI != null )
			{
				switch( _ChartType )
				{
					case ChartTypeEnum.OHLC:
						DrawOHLC_View( graphics );
						break;
					case ChartTypeEnum.Candle:
						DrawCandle_View( graphics );
						break;
					case ChartTypeEnum.Line:
						DrawLine_View( graphics );
						break;
				}
			}

			if( memGraphics.CanDoubleBuffer() )
				memGraphics.Render( e.Graphics );
		}
		
		protected void DrawFieldData( Graphics g )
		{
			if( pPHI == null )
				return;

			string strSymbol = string.Empty;
			Rectangle rectS = this.ClientRectangle;
			// Labels start 4 pixels in from the top-left corner and are one bold line high; each
			// is as wide as its measured text and is followed by a 4-pixel gap.
			rectS.Inflate( -4, -4 );
			rectS.Height = Constants.FontBoldHeight;
			DataSetRect.Clear();
			int count = pPHI.GetDatasetCount();
			for( int i = 0; i < count; i++ )
			{
				strSymbol = pPHI.GetItemSymbol( i );
				SolidBrush bldBrush = new SolidBrush( DataSetColor[ i ] );
				rectS.Width = (int)g.MeasureString( strSymbol, Constants.FontBold ).Width;
				DataSetRect.Add( rectS );
				g.DrawString( strSymbol, Constants.FontBold, bldBrush, rectS );
				bldBrush.Dispose();
				rectS.X += rectS.Width + 4;
			}
		}
		
		protected void DrawGrid( Graphics g )
		{
			// Grid lines at 25%, 50% and 75% of the height from the top are labelled with prices
			// at 75%, 50% and 25% of the range; with pMin 30 and pDiff 20 they read 45.00, 40.00
			// and 35.00.
			double lowFloat = pMin + ( pDiff * 0.25 );
			double midFloat = pMin + ( pDiff * 0.50 );
			double upFloat = pMin + ( pDiff * 0.75 );
			int xOff = xOffset;
			// A fixed culture keeps the period as the decimal separator whatever the device
			// language.
			CultureInfo enUsCulture = new CultureInfo( "en-us" );
			string lowStr = lowFloat.ToString( "F02", enUsCulture );
			string midStr = midFloat.ToString( "F02", enUsCulture );
			string upStr = upFloat.ToString( "F02", enUsCulture );
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			// The labels sit in the 40-pixel column at the right edge, vertically centered on each
			// line.
			Rectangle txtLoc = new Rectangle( this.ClientRectangle.Width- 40, 
				(int)( this.ClientRectangle.Height * 0.25 ) - Constants.FontBoldHeight / 2,
				40, Constants.FontBoldHeight );

			// upper line
			g.DrawLine( LtBluePen, 0, 
				(int)( this.ClientRectangle.Height * 0.25 ), 
				this.ClientRectangle.Width - 40, 
				(int)( this.ClientRectangle.Height * 0.25 ) );
			g.DrawString( upStr, Constants.FontBold, Constants.BlackBrush, txtLoc, fmt );

			// center line
			txtLoc.Y += (int)( this.ClientRectangle.Height * 0.25 );
			g.DrawLine( LtBluePen, 0, 
				(int)( this.ClientRectangle.Height * 0.5 ), 
				this.ClientRectangle.Width - 40, 
				(int)( this.ClientRectangle.Height * 0.5 ) );
			g.DrawString( midStr, Constants.FontBold, Constants.BlackBrush, txtLoc, fmt );

			// lower line
			txtLoc.Y += (int)( this.ClientRectangle.Height * 0.25 );
			g.DrawLine( LtBluePen, 0, 
				(int)( this.ClientRectangle.Height * 0.75 ), 
				this.ClientRectangle.Width - 40, 
				(int)( this.ClientRectangle.Height * 0.75 ) );
			g.DrawString( lowStr, Constants.FontBold, Constants.BlackBrush, txtLoc, fmt );
			fmt.Dispose();

			// Vertical lines fall every five items and start at the scroll offset so they move
			// with the bars; positions at or left of zero are skipped.
			int dataW = GetGridSpacing();

			for( int i = xOff; i <= this.ClientRectangle.Right - 40; i += dataW )
			{
				// sub-candle line
				if( i > 0 )
				{
					g.DrawLine( LtBluePen, i, 
						this.ClientRectangle.Top, 
						i, this.ClientRectangle.Bottom );
				}
			}
		}

		protected void DrawLine_View( Graphics g )
		{
			int dataSetCount = pPHI.GetDatasetCount();
			// Item counts for all datasets are taken from dataset 0, so each other dataset needs
			// at least that many items.
			int candleCount = pPHI.GetItemCount( 0 );

			int xOff = xOffset;
			List<Pen> pens = new List<Pen>();
			for( int i = 0; i < dataSetCount; i++ )
				pens.Add( new Pen( DataSetColor[ i ] ) );

			// Each step joins the close of item i to the close of item i+1, so n items give n - 1
			// segments.
			for( int i = 0; i < candleCount - 1; i++ )
			{
				// Drawing stops at the first item that would reach into the right label column;
				// items still left of the visible area are skipped but advance xOff.
				if( xOff + xPts > this.ClientRectangle.Right - 40 )
					break;

				if( xOff + xPts > 0 )
				{
					for( int j = 0; j < dataSetCount; j++ )
					{
						HistoryItem oldData = pPHI.GetItem( j, i );
						HistoryItem newData = pPHI.GetItem( j, i + 1 );

						int y1 = ClientRectangle.Bottom - 
							(int)( ( oldData.Close - pMin ) / pRatio );
						int y2 = ClientRectangle.Bottom - 
							(int)( ( newData.Close - pMin ) / pRatio );
						g.DrawLine( pens[ j ], xOff, y1, xOff + xPts, y2 );
					}
				}

				xOff += xPts;
			}

			for( int i = 0; i < dataSetCount; i++ )
				pens[ i ].Dispose();
		}

		protected void DrawOHLC_View( Graphics g )
		{
			int dataSetCount = pPHI.GetDatasetCount();
			int candleCount = pPHI.GetItemCount( 0 );

			int xOff = xOffset;
			List<Pen> pens = new List<Pen>();
			for( int i = 0; i < dataSetCount; i++ )
				pens.Add( new Pen( DataSetColor[ i ] ) );

			for( int i = 0; i < candleCount; i++ )
			{
				if( xOff + xPts > this.ClientRectangle.Right - 40 )
					break;

				if( xOff + xPts > 0 )
				{
					for( int j = 0; j < dataSetCount; j++ )
					{
						HistoryItem bar = pPHI.GetItem( j, i );
						int low = ClientRectangle.Bottom - 
							(int)( ( bar.Low - pMin ) / pRatio );
						int high = ClientRectangle.Bottom - 
							(int)( ( bar.High - pMin ) / pRatio );
						int open = ClientRectangle.Bottom - 
							(int)( ( bar.Open - pMin ) / pRatio );
						int close = ClientRectangle.Bottom - 
							(int)( ( bar.Close - pMin ) / pRatio );

						// Each bar is a vertical high-to-low line at its center, with a tick to
						// the left at the open and a tick to the right at the close.
						g.DrawLine( pens[ j ], xOff + 2, high, xOff + 2, low );
						g.DrawLine( pens[ j ], xOff, open, xOff + 2, open );
						g.DrawLine( pens[ j ], xOff + 2, close, xOff + 4, close );
					}
				}

				xOff += xPts;
			}

			for( int i = 0; i < dataSetCount; i++ )
				pens[ i ].Dispose();
		}

		protected void DrawCandle_View( Graphics g )
		{
			int dataSetCount = pPHI.GetDatasetCount();
			int candleCount = pPHI.GetItemCount( 0 );

			int xOff = xOffset;
			List<Pen> pens = new List<Pen>();
			for( int i = 0; i < dataSetCount; i++ )
				pens.Add( new Pen( DataSetColor[ i ] ) );

			for( int i = 0; i < candleCount; i++ )
			{
				if( xOff + xPts > this.ClientRectangle.Right - 40 )
					break;

				if( xOff + xPts > 0 )
				{
					for( int j = 0; j < dataSetCount; j++ )
					{
						HistoryItem bar = pPHI.GetItem( j, i );
						int low = ClientRectangle.Bottom - 
							(int)( ( bar.Low - pMin ) / pRatio );
						int high = ClientRectangle.Bottom - 
							(int)( ( bar.High - pMin ) / pRatio );
						int open = ClientRectangle.Bottom - 
							(int)( ( bar.Open - pMin ) / pRatio );
						int close = ClientRectangle.Bottom - 
							(int)( ( bar.Close - pMin ) / pRatio );

						Brush candle = Constants.BlackBrush;
						int y1 = open;

						// The body is 5 pixels wide and spans open to close; advancing bars start
						// at the close (the higher price, so the smaller y) and fill green,
						// declining ones start at the open and fill red, and others are black from
						// the open.
						switch( bar.Direction )
						{
							case StockChange.Advancing:
								y1 = close;
								candle = Constants.GreenBrush;
								break;
							case StockChange.Declining:
								y1 = open;
								candle = Constants.RedBrush;
								break;
						}

						// Adding one keeps a bar whose open equals its close visible as a
						// one-pixel line.
						Rectangle candleRect = new Rectangle( xOff, y1, 5, 
							Math.Abs( open - close ) + 1 );

						g.DrawLine( pens[ j ], xOff + 2, high, xOff + 2, low );
						g.FillRectangle( candle, candleRect );
					}
				}

				xOff += xPts;
			}

			for( int i = 0; i < dataSetCount; i++ )
				pens[ i ].Dispose();
		}

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			return false;
		}

		public bool MoveUp()
		{
			return false;
		}

		public bool MoveLeft( bool bRocker )
		{
			// Scrolls back toward the start by one grid step, clamped at zero; for example, -20
			// plus a 35-pixel step gives 15, which becomes 0.
			if( xOffset < 0 )
			{
				xOffset += GetGridSpacing();
				if( xOffset > 0 )
					xOffset = 0;
				OnEmbeddedControlScrolled();
				return true;
			}
			return false;
		}

		public bool MoveRight( bool bRocker )
		{
			// Steps one grid spacing right while a full step still fits, and otherwise snaps to
			// the last position; with MaxWidth 740, width 240 and xOffset -490, 490 + 240 + 35 =
			// 765 is too far, so xOffset becomes -500.
			if( Math.Abs( xOffset ) + this.ClientRectangle.Width + 
				GetGridSpacing() < MaxWidth )
			{
				xOffset -= GetGridSpacing();
				OnEmbeddedControlScrolled();
				return true;
			}
			else if( Math.Abs( xOffset ) + this.ClientRectangle.Width < MaxWidth )
			{
				xOffset = -( MaxWidth - this.ClientRectangle.Width );
				OnEmbeddedControlScrolled();
				return true;
			}
			return false;
		}

		public bool Action()
		{
			return false;
		}

		public bool SetFocus()
		{
			return false;
		}

		public bool LoseFocus()
		{
			return false;
		}

		public bool HandleKey( KeyEventArgs e )
		{
			return false;
		}

		#endregion

		#region IProvideScrollInfo and IProvideDataView Members

		public int GetScrollPos()
		{
			return xOffset;
		}

		public bool SetScrollPos( int offset )
		{
			if( offset < 0 )
			{
				// -1 means scroll to the end, or to the start when everything fits. Any other
				// negative value is rejected and leaves xOffset unchanged.
				if( offset == -1 )
				{
					xOffset = Math.Min( 0, -( MaxWidth - this.ClientRectangle.Width ) );
					return true;
				}
				else
					return false;
			}
			else if( Math.Abs( offset ) + this.ClientRectangle.Width + 
				GetGridSpacing() < MaxWidth )
			{
				// A non-negative offset is accepted only when it plus the width and one grid step
				// stays inside MaxWidth.
				xOffset = offset;
				return true;
			}
			return false;
		}

		public bool CanScroll( int dir )
		{
			bool canIt = false;
			// Direction 0 asks about scrolling left and 1 about scrolling right, and any other
			// value answers false.
			switch( dir )
			{
				case 0:
					canIt = ( xOffset != 0 );	// left
					break;
				case 1:
					canIt = ( Math.Abs( xOffset ) + this.ClientRectangle.Width + 
						GetGridSpacing() < MaxWidth );
					break;
			}
			return canIt;
		}

		/// <summary>
		/// One grid column spans five items: 35 pixels for OHLC and candle, 25 for line.
		/// </summary>
		public int GetGridSpacing()
		{
			return xPts * 5;
		}

		public int GetItemSpacing()
		{
			return xPts;
		}

		#endregion
	}

}
