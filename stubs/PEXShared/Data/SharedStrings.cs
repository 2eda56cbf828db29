namespace PEXShared.Data
{
	/// <summary>
	/// English text of the commands and messages shared by every channel.
	/// </summary>
	public static class SharedStrings
	{
		public const string AboutExpress = "About EXPRESS";
		public const string AppName = "EXPRESS";
		public const string Back = "Back";
		public const string Cancel = "Cancel";
		public const string Country = "Country";
		public const string Done = "Done";
		public const string EMailStory = "E-mail Story";
		public const string ExpressSettings = "EXPRESS Settings";
		public const string Full = "Full";
		public const string FullStory = "Full Story";
		public const string Help = "Help";
		public const string Image = "Image";
		public const string InvalidStockSymbol = "Invalid symbol";
		public const string Mail = "Mail";
		public const string MarkAllRead = "Mark All Read";
		public const string Menu = "Menu";
		public const string New = "New";
		public const string NewsImage = "News Image";
		public const string NoActiveEmailAcctsMsg = "No active e-mail account. Set up an e-mail account to send stories.";
		public const string PageOne = "Page One";
		public const string Purchase = "Purchase";
		public const string Save = "Save";
		public const string Settings = "Settings";
		public const string Update = "Update";
	}
}
