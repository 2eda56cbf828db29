// Stand-in for a mail account of the device's mail service: the accounts are the names listed in
// the setting ExpressSettings.MailAccounts.
namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// A mail account the program may send from.
	/// </summary>
	public class OutlookAccount
	{
		public OutlookAccount(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
