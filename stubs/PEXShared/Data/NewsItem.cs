using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using PEXShared.Interfaces;

namespace PEXShared.Data
{
	/// <summary>
	/// One news story. Number identifies it within the feed. Summary is true while only the
	/// summary text has arrived; the full story replaces Story and clears it.
	/// </summary>
	public class NewsItem : ISerializable
	{
		#region Public Members
		public string Category = string.Empty;
		public string Title = string.Empty;
		public string Story = string.Empty;
		public string Number = string.Empty;
		public bool Summary = false;
		/// <summary>
		/// 'Y' when the feed has a picture for the story.
		/// </summary>
		public char HasImage = 'N';
		/// <summary>
		/// 'Y' when the feed has a video for the story.
		/// </summary>
		public char HasVideo = 'N';
		/// <summary>
		/// Publication time as the feed writes it, e.g. "06/15/2007 4:30PM".
		/// </summary>
		public string Timestamp = string.Empty;
		/// <summary>
		/// Set when the story has been opened.
		/// </summary>
		public bool ReadStory = false;
		/// <summary>
		/// The story's picture once downloaded, else null.
		/// </summary>
		public Image NewsImage = null;
		#endregion

		/// <summary>
		/// Formats of Timestamp tried first; any other date text is read in invariant form.
		/// </summary>
		private static readonly string[] TimestampFormats = { "M/d/yyyy h:mmtt", "M/d/yyyy h:mm tt", "M/d/yyyy" };

		/// <summary>
		/// Timestamp as a date; DateTime.MinValue when it cannot be read.
		/// </summary>
		public DateTime Date
		{
			get
			{
				DateTime date;
				if (DateTime.TryParseExact(Timestamp.Trim(), TimestampFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
					return date;
				if (DateTime.TryParse(Timestamp, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
					return date;
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// When target is the same story (same Number), copies this item's feed fields into it.
		/// target keeps its read flag and picture, and keeps a full story rather than taking a
		/// summary. Returns whether the numbers matched.
		/// </summary>
		public bool CopyOnEqual(NewsItem target)
		{
			if (target == null || !Number.Equals(target.Number))
				return false;

			target.Category = Category;
			target.Title = Title;
			target.HasImage = HasImage;
			target.HasVideo = HasVideo;
			target.Timestamp = Timestamp;
			if (!Summary || target.Summary)
			{
				target.Story = Story;
				target.Summary = Summary;
			}
			if (NewsImage != null)
				target.NewsImage = NewsImage;
			return true;
		}

		#region ISerializable Members
		/// <summary>
		/// Layout: the text fields and flags in declaration order, then the picture as a PNG byte
		/// count (0 for none) and its bytes.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Category);
			writer.Write(Title);
			writer.Write(Story);
			writer.Write(Number);
			writer.Write(Summary);
			writer.Write(HasImage);
			writer.Write(HasVideo);
			writer.Write(Timestamp);
			writer.Write(ReadStory);

			byte[] image = new byte[0];
			if (NewsImage != null)
			{
				using (MemoryStream ms = new MemoryStream())
				{
					NewsImage.Save(ms, ImageFormat.Png);
					image = ms.ToArray();
				}
			}
			writer.Write(image.Length);
			writer.Write(image);
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			Category = reader.ReadString();
			Title = reader.ReadString();
			Story = reader.ReadString();
			Number = reader.ReadString();
			Summary = reader.ReadBoolean();
			HasImage = reader.ReadChar();
			HasVideo = reader.ReadChar();
			Timestamp = reader.ReadString();
			ReadStory = reader.ReadBoolean();

			int length = reader.ReadInt32();
			if (length < 0)
				throw new InvalidDataException("Negative image length");
			if (length > 0)
			{
				byte[] image = reader.ReadBytes(length);
				if (image.Length != length)
					throw new EndOfStreamException();
				using (MemoryStream ms = new MemoryStream(image))
				using (Image loaded = Image.FromStream(ms))
				{
					NewsImage = new Bitmap(loaded);
				}
			}
			return true;
		}
		#endregion
	}
}
