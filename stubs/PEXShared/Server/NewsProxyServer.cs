using System;
using System.Drawing;
using System.IO;
using System.Text;

using PEXShared.Data;
using PEXShared.Miscellaneous;

namespace PEXShared.Server
{
	/// <summary>
	/// Fetches the full text (FullStoryItem) or the picture (ImageItem) of one story.
	/// Request: express30_news.php?cmd=n_full|n_img&amp;p1=NUMBER. Reply (delimiter "!@~"):
	/// start, then the number and the full text, or the PNG bytes to the end.
	/// </summary>
	public class NewsProxyServer : ProxyServerBase
	{
		#region Constructors
		public NewsProxyServer()
		{
			BasePage = "express30_news.php?";
			delimiter = Delimiter;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The story whose whole text is fetched.
		/// </summary>
		public NewsItem FullStoryItem
		{
			set { item = value; bImage = false; }
		}

		/// <summary>
		/// The story whose picture is fetched.
		/// </summary>
		public NewsItem ImageItem
		{
			set { item = value; bImage = true; }
		}

		/// <summary>
		/// The story this request works on.
		/// </summary>
		public NewsItem Item
		{
			get { return item; }
		}
		#endregion

		#region Overrides
		protected override string ConstructURL()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ConstructURL());
			sb.Append(ConstructCommonURLComponents(bImage ? ImageCommand : FullStoryCommand));
			sb.Append("&p1=");
			sb.Append(Uri.EscapeDataString(Item != null ? Item.Number : String.Empty));
			return sb.ToString();
		}

		/// <summary>
		/// Stores the full text (Summary becomes false) or the picture in Item.
		/// </summary>
		public override bool ProcessResponse()
		{
			if (!HasResponse() || Item == null)
			{
				return false;
			}
			dataStream.Position = 0;
			delimiter = Delimiter;
			if (!ReadStart(dataStream))
			{
				return false;
			}
			if (bImage)
			{
				try
				{
					MemoryStream png = new MemoryStream();
					dataStream.CopyTo(png);
					png.Position = 0;
					using (Image image = Image.FromStream(png))
					{
						Item.NewsImage = new Bitmap(image);
					}
				}
				catch (ArgumentException)
				{
					Utility.HandleInvalidLogin("error: the story's picture could not be read", this);
					return false;
				}
			}
			else
			{
				string number = ParseToken(dataStream);
				string story = ParseToken(dataStream);
				if (number != Item.Number)
				{
					Utility.HandleInvalidLogin("error: the reply is for story " + number, this);
					return false;
				}
				Item.Story = story;
				Item.Summary = false;
			}
			return true;
		}
		#endregion

		#region Private Members
		protected const string Delimiter = "!@~";
		protected const string FullStoryCommand = "n_full";
		protected const string ImageCommand = "n_img";
		private NewsItem item;
		private bool bImage;
		#endregion
	}
}
