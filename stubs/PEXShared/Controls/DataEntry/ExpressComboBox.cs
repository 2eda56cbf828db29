using System.Windows.Forms;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// The drop-down list that edits a RenderedComboBox: a choice among fixed items, in the
	/// library's normal font.
	/// </summary>
	public class ExpressComboBox : ComboBox
	{
		public ExpressComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			Font = Constants.FontNormal;
		}
	}
}
