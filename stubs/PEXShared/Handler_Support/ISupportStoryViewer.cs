using PEXShared.Data;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// What a StoryViewerControl shows: a story and the category it belongs to.
	/// </summary>
	public interface ISupportStoryViewer
	{
		CategoryItem Category { get; }
		NewsItem Story { get; }
	}
}
