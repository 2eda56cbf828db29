using System;
using PEXShared.Interfaces;

namespace PEXShared.Controls
{
	/// <summary>
	/// Raised by a control that asks its form to give the focus to e.Item (for instance when the
	/// user clicks it while another control has the focus).
	/// </summary>
	public delegate void CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e);

	public class CustomFormChangeFocusArgs : EventArgs
	{
		/// <summary>
		/// The control that should become the active control.
		/// </summary>
		public ISupportTabbing Item;

		public CustomFormChangeFocusArgs(ISupportTabbing item)
		{
			Item = item;
		}
	}
}
