using System;
using System.IO;
using System.Net;
using System.Text;

using PEXShared.Miscellaneous;
using PEXShared.Data;
using PEXShared.util.logging;

namespace PEXShared.Server
{
	/// <summary>
	/// One HTTP GET request to the feed server. Process fetches the reply into dataStream; a
	/// derived class reads it back token by token in ProcessResponse.
	/// </summary>
	public class ProxyServerBase
	{
		protected static Logger logger = LogManager.getLogManager().getLogger("PEXShared");

		#region Public Members
		/// <summary>
		/// Separator of the reply's tokens. A reply part may set its own before reading.
		/// </summary>
		public string delimiter = DefaultDelimiter;

		public const string DefaultDelimiter = "|";

		/// <summary>
		/// Why the last Process failed (empty when it succeeded).
		/// </summary>
		public string ErrorMessage = String.Empty;

		/// <summary>
		/// False when the caller asked for no message boxes (background requests).
		/// </summary>
		public bool ShowErrors = true;
		#endregion

		#region Protected Members
		/// <summary>
		/// The page and the "?" of the request, appended to ExpressSettings.FeedAddress.
		/// </summary>
		protected string BasePage = String.Empty;

		/// <summary>
		/// The whole reply (a MemoryStream), null until a request succeeded.
		/// </summary>
		protected Stream dataStream;

		protected const int TimeoutMs = 30000;
		#endregion

		#region Request
		/// <summary>
		/// The feed address from the settings (a "/" added when missing) followed by the page.
		/// </summary>
		protected virtual string ConstructURL()
		{
			string address = ExpressSettings.FeedAddress;
			return (address.EndsWith("/") ? address : address + "/") + BasePage;
		}

		/// <summary>
		/// The query part every request starts with: the command.
		/// </summary>
		protected string ConstructCommonURLComponents(string command)
		{
			return "cmd=" + Uri.EscapeDataString(command);
		}

		public bool Process()
		{
			return Process(true);
		}

		/// <summary>
		/// Sends the request and keeps the reply in dataStream. A failed connection returns
		/// false and leaves its reason in ErrorMessage.
		/// </summary>
		public bool Process(bool bShowErrors)
		{
			ShowErrors = bShowErrors;
			ErrorMessage = String.Empty;
			dataStream = null;
			string url = String.Empty;
			try
			{
				url = ConstructURL();
				logger.info("ProxyServerBase.Process " + url);
				HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
				request.Method = "GET";
				request.Timeout = TimeoutMs;
				request.ReadWriteTimeout = TimeoutMs;
				if (request.RequestUri.IsLoopback)
				{
					request.Proxy = null;
				}
				using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
				using (Stream stream = response.GetResponseStream())
				{
					MemoryStream ms = new MemoryStream();
					stream.CopyTo(ms);
					ms.Position = 0;
					dataStream = ms;
				}
				return true;
			}
			catch (Exception ex)
			{
				ErrorMessage = String.Format("The feed server could not be reached ({0}).", ex.Message);
				Logger.global.severe("ProxyServerBase.Process " + url + ": " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Reads the reply; the base class has nothing to read and answers whether a reply came.
		/// </summary>
		public virtual bool ProcessResponse()
		{
			return HasResponse();
		}

		/// <summary>
		/// True when a reply was received; otherwise the connection error is reported.
		/// </summary>
		protected bool HasResponse()
		{
			if (dataStream != null)
			{
				return true;
			}
			Utility.HandleInvalidLogin(ErrorMessage.Length > 0 ? ErrorMessage : "No reply from the feed server.", this);
			return false;
		}
		#endregion

		#region Parsing
		/// <summary>
		/// Reads the token that opens a reply part: true for "start". An error token, or anything
		/// else, is reported through Utility.HandleInvalidLogin.
		/// </summary>
		internal bool ReadStart(Stream stream)
		{
			string token = ParseToken(stream);
			if (token.IndexOf("error") >= 0)
			{
				Utility.HandleInvalidLogin(token, this);
				return false;
			}
			if (token.IndexOf("start") < 0)
			{
				Utility.HandleInvalidLogin("Unexpected reply from the feed server.", this);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The UTF-8 text up to the next delimiter, which is consumed. At the end of the stream
		/// the rest is returned (empty when nothing is left).
		/// </summary>
		public string ParseToken(Stream stream)
		{
			if (stream == null)
			{
				return String.Empty;
			}
			byte[] delim = Encoding.UTF8.GetBytes(String.IsNullOrEmpty(delimiter) ? DefaultDelimiter : delimiter);
			MemoryStream token = new MemoryStream();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				token.WriteByte((byte) b);
				if (EndsWith(token, delim))
				{
					return Encoding.UTF8.GetString(token.GetBuffer(), 0, (int) token.Length - delim.Length);
				}
			}
			return Encoding.UTF8.GetString(token.GetBuffer(), 0, (int) token.Length);
		}

		private static bool EndsWith(MemoryStream ms, byte[] tail)
		{
			int start = (int) ms.Length - tail.Length;
			if (start < 0)
			{
				return false;
			}
			byte[] buffer = ms.GetBuffer();
			for (int n = 0; n < tail.Length; n++)
			{
				if (buffer[start + n] != tail[n])
				{
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
