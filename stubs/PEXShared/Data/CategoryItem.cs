namespace PEXShared.Data
{
	/// <summary>
	/// A news category as the screens show it: its title, the resource names of its large and
	/// small pictures (for Utility.LoadImage), and the ID the feed and caches use.
	/// </summary>
	public class CategoryItem
	{
		public string CategoryTitle;
		public string LargeImageName;
		public string SmallImageName;
		public string CategoryID;

		public CategoryItem(string title, string largeImageName, string smallImageName, string id)
		{
			CategoryTitle = title;
			LargeImageName = largeImageName;
			SmallImageName = smallImageName;
			CategoryID = id;
		}
	}
}
