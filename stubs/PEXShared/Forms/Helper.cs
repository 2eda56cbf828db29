// Stand-in for the suite's shared dialogs: About, the express settings (toolbar, banner ads) and the
// billing service's purchase form. No billing service exists here: the purchase form's Buy answers
// that the channel is not purchased and never marks it purchased.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Forms
{
	/// <summary>
	/// Shows the suite's small dialogs.
	/// </summary>
	public static class Helper
	{
		#region dialogs
		/// <summary>
		/// Shows the program's name, version and where it gets and keeps its data.
		/// </summary>
		public static void ShowPexAboutForm(Form owner)
		{
			Assembly program = Assembly.GetEntryAssembly();
			AssemblyName name = ((program != null) ? program : Assembly.GetExecutingAssembly()).GetName();
			using ( Form form = new Form() )
			{
				InitDialog(form, SharedStrings.AboutExpress, new Size(280, 150));
				Label info = NewLabel("lblAbout", SharedStrings.AppName + " " + name.Version + "\r\n\r\n"
					+ "Feed: " + ExpressSettings.FeedAddress + "\r\n" + "Data: " + ExpressSettings.CacheFolder);
				info.Dock = DockStyle.Fill;
				form.Controls.Add(info);
				AddButtons(form, NewButton("OK", DialogResult.OK));
				form.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Edits ExpressSettings.ShowToolbar and ShowBannerAds; Save stores them, Cancel changes nothing.
		/// </summary>
		public static void ShowPexSettingsForm(Form owner)
		{
			using ( Form form = new Form() )
			{
				InitDialog(form, SharedStrings.ExpressSettings, new Size(240, 110));
				CheckBox cbToolbar = NewCheckBox("cbShowToolbar", "Show toolbar", ExpressSettings.ShowToolbar);
				CheckBox cbBannerAds = NewCheckBox("cbShowBannerAds", "Show banner ads", ExpressSettings.ShowBannerAds);
				form.Controls.Add(cbBannerAds);
				form.Controls.Add(cbToolbar);
				AddButtons(form, NewButton(SharedStrings.Save, DialogResult.OK), NewButton(SharedStrings.Cancel, DialogResult.Cancel));

				if ( form.ShowDialog(owner) == DialogResult.OK )
				{
					ExpressSettings.ShowToolbar = cbToolbar.Checked;
					ExpressSettings.ShowBannerAds = cbBannerAds.Checked;
					ExpressSettings.SaveToCache();
				}
			}
		}

		/// <summary>
		/// Offers the channel for purchase. Buy is tracked and answered "not purchased": there is no
		/// billing service, and the form never marks the channel purchased.
		/// </summary>
		public static void ShowPexPurchaseForm(Form owner, string channel)
		{
			using ( Form form = new Form() )
			{
				InitDialog(form, SharedStrings.Purchase, new Size(260, 130));
				Label status = NewLabel("lblStatus", "Purchase the " + channel + " channel.");
				status.Dock = DockStyle.Fill;
				Button buy = NewButton("Buy", DialogResult.None);
				buy.Name = "btnBuy";
				buy.Click += delegate
				{
					ChannelManagement.TrackAction(channel, @"PURCHASE_ATTEMPT");
					status.Text = channel + ": not purchased. There is no billing service here.";
				};
				form.Controls.Add(status);
				AddButtons(form, buy, NewButton(SharedStrings.Back, DialogResult.Cancel));
				form.ShowDialog(owner);
			}
		}
		#endregion

		#region building dialogs
		/// <summary>
		/// Makes the form a small fixed dialog with the given title and client size.
		/// </summary>
		internal static void InitDialog(Form form, string title, Size clientSize)
		{
			form.Text = title;
			form.ClientSize = clientSize;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.ShowInTaskbar = false;
		}

		internal static Button NewButton(string text, DialogResult result)
		{
			Button button = new Button();
			button.Text = text;
			button.DialogResult = result;
			return button;
		}

		/// <summary>
		/// Adds the buttons in a row at the bottom of the form; the OK one answers Enter and the
		/// Cancel one Escape.
		/// </summary>
		internal static void AddButtons(Form form, params Button[] buttons)
		{
			FlowLayoutPanel row = new FlowLayoutPanel();
			row.Dock = DockStyle.Bottom;
			row.FlowDirection = FlowDirection.RightToLeft;
			row.Height = 34;
			for ( int i = buttons.Length - 1; i >= 0; i-- )
			{
				row.Controls.Add(buttons[i]);
				if ( buttons[i].DialogResult == DialogResult.OK )
				{
					form.AcceptButton = buttons[i];
				}
				else if ( buttons[i].DialogResult == DialogResult.Cancel )
				{
					form.CancelButton = buttons[i];
				}
			}
			form.Controls.Add(row);
		}

		private static Label NewLabel(string name, string text)
		{
			Label label = new Label();
			label.Name = name;
			label.Text = text;
			label.Padding = new Padding(6);
			return label;
		}

		private static CheckBox NewCheckBox(string name, string text, bool value)
		{
			CheckBox box = new CheckBox();
			box.Name = name;
			box.Text = text;
			box.Checked = value;
			box.Dock = DockStyle.Top;
			box.Padding = new Padding(6, 0, 0, 0);
			return box;
		}
		#endregion
	}
}
