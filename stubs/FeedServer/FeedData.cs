// Part of the stand-in for the quote and news feed server: the quotes, stories and picture it
// serves, read from the data files in FeedData beside the executable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FeedServer
{
	/// <summary>
	/// One story: its categories (or symbols for company news), number, image flag, timestamp,
	/// title, summary and full text.
	/// </summary>
	public class FeedStory
	{
		public string[] Keys;
		public string Number;
		public string HasImage;
		public string Timestamp;
		public string Title;
		public string Summary;
		public string FullText;
	}

	/// <summary>
	/// The feed's data: quotes.txt (15 fields a line), stories.txt and company.txt (7 fields a
	/// line: keys, number, image flag, timestamp, title, summary, full text), news.png.
	/// Fields are separated by '|'; lines starting with '#' are comments.
	/// </summary>
	public class FeedData
	{
		#region Public Members
		public const int QuoteFields = 15;

		public Dictionary<string, string[]> Quotes = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
		public List<FeedStory> Stories = new List<FeedStory>();
		public List<FeedStory> CompanyStories = new List<FeedStory>();
		public byte[] Image;
		#endregion

		#region Loading
		public FeedData(string folder)
		{
			foreach (string[] fields in ReadRecords(Path.Combine(folder, "quotes.txt"), QuoteFields))
			{
				Quotes[fields[0]] = fields;
			}
			LoadStories(Path.Combine(folder, "stories.txt"), Stories);
			LoadStories(Path.Combine(folder, "company.txt"), CompanyStories);
			Image = File.ReadAllBytes(Path.Combine(folder, "news.png"));
		}

		private static void LoadStories(string file, List<FeedStory> list)
		{
			foreach (string[] fields in ReadRecords(file, 7))
			{
				FeedStory story = new FeedStory();
				story.Keys = SplitList(fields[0]).ToArray();
				story.Number = fields[1];
				story.HasImage = fields[2];
				story.Timestamp = fields[3];
				story.Title = fields[4];
				story.Summary = fields[5];
				story.FullText = fields[6];
				list.Add(story);
			}
		}

		private static IEnumerable<string[]> ReadRecords(string file, int count)
		{
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				if (line.Trim().Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string[] fields = line.Split('|');
				if (fields.Length != count)
				{
					throw new InvalidDataException(String.Format("{0}: {1} fields expected in \"{2}\"", file, count, line));
				}
				for (int n = 0; n < fields.Length; n++)
				{
					fields[n] = fields[n].Trim();
				}
				yield return fields;
			}
		}
		#endregion

		#region Queries
		/// <summary>
		/// The non-empty, trimmed entries of a comma-separated list.
		/// </summary>
		public static List<string> SplitList(string list)
		{
			List<string> items = new List<string>();
			foreach (string s in ((list == null) ? String.Empty : list).Split(','))
			{
				if (s.Trim().Length > 0)
				{
					items.Add(s.Trim());
				}
			}
			return items;
		}

		/// <summary>
		/// The 15 tokens of a quote; a symbol the feed does not hold gives the symbol and 14 "N/A".
		/// </summary>
		public string[] GetQuote(string symbol)
		{
			string[] fields;
			if (Quotes.TryGetValue(symbol, out fields))
			{
				return fields;
			}
			fields = new string[QuoteFields];
			fields[0] = symbol;
			for (int n = 1; n < QuoteFields; n++)
			{
				fields[n] = "N/A";
			}
			return fields;
		}

		/// <summary>
		/// The stories of a category (or company news of a symbol), at most max of them.
		/// </summary>
		public List<FeedStory> Find(List<FeedStory> list, string key, int max)
		{
			List<FeedStory> found = new List<FeedStory>();
			foreach (FeedStory story in list)
			{
				if (found.Count < max && Array.FindIndex(story.Keys, delegate(string k) { return k.Equals(key, StringComparison.OrdinalIgnoreCase); }) >= 0)
				{
					found.Add(story);
				}
			}
			return found;
		}

		/// <summary>
		/// A story of any list by its number, or null.
		/// </summary>
		public FeedStory FindNumber(string number)
		{
			Predicate<FeedStory> match = delegate(FeedStory s) { return s.Number == number; };
			FeedStory story = Stories.Find(match);
			return (story != null) ? story : CompanyStories.Find(match);
		}
		#endregion
	}
}
