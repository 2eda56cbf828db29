// Stand-in for the quote and news feed server: answers the program's feed requests (supercall,
// express30_stocks.php, express30_news.php) over HTTP on 127.0.0.1 from the data files in FeedData.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace FeedServer
{
	/// <summary>
	/// The HTTP side: Start(port) listens on http://127.0.0.1:port/, Stop() ends it. Every reply is
	/// a run of tokens, each followed by its delimiter ("|" for quotes, "!@~" for news).
	/// </summary>
	public class FeedService
	{
		#region Constants
		public const string QuoteDelimiter = "|";
		public const string NewsDelimiter = "!@~";
		#endregion

		#region Members
		private readonly FeedData Data;
		private HttpListener listener;
		private Thread worker;
		#endregion

		#region Start And Stop
		/// <summary>
		/// Reads the data files from FeedData beside this assembly.
		/// </summary>
		public FeedService()
		{
			Data = new FeedData(Path.Combine(Path.GetDirectoryName(typeof(FeedService).Assembly.Location), "FeedData"));
		}

		public void Start(int port)
		{
			listener = new HttpListener();
			listener.Prefixes.Add(String.Format("http://127.0.0.1:{0}/", port));
			listener.Start();
			worker = new Thread(Listen);
			worker.IsBackground = true;
			worker.Start();
		}

		public void Stop()
		{
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}
		}

		private void Listen()
		{
			HttpListener current = listener;
			while (current != null && current.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = current.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
			}
		}
		#endregion

		#region Requests
		private void Answer(HttpListenerContext context)
		{
			int status = (int) HttpStatusCode.OK;
			Reply reply = new Reply();
			NameValueCollection q = context.Request.QueryString;
			string page = context.Request.Url.AbsolutePath.Trim('/');
			try
			{
				switch (page)
				{
					case "supercall.php":
						Supercall(q, reply);
						break;
					case "express30_stocks.php":
						if (q["cmd"] != "s_bl")
						{
							reply.Error("unknown command " + q["cmd"], QuoteDelimiter);
						}
						else
						{
							Quotes(q["p1"], reply);
						}
						break;
					case "express30_news.php":
						News(q, reply);
						break;
					default:
						status = (int) HttpStatusCode.NotFound;
						reply.Error("unknown page " + page, QuoteDelimiter);
						break;
				}
			}
			catch (Exception ex)
			{
				status = (int) HttpStatusCode.InternalServerError;
				reply = new Reply();
				reply.Error(ex.Message, QuoteDelimiter);
			}
			Console.WriteLine("{0} {1} -> {2} bytes", status, context.Request.Url.PathAndQuery, reply.Length);
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/plain; charset=utf-8";
				byte[] bytes = reply.ToArray();
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception ex)
			{
				Console.WriteLine("reply failed: " + ex.Message);
			}
		}

		/// <summary>
		/// supercall.php?cmd=supercall&amp;n=N&amp;c1=COMMAND&amp;PRODUCT1p1=...: one section per
		/// item, in order. A faulty item gets an error token and ends the reply.
		/// </summary>
		private void Supercall(NameValueCollection q, Reply reply)
		{
			int count;
			if (q["cmd"] != "supercall" || !Int32.TryParse(q["n"], out count) || count < 1)
			{
				reply.Error("supercall needs cmd=supercall and n", QuoteDelimiter);
				return;
			}
			for (int id = 1; id <= count; id++)
			{
				string command = (q["c" + id] == null) ? String.Empty : q["c" + id];
				string prefix = command.Split('_')[0] + id + "p";
				string p1 = q[prefix + "1"], p2 = q[prefix + "2"], p3 = q[prefix + "3"], p4 = q[prefix + "4"];
				int max;
				switch (command)
				{
					case "MONEY_s_q":
						if (!Quotes(p1, reply))
						{
							return;
						}
						break;
					case "NEWS_n_cat":
						if (String.IsNullOrEmpty(p1) || !Int32.TryParse(p2, out max) || max < 1)
						{
							reply.Error(String.Format("item {0}: categories and count expected", id), NewsDelimiter);
							return;
						}
						Stories(FeedData.SplitList(p1), max, false, reply);
						break;
					case "NEWS_n_apf":
						if (p1 != "s" || String.IsNullOrEmpty(p2) || !Int32.TryParse(p3, out max) || max < 1 || String.IsNullOrEmpty(p4))
						{
							reply.Error(String.Format("item {0}: s, symbols, count and type expected", id), NewsDelimiter);
							return;
						}
						Stories(FeedData.SplitList(p2), max, true, reply);
						break;
					default:
						reply.Error(String.Format("item {0}: unknown command {1}", id, command), QuoteDelimiter);
						return;
				}
			}
		}

		/// <summary>
		/// start|symbols-N| then for each symbol "quote|" and its 15 tokens.
		/// </summary>
		private bool Quotes(string symbolList, Reply reply)
		{
			List<string> symbols = FeedData.SplitList(symbolList);
			if (symbols.Count == 0)
			{
				reply.Error("no symbols", QuoteDelimiter);
				return false;
			}
			reply.Delimiter = QuoteDelimiter;
			reply.Token("start");
			reply.Token("symbols-" + symbols.Count);
			foreach (string symbol in symbols)
			{
				reply.Token("quote");
				foreach (string field in Data.GetQuote(symbol))
				{
					reply.Token(field);
				}
			}
			return true;
		}

		/// <summary>
		/// start!@~ then for each category (or symbol): its name, the story count, the time of
		/// the answer, and for each story: "story", title, summary, number, image flag, video flag,
		/// timestamp.
		/// </summary>
		private void Stories(List<string> keys, int max, bool company, Reply reply)
		{
			reply.Delimiter = NewsDelimiter;
			reply.Token("start");
			foreach (string key in keys)
			{
				List<FeedStory> stories = Data.Find(company ? Data.CompanyStories : Data.Stories, key, max);
				reply.Token(company ? key.ToUpperInvariant() : key);
				reply.Token(stories.Count.ToString(CultureInfo.InvariantCulture));
				reply.Token(DateTime.Now.ToString("MM/dd/yyyy h:mmtt", CultureInfo.InvariantCulture));
				foreach (FeedStory story in stories)
				{
					reply.Token("story");
					reply.Token(story.Title);
					reply.Token(story.Summary);
					reply.Token(story.Number);
					reply.Token(story.HasImage);
					reply.Token("N");
					reply.Token(story.Timestamp);
				}
			}
		}

		/// <summary>
		/// express30_news.php?cmd=n_full&amp;p1=NUMBER: start!@~NUMBER!@~FULL TEXT!@~.
		/// express30_news.php?cmd=n_img&amp;p1=NUMBER: start!@~ then the PNG bytes.
		/// </summary>
		private void News(NameValueCollection q, Reply reply)
		{
			string number = q["p1"];
			FeedStory story = String.IsNullOrEmpty(number) ? null : Data.FindNumber(number);
			if (q["cmd"] != "n_full" && q["cmd"] != "n_img")
			{
				reply.Error("unknown command " + q["cmd"], NewsDelimiter);
			}
			else if (story == null)
			{
				reply.Error("no story " + number, NewsDelimiter);
			}
			else if (q["cmd"] == "n_full")
			{
				reply.Delimiter = NewsDelimiter;
				reply.Token("start");
				reply.Token(story.Number);
				reply.Token(story.FullText);
			}
			else if (story.HasImage != "Y")
			{
				reply.Error("no image for story " + number, NewsDelimiter);
			}
			else
			{
				reply.Delimiter = NewsDelimiter;
				reply.Token("start");
				reply.Bytes(Data.Image);
			}
		}
		#endregion

		#region Reply
		/// <summary>
		/// The reply body: UTF-8 tokens, each followed by the current delimiter.
		/// </summary>
		private class Reply
		{
			public string Delimiter = QuoteDelimiter;
			private MemoryStream body = new MemoryStream();

			public long Length { get { return body.Length; } }

			public void Token(string text)
			{
				Bytes(Encoding.UTF8.GetBytes(text + Delimiter));
			}

			public void Error(string message, string delimiter)
			{
				Delimiter = delimiter;
				Token("error: " + message);
			}

			public void Bytes(byte[] bytes)
			{
				body.Write(bytes, 0, bytes.Length);
			}

			public byte[] ToArray()
			{
				return body.ToArray();
			}
		}
		#endregion
	}
}
