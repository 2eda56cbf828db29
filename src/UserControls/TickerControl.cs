/*
 * Shows a horizontally scrolling ticker supplied by an ISupportTicker handler. A Windows Forms
 * timer, set to the handler's interval, does nothing but invalidate the control. Each paint draws
 * the handler's TickerElements from the current offset, repeating the list to fill the width, then
 * moves the offset on by the handler's step. The constructor subscribes to PowerState's static
 * stop and start events, which halt and restart the timer on the UI thread, and Dispose
 * unsubscribes them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PEXShared.Miscellaneous;
using PowerState = PEXShared.Miscellaneous.PowerState;
using PEXShared.Data;
using PEXShared.Interfaces;

using Money.Handler_Support;

namespace Money.UserControls
{
	public class TickerControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Parameterless delegate used to marshal StopTicker and StartTicker onto the control's
		/// thread through Invoke.
		/// </summary>
		private delegate void Task();

		DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Scroll position in pixels; it advances on every paint, not only on timer ticks.
		/// </summary>
		private int tickerXOffset = 0;
		private System.Windows.Forms.Timer timer = null;
		private PowerState.AnimationState StopAnimationDelegate = null;
		private PowerState.AnimationState StartAnimationDelegate = null;
		private ISupportTicker supportTickerHandler = null;
		private System.ComponentModel.IContainer components;

		public TickerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			StopAnimationDelegate = new PowerState.AnimationState(PowerState_StopAnimations);
			StartAnimationDelegate = new PowerState.AnimationState(PowerState_StartAnimations);
			PowerState.StopAnimations += StopAnimationDelegate;
			PowerState.StartAnimations += StartAnimationDelegate;
		}

		/// <summary>
		/// Temporarily puts controls back to normal state, displaying default image.  
		/// </summary>
		private void PowerState_StopAnimations()
		{
			if ( timer != null )
			{
				if (this.InvokeRequired)
				{
					// Power events may arrive on another thread, and Invoke runs the timer change
					// on the UI thread and waits for it to finish.
					this.Invoke(new Task(StopTicker));
				}
				else
				{
					StopTicker();
				}
			}
		}

		private void PowerState_StartAnimations()
		{
			// Restarts only when no timer is running, so a start event while already scrolling
			// changes nothing.
			if ( timer == null )
			{
			
				if (this.InvokeRequired)
				{
					this.Invoke(new Task(StartTicker));
				}
				else
				{
					StartTicker();
				}
			
			}
		}

		public ISupportTicker SupportTickerHandler
		{
			get { return supportTickerHandler; }
			set 
			{ 
				supportTickerHandler = value;

				if ( supportTickerHandler != null )
					supportTickerHandler.Refresh();
			}
		}
		public void StartTicker()
		{
			// Stopping first disposes any running timer, so at most one timer drives the control
			// at a time.
			StopTicker();	// kill it if one is running (just in case)

			// With no handler assigned no timer is created, so SupportTickerHandler has to be set
			// before the ticker will start.
			if ( supportTickerHandler != null )
			{
				timer = new System.Windows.Forms.Timer();
				timer.Interval = supportTickerHandler.GetTimerInterval();
				timer.Enabled = true;
				timer.Tick += new EventHandler(timer_Tick);
            }
		}
		public void StopTicker()
		{
			if ( timer != null )
			{
				timer.Enabled = false;
				timer.Dispose();
				timer = null;

				RefreshImage();
			}
		}

		private void timer_Tick(object sender,EventArgs e)
		{
			Invalidate();
		}

		public void RefreshImage()
		{
			if ( supportTickerHandler != null )
				supportTickerHandler.Refresh();
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

			Graphics g = e.Graphics;
			if ( memGraphics.CanDoubleBuffer() ) 
				g = memGraphics.g;


			g.FillRectangle(Constants.WhiteBrush,this.ClientRectangle);
			if ( supportTickerHandler != null )
			{
				Rectangle rcItem = this.ClientRectangle;
				// Drawing starts left of the edge by the offset; elements wholly off the left edge
				// are not rendered but still advance x.
				rcItem.X = -tickerXOffset;

				int nItems = supportTickerHandler.GetNumItems();

				for ( int i = 0; i < nItems; i++ )
				{
					// Each item has to be a TickerElement, since the result of the as-cast is used
					// without a null check.
					TickerElement te = supportTickerHandler.GetItem(i) as TickerElement;
					if ( rcItem.X+te.Width > 0 )
						te.Render( g, rcItem );
				   
					rcItem.X += te.Width;

					//  draw off end of ticker
					if ( rcItem.X > this.ClientRectangle.Right )
						break;

					//  go around the table if we hit the end, to draw the standard looping effect,  for those itty bitty portfolios.
					if ( i == (nItems-1) )
						i = -1;
				}

			}
			
			if ( supportTickerHandler != null )
			{
				tickerXOffset += supportTickerHandler.GetTickerMovementPixels();

				// Example: with a step of 2 and a TotalWidth of 500, offsets run 0, 2, ... 500,
				// then 502 resets to 0.
				if ( tickerXOffset > supportTickerHandler.TotalWidth )
					tickerXOffset = 0;
			}


			if ( memGraphics.CanDoubleBuffer() ) 
				memGraphics.Render(e.Graphics);
		}

		protected override void Dispose( bool disposing )
		{
			// The back buffer is released on both the disposing and the finalizer paths.
			if ( memGraphics != null )
			{
				memGraphics.Dispose();
				memGraphics = null;
			}

			if (disposing)
			{
				if (components != null)
				{
					// Static PowerState events would otherwise keep this control referenced; here
					// unsubscribing happens only when disposing and components exist.
					PowerState.StopAnimations -= StopAnimationDelegate;
					PowerState.StartAnimations -= StartAnimationDelegate;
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
		}
		#endregion
	}
}
