// Stand-in for a mail account of the device's mail service: the accounts are the names listed in
// the setting ExpressSettings.MailAccounts.
namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// A mail account the program may send from.
	/// </summary>
	public class OutlookAccount
	{
		private string name;

		public OutlookAccount(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
