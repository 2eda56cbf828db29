/*
 * Provides a control that paints only a white fill, through a DBGraphics back buffer when one can
 * be made and straight onto the screen otherwise. Its ISupportTabbing members decline every
 * request, SetFocus and LoseFocus included, so through that interface it reports taking neither
 * focus nor input.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Money.Data;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Interfaces;
using PEXShared.Controls;

namespace Money.UserControls
{
	public class HistoricalRangeBar : System.Windows.Forms.UserControl, ISupportTabbing
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected DBGraphics memGraphics = new DBGraphics();
		public HistoricalRangeBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Empty overrides skip the base handling, so MouseDown and MouseUp events are not raised
		/// to subscribers.
		/// </summary>
		protected override void OnMouseDown( MouseEventArgs e)
		{
		}
		protected override void OnMouseUp( MouseEventArgs e)
		{
		}

		/// <summary>
		/// OnPaint covers the whole client area, so the background erase is skipped.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e)
		{
		}
		protected override void OnResize( EventArgs e)
		{
			base.OnResize (e);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// The buffer is sized to the current client area on each paint; only when
			// CanDoubleBuffer holds is drawing redirected to it and then rendered to the screen.
			memGraphics.CreateDoubleBuffer(e.Graphics, this.ClientRectangle.Width, this.ClientRectangle.Height);

			Graphics g = e.Graphics;
			if ( memGraphics.CanDoubleBuffer() ) 
				g = memGraphics.g;

			g.FillRectangle(Constants.WhiteBrush,0,0,this.ClientRectangle.Width,this.ClientRectangle.Height);

			if ( memGraphics.CanDoubleBuffer() ) 
				memGraphics.Render(e.Graphics);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// 
			// HistoricalRangeBar
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
		}
		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			return false;
		}

		public bool MoveUp()
		{
			return false;
		}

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
			return false;
		}

		/// <summary>
		/// Returns false, unlike DefaultFieldsControl, which accepts focus and repaints.
		/// </summary>
		public bool SetFocus()
		{
			return false;
		}

		public bool LoseFocus()
		{
			return false;
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}

		#endregion
	}
}
