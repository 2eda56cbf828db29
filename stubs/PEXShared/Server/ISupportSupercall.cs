using System.IO;
using System.Text;

using PEXShared.Server;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// One part of a supercall request: adds its parameters to the shared URL and reads exactly
	/// its own section of the shared reply.
	/// </summary>
	public interface ISupportSupercall
	{
		/// <summary>
		/// Text shown while the request runs.
		/// </summary>
		string GetDesc();

		/// <summary>
		/// The feed command, "PRODUCT_feed".
		/// </summary>
		string GetCommand();

		/// <summary>
		/// Appends the parameters, each after its SupercallProxyServer.SupercallURLElement.
		/// </summary>
		void ConstructURL(int id, StringBuilder sbURL);

		/// <summary>
		/// Reads this part's section of the reply; false on an error reply.
		/// </summary>
		bool ProcessResponse(Stream dataStream, ProxyServerBase psBase);
	}
}
