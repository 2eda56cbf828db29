// Stand-in for the suite's shell service (the program that hosts the channels). No shell runs
// here: Utility.CommonService is null, so nothing implements this interface in this library.
using System.Windows.Forms;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// What content is shared through the shell.
	/// </summary>
	public enum ShareContext
	{
		Application
	}

	/// <summary>
	/// Services the shell gives a channel: told when the channel's form is up and when it closes,
	/// and asked to share content.
	/// </summary>
	public interface IProvideCommonService
	{
		void ChannelFormReady(string channel, Form form);
		void ChannelFormClosing(Form form);
		void ShareContent(Form form, ShareContext context, object content);
	}
}
