/*
 * Shows a single bitmap on a white background, drawn through an off-screen buffer. LoadImage
 * builds the bitmap's path from the executable's folder, an Images subfolder and a fixed file
 * name, then replaces any earlier bitmap. The control owns the bitmap and disposes it along with
 * itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Controls;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

namespace Money.Prototype.Controls
{
	public class StaticChartControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private System.ComponentModel.IContainer components;

		public event CustomFormChangeFocus CustomFormChangeFocus;

		protected virtual void OnCustomFormChangeFocus(CustomFormChangeFocusArgs e)
		{
			try
			{
				if (CustomFormChangeFocus != null)
				{
					CustomFormChangeFocus(this, e);
				}
			}
			catch (Exception ex)
			{
				Logger.global.severe(ex.Message);
			}
		}

		public StaticChartControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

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
				// The bitmap belongs to this control and is released with it.
				if (Image != null)
				{
					Image.Dispose();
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
		DBGraphics memGraphics = new DBGraphics();

		Image Image;
		public void LoadImage(string path)
		{
			String dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);
			// Ensures a separator before appending, e.g. "\App" becomes
			// "\App/Images/BAC-chart.png".
			if (!dir.EndsWith("/"))
				dir += "/";
			dir += "Images/";

			dir += "BAC-chart.png";

			// The previous bitmap is disposed before a new one replaces it, so repeated calls do
			// not keep old bitmaps alive.
			if (Image != null)
			{
				Image.Dispose();
			}
			Image = new Bitmap(dir);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (ControlHasFocus)
			{
			}
			else
			{
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			memGraphics.CreateDoubleBuffer(e.Graphics, ClientRectangle.Width, ClientRectangle.Height);
			Graphics g = e.Graphics;
			// Drawing goes to the buffer when one could be made, otherwise straight to the screen.
			if (memGraphics.CanDoubleBuffer())
			{
				g = memGraphics.g;
			}

			g.FillRectangle(Constants.WhiteBrush, 0, 0, ClientRectangle.Width, ClientRectangle.Height);

			if (Image != null)
			{
				// The bitmap is drawn at its own size from the top-left corner; anything beyond
				// the client area is cut off.
				g.DrawImage(Image, 0, 0);
			}

			// Copies the finished buffer to the screen in one step.
			if (memGraphics.CanDoubleBuffer())
			{
				memGraphics.Render(e.Graphics);
			}
		}

		/// <summary>
		/// Movement and action calls return false so the parent handles navigation.
		/// </summary>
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
		#region ISupportTabbing Members

		bool ControlHasFocus;
		/// <summary>
		/// Focus changes trigger a repaint, though the painted result does not depend on the flag.
		/// </summary>
		public bool SetFocus()
		{
			ControlHasFocus = true;
			Invalidate();
			return true;
		}

		public bool LoseFocus()
		{
			ControlHasFocus = false;
			Invalidate();
			return true;
		}


		#endregion
		public bool HandleKey(KeyEventArgs e)
		{
			return false;
		}
	}
}
