// Stand-in for the quote and news feed server: "FeedServer.exe [port]" serves the feed on
// http://127.0.0.1:port/ (default 8088) until Ctrl+C.
using System;
using System.Threading;

namespace FeedServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8088;
			if (args.Length > 0 && (!Int32.TryParse(args[0], out port) || port < 1 || port > System.Net.IPEndPoint.MaxPort))
			{
				Console.Error.WriteLine("usage: FeedServer.exe [port]");
				return 2;
			}
			FeedService service = new FeedService();
			service.Start(port);
			Console.WriteLine("Feed server listening on http://127.0.0.1:{0}/", port);

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			service.Stop();
			return 0;
		}
	}
}
