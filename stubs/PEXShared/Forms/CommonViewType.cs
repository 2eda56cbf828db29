// Stand-in for the suite shell's view types: where the shell goes once a channel form closes.
namespace PEXShared.Forms
{
	/// <summary>
	/// The shell screen to return to after a channel form closes (BaseForm.ReturnType).
	/// </summary>
	public enum CommonViewType
	{
		PageOne,
		Extras
	}
}
