using System;
using System.Windows.Forms;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// Raised by a RenderedControl when a field starts being edited, before the edit control is
	/// shown, so the owner can fill it (the items of an ExpressComboBox, for instance).
	/// </summary>
	public delegate void CustomFormActivateItem(object sender, CustomFormEventArgs e);

	public class CustomFormEventArgs : EventArgs
	{
		/// <summary>
		/// The field being edited.
		/// </summary>
		public RenderedField Item;

		/// <summary>
		/// The control that edits it: a TextBox for a RenderedField, an ExpressComboBox for a
		/// RenderedComboBox.
		/// </summary>
		public Control EditableControl;

		public CustomFormEventArgs(RenderedField item, Control editableControl)
		{
			Item = item;
			EditableControl = editableControl;
		}
	}
}
