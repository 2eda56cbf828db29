// Stand-in for the device mail's account picker: lists the accounts of Utility.GetEMailAccounts
// (the setting ExpressSettings.MailAccounts) and lets the user pick one.
using System;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Forms
{
	/// <summary>
	/// Picks the mail account to send from: OK with an account selected, or Cancel.
	/// </summary>
	public class OutlookAccountsForm : Form
	{
		private ListBox lbAccounts;
		private Button btnOK;

		public OutlookAccountsForm()
		{
			Helper.InitDialog(this, SharedStrings.Mail, new Size(240, 200));

			lbAccounts = new ListBox();
			lbAccounts.Name = "lbAccounts";
			lbAccounts.Dock = DockStyle.Fill;
			foreach ( OutlookAccount account in Utility.GetEMailAccounts() )
			{
				lbAccounts.Items.Add(account);
			}
			lbAccounts.SelectedIndexChanged += new EventHandler(lbAccounts_SelectedIndexChanged);
			lbAccounts.DoubleClick += new EventHandler(lbAccounts_DoubleClick);

			btnOK = Helper.NewButton("OK", DialogResult.OK);
			Controls.Add(lbAccounts);
			Helper.AddButtons(this, btnOK, Helper.NewButton(SharedStrings.Cancel, DialogResult.Cancel));

			if ( lbAccounts.Items.Count > 0 )
			{
				lbAccounts.SelectedIndex = 0;
			}
			btnOK.Enabled = lbAccounts.SelectedIndex >= 0;
		}

		/// <summary>
		/// Name of the selected account, or an empty string when none is selected.
		/// </summary>
		public string AccountName
		{
			get
			{
				OutlookAccount account = lbAccounts.SelectedItem as OutlookAccount;
				return (account != null) ? account.Name : string.Empty;
			}
		}

		private void lbAccounts_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = lbAccounts.SelectedIndex >= 0;
		}

		private void lbAccounts_DoubleClick(object sender, EventArgs e)
		{
			if ( lbAccounts.SelectedIndex >= 0 )
			{
				DialogResult = DialogResult.OK;
			}
		}
	}
}
