using System;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Forms
{
	/// <summary>
	/// Dialog showing a picture, scaled down to fit when larger than the screen. Done, Enter,
	/// Escape or a click closes it.
	/// </summary>
	public class ImageViewerForm : Form
	{
		private PictureBox pictureBox = new PictureBox();

		public ImageViewerForm(Form owner)
		{
			Owner = owner;
			Text = (owner != null) ? owner.Text : SharedStrings.NewsImage;
			StartPosition = (owner != null) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
			MinimizeBox = false;
			ShowInTaskbar = false;
			BackColor = Color.White;

			pictureBox.Dock = DockStyle.Fill;
			pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox.Click += new EventHandler(Close_Click);
			Controls.Add(pictureBox);

			MainMenu menu = new MainMenu();
			menu.MenuItems.Add(new MenuItem(SharedStrings.Done, new EventHandler(Close_Click)));
			Menu = menu;

			ClientSize = (owner != null) ? owner.ClientSize : new Size(Configuration.ScaleX(240), Configuration.ScaleY(294));
		}

		/// <summary>
		/// The picture shown; the dialog takes its size, within the screen's working area.
		/// </summary>
		public Image Image
		{
			get { return pictureBox.Image; }
			set
			{
				pictureBox.Image = value;
				if (value != null)
				{
					Rectangle area = Screen.PrimaryScreen.WorkingArea;
					int minimum = Configuration.ScaleX(120);
					ClientSize = new Size(Math.Max(minimum, Math.Min(value.Width, area.Width * 9 / 10)), Math.Max(minimum, Math.Min(value.Height, area.Height * 8 / 10)));
				}
			}
		}

		private void Close_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape || keyData == Keys.Return)
			{
				Close();
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
