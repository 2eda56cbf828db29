using System.Windows.Forms;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A field chosen from a list: while edited an ExpressComboBox lies over the value, filled by
	/// the RenderedControl's CustomFormActivateItem handlers. When the edit ends IntFieldValue takes
	/// the chosen index and StrFieldValue its text.
	/// </summary>
	public class RenderedComboBox : RenderedField
	{
		public RenderedComboBox(string name, string strFieldValue, int intFieldValue, string strText)
			: base(name, strFieldValue, intFieldValue, strText)
		{
		}

		internal override Control CreateEditor()
		{
			return new ExpressComboBox();
		}

		internal override void CommitEditor(Control editor)
		{
			ExpressComboBox cb = (ExpressComboBox) editor;
			if (cb.SelectedIndex >= 0)
			{
				IntFieldValue = cb.SelectedIndex;
				StrFieldValue = cb.GetItemText(cb.SelectedItem);
			}
		}
	}
}
