// Stand-ins for services of the suite and the device that can't be had here:
// - the suite's shell (CommonService is null: no shell runs; AddMenuHack re-asserts the form's menu),
// - the billing service's Purchase menu item (ManagePurchaseMenuItem, see ChannelManagement),
// - the device's mail (accounts from ExpressSettings.MailAccounts; a sent message is written to the
//   account's outbox folder under the cache folder),
// - the device's help viewer (ShowHelp shows the text of a page from the Help folder beside the program).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.util.logging;

namespace PEXShared.Miscellaneous
{
	public static partial class Utility
	{
		private static Logger standInLogger = LogManager.getLogManager().getLogger("PEXShared");

		#region shell
		/// <summary>
		/// The shell's services, or null when the channel runs without the shell (always, here).
		/// </summary>
		public static IProvideCommonService CommonService
		{
			get { return null; }
		}

		/// <summary>
		/// Keeps the form's current menu on show: sets it again, so the menu bar is rebuilt after
		/// the form's screens and menus changed.
		/// </summary>
		public static void AddMenuHack(Form form)
		{
			MainMenu menu = (form != null) ? form.Menu : null;
			if ( menu != null )
			{
				form.Menu = null;
				form.Menu = menu;
			}
		}
		#endregion

		#region purchase
		/// <summary>
		/// Shows the Purchase menu item while the channel is unpaid and hides it once purchased.
		/// </summary>
		public static void ManagePurchaseMenuItem(MenuItem menuItem, string channel)
		{
			if ( menuItem != null )
			{
				menuItem.Visible = !ChannelManagement.CanLaunch(channel);
			}
		}
		#endregion

		#region mail
		/// <summary>
		/// The mail accounts named in ExpressSettings.MailAccounts (comma-separated), in order, without repeats.
		/// </summary>
		public static List<OutlookAccount> GetEMailAccounts()
		{
			List<OutlookAccount> accounts = new List<OutlookAccount>();
			string names = ExpressSettings.MailAccounts;
			if ( !string.IsNullOrEmpty(names) )
			{
				foreach ( string part in names.Split(',') )
				{
					string name = part.Trim();
					if ( name.Length > 0 && !accounts.Exists(delegate(OutlookAccount a) { return a.Name == name; }) )
					{
						accounts.Add(new OutlookAccount(name));
					}
				}
			}
			return accounts;
		}

		/// <summary>
		/// "Sends" a message: writes it (To, Subject, a blank line, the body) as a text file into the
		/// account's outbox folder, CacheFolder/Outbox/account, with the image beside it as a PNG of the
		/// same name. Returns the text file's path, or null when it could not be written.
		/// </summary>
		public static string EMail(string account, string to, string subject, string body, Image image)
		{
			try
			{
				string folder = Path.Combine(ExpressSettings.CacheFolder, "Outbox", SafeFileName(account));
				Directory.CreateDirectory(folder);

				string baseName = DateTime.Now.ToString("yyyyMMdd-HHmmss-fff");
				string name = baseName;
				for ( int n = 1; File.Exists(Path.Combine(folder, name + ".txt")); n++ )
				{
					name = baseName + "-" + n;
				}

				StringBuilder message = new StringBuilder();
				message.Append("To: ").Append(to).Append("\r\n");
				message.Append("Subject: ").Append(subject).Append("\r\n");
				if ( image != null )
				{
					message.Append("Attachment: ").Append(name).Append(".png\r\n");
					image.Save(Path.Combine(folder, name + ".png"), ImageFormat.Png);
				}
				message.Append("\r\n").Append(body);

				string path = Path.Combine(folder, name + ".txt");
				File.WriteAllText(path, message.ToString(), new UTF8Encoding(false));
				standInLogger.info("Utility.EMail wrote " + path);
				return path;
			}
			catch ( Exception ex )
			{
				standInLogger.severe("Utility.EMail failed: " + ex.Message);
				MessageBox.Show(ex.Message, SharedStrings.AppName);
				return null;
			}
		}

		private static string SafeFileName(string name)
		{
			string safe = string.IsNullOrEmpty(name) ? "default" : name;
			foreach ( char c in Path.GetInvalidFileNameChars() )
			{
				safe = safe.Replace(c, '_');
			}
			return safe;
		}
		#endregion

		#region help
		/// <summary>
		/// Shows the text of a help page from the Help folder beside the program (and this library),
		/// in a dialog.
		/// </summary>
		public static void ShowHelp(string page)
		{
			string path = Path.Combine(Path.GetDirectoryName(typeof(Utility).Assembly.Location), "Help", page);
			if ( !File.Exists(path) )
			{
				MessageBox.Show(path, SharedStrings.Help);
				return;
			}

			string html = File.ReadAllText(path);
			Match title = Regex.Match(html, @"<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			using ( Form form = new Form() )
			{
				form.Text = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : SharedStrings.Help;
				form.ClientSize = new Size(420, 520);
				form.StartPosition = FormStartPosition.CenterScreen;

				TextBox text = new TextBox();
				text.Name = "tbHelp";
				text.Multiline = true;
				text.ReadOnly = true;
				text.ScrollBars = ScrollBars.Vertical;
				text.Dock = DockStyle.Fill;
				text.BackColor = SystemColors.Window;
				text.Text = HtmlToText(html);

				Button close = new Button();
				close.Text = SharedStrings.Back;
				close.Dock = DockStyle.Bottom;
				close.DialogResult = DialogResult.OK;

				form.Controls.Add(text);
				form.Controls.Add(close);
				form.AcceptButton = close;
				form.CancelButton = close;
				form.Shown += delegate { text.Select(0, 0); };
				form.ShowDialog();
			}
		}

		/// <summary>
		/// Plain text of an HTML page: block ends become line breaks, list items get a dash.
		/// </summary>
		private static string HtmlToText(string html)
		{
			const RegexOptions opts = RegexOptions.IgnoreCase | RegexOptions.Singleline;
			string text = Regex.Replace(html, @"<(head|script|style)[^>]*>.*?</\1>", " ", opts);
			text = Regex.Replace(text, @"\s+", " ");
			text = Regex.Replace(text, @"<li\b[^>]*>", "\n- ", opts);
			text = Regex.Replace(text, @"</?(h\d|p|ul|ol|dl|table)\b[^>]*>", "\n\n", opts);
			text = Regex.Replace(text, @"<(br|dt|dd|tr)\b[^>]*>", "\n", opts);
			text = Regex.Replace(text, @"<[^>]*>", string.Empty);
			text = WebUtility.HtmlDecode(text);
			text = Regex.Replace(text, @"[ \t]*\n[ \t]*", "\n");
			text = Regex.Replace(text, @"\n{3,}", "\n\n").Trim();
			return text.Replace("\n", "\r\n");
		}
		#endregion
	}
}
