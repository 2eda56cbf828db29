using System;
using PEXShared.Data;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// The story a StoryViewerControl shows, with its category (which may be null).
	/// </summary>
	public class StoryHandler : ISupportStoryViewer
	{
		private CategoryItem category;
		private NewsItem story;

		public CategoryItem Category
		{
			get { return category; }
			set { category = value; }
		}

		public NewsItem Story
		{
			get { return story; }
			set { story = value; }
		}

		/// <summary>
		/// The story's date as the screens show it, or the feed's timestamp text when it is not a
		/// date.
		/// </summary>
		internal static string DateText(NewsItem item)
		{
			DateTime date = item.Date;
			return (date == DateTime.MinValue) ? item.Timestamp : date.ToString("MMM d, yyyy h:mm tt");
		}
	}
}
