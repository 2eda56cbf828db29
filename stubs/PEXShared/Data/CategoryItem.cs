namespace PEXShared.Data
{
	/// <summary>
	/// A news category as the screens show it: its title and the ID the feed and caches use. The
	/// names of its large and small pictures are taken but not kept: no screen draws them.
	/// </summary>
	public class CategoryItem
	{
		public string CategoryTitle;
		public string CategoryID;

		public CategoryItem(string title, string largeImageName, string smallImageName, string id)
		{
			CategoryTitle = title;
			CategoryID = id;
		}
	}
}
