/*
 * Checks that feed requests with error replies still send, but make ProcessResponse return false.
 * An empty portfolio gets the message "no symbols", and company news for an empty symbol fails the
 * same way.
 */
using Money.Data;
using PEXShared.Interfaces;
using PEXShared.Server.Supercall;
using Xunit;

namespace Money.Tests
{
	/// <summary>
	/// The program's feed requests against the feed stand-in (issue 4).
	/// </summary>
	public class FeedTests
	{
		private static SupercallProxyServer Supercall(params ISupportSupercall[] items)
		{
			SupercallProxyServer server = new SupercallProxyServer();
			server.Items.AddRange(items);
			return server;
		}

		[Fact]
		public void ErrorRepliesReturnFalse()
		{
			TestEnv.Fresh();
			PortfolioProxyServer empty = new PortfolioProxyServer(new Portfolio());
			Assert.True(empty.Process(false));
			Assert.False(empty.ProcessResponse());
			Assert.Equal("no symbols", empty.ErrorMessage);

			SupercallProxyServer news = Supercall(new SupercallMoneyCompanyNews(""));
			Assert.True(news.Process(false));
			Assert.False(news.ProcessResponse());
		}
	}
}
