// Stand-in for the device mail's new-message form: asks for the address to send to.
using System;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;

namespace PEXShared.Forms
{
	/// <summary>
	/// Asks for the recipient (rfTo): OK sends, Cancel does not.
	/// </summary>
	public class OutlookEMailForm : Form
	{
		/// <summary>
		/// The recipient's address, as typed.
		/// </summary>
		public RenderedField rfTo;
		private RenderedControl rcFields;

		public OutlookEMailForm()
		{
			Helper.InitDialog(this, SharedStrings.Mail, new Size(280, 120));

			rfTo = new RenderedField("To", string.Empty, 0, "To:");
			rcFields = new RenderedControl();
			rcFields.Dock = DockStyle.Fill;
			rcFields.AddField(rfTo);

			Controls.Add(rcFields);
			Helper.AddButtons(this, Helper.NewButton("OK", DialogResult.OK), Helper.NewButton(SharedStrings.Cancel, DialogResult.Cancel));
			Shown += new EventHandler(OutlookEMailForm_Shown);
			FormClosing += new FormClosingEventHandler(OutlookEMailForm_FormClosing);
		}

		private void OutlookEMailForm_Shown(object sender, EventArgs e)
		{
			rcFields.SetFocus();
		}

		private void OutlookEMailForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			rcFields.EndEditMode();
		}
	}
}
