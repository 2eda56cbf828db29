using System;
using System.Threading;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Server;
using PEXShared.util.logging;

namespace PEXShared.Miscellaneous
{
	public static partial class Utility
	{
		#region Feed Errors
		/// <summary>
		/// Reports an "error" reply of the feed (or a failed request): always logged, shown in a
		/// message box only when the request allows messages and runs on the UI thread.
		/// </summary>
		public static void HandleInvalidLogin(string token, ProxyServerBase proxyServer)
		{
			string message = (token == null) ? String.Empty : token.Trim();
			if (message.StartsWith("error"))
			{
				message = message.Substring(5).TrimStart(':', '-', ' ');
			}
			if (message.Length == 0)
			{
				message = "The feed server refused the request.";
			}
			if (proxyServer != null)
			{
				proxyServer.ErrorMessage = message;
			}
			Logger.global.severe("Feed error: " + message);

			if (proxyServer != null && proxyServer.ShowErrors && SynchronizationContext.Current is WindowsFormsSynchronizationContext)
			{
				MessageBox.Show(message, SharedStrings.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}
		#endregion
	}
}
