using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PEXShared.Data
{
	/// <summary>
	/// Raised after the language of the text changes; ExpressSettings.Language is only read from
	/// its settings file, so nothing raises it while the program runs.
	/// </summary>
	public delegate void LocaleChangedHandler();

	/// <summary>
	/// Base of a module's text table. A derived class sets resourceProject and calls
	/// LoadResources; the text is the embedded resource "{resourceProject}.{language}.txt" of the
	/// derived class's assembly, one "key=text" entry per line.
	/// </summary>
	public class BaseStrings
	{
		/// <summary>
		/// Fallback language when a language has no text resource.
		/// </summary>
		private const string DefaultLanguage = "en";

		protected string resourceProject = string.Empty;
		private Dictionary<string, string> Entries = new Dictionary<string, string>();

#pragma warning disable 67
		public static event LocaleChangedHandler LocaleChanged;
#pragma warning restore 67

		/// <summary>
		/// Loads the entries of language, or of DefaultLanguage when language has none.
		/// </summary>
		protected void LoadResources(string language)
		{
			Dictionary<string, string> entries = new Dictionary<string, string>();
			Stream stream = GetType().Assembly.GetManifestResourceStream(resourceProject + "." + language + ".txt");
			if (stream == null)
				stream = GetType().Assembly.GetManifestResourceStream(resourceProject + "." + DefaultLanguage + ".txt");
			if (stream != null)
			{
				using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						int eq = line.IndexOf('=');
						if (eq > 0)
							entries[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
					}
				}
			}
			Entries = entries;
		}

		/// <summary>
		/// Text stored under key; the key itself when there is none, so a gap shows on screen.
		/// </summary>
		protected string GetString(string key)
		{
			string text;
			return Entries.TryGetValue(key, out text) ? text : key;
		}
	}
}
