using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A labelled value row of a RenderedControl: the label (StrText) on the left, the value on
	/// the right. While the row is edited a real TextBox lies over the value, and StrFieldValue
	/// reads and writes that box. With WordCompleteEnabled, typing completes the text from the
	/// values entered in this field before.
	/// </summary>
	public class RenderedField : RenderedStatic
	{
		private string name;
		private string strFieldValue;
		private int intFieldValue;
		private bool required = false;
		private List<string> history = new List<string>();
		private bool typing = false;

		/// <summary>
		/// When true, an empty value is flagged: its label is drawn in red.
		/// </summary>
		public bool Required
		{
			set
			{
				required = value;
				Changed();
			}
		}

		public bool WordCompleteEnabled = true;

		/// <summary>
		/// The control editing the field, set by the RenderedControl while the field is edited.
		/// </summary>
		internal Control Editor = null;

		public RenderedField(string name, string strFieldValue, int intFieldValue, string strText)
			: base(strText, null, false, Color.Black)
		{
			this.name = name;
			this.strFieldValue = (strFieldValue == null) ? string.Empty : strFieldValue;
			this.intFieldValue = intFieldValue;
		}

		/// <summary>
		/// Key of the field, given to the CustomFormActivateItem handlers.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		public string StrFieldValue
		{
			get { return (Editor != null) ? Editor.Text : strFieldValue; }
			set
			{
				strFieldValue = (value == null) ? string.Empty : value;
				if (Editor != null)
				{
					Editor.Text = strFieldValue;
				}
				Changed();
			}
		}

		public int IntFieldValue
		{
			get { return intFieldValue; }
			set
			{
				intFieldValue = value;
				Changed();
			}
		}

		#region Editing
		/// <summary>
		/// Makes the control that edits the field, holding its current value.
		/// </summary>
		internal virtual Control CreateEditor()
		{
			TextBox tb = new TextBox();
			tb.Font = Constants.FontNormal;
			tb.BorderStyle = BorderStyle.FixedSingle;
			tb.Text = strFieldValue;
			tb.KeyPress += new KeyPressEventHandler(Editor_KeyPress);
			tb.TextChanged += new EventHandler(Editor_TextChanged);
			return tb;
		}

		/// <summary>
		/// Takes the value from the editor when the edit ends.
		/// </summary>
		internal virtual void CommitEditor(Control editor)
		{
			strFieldValue = editor.Text;
			if (strFieldValue.Length > 0)
			{
				history.Remove(strFieldValue);
				history.Insert(0, strFieldValue);
			}
		}

		private void Editor_KeyPress(object sender, KeyPressEventArgs e)
		{
			typing = !char.IsControl(e.KeyChar);
		}

		/// <summary>
		/// After a typed character at the end of the text, appends the rest of the latest earlier
		/// value that starts with the text, selected so that typing on replaces it.
		/// </summary>
		private void Editor_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;
			bool typed = typing;
			typing = false;
			Changed();
			if (!typed || !WordCompleteEnabled || tb.Text.Length == 0 || tb.SelectionStart != tb.Text.Length)
			{
				return;
			}

			string text = tb.Text;
			foreach (string value in history)
			{
				if (value.Length > text.Length && value.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
				{
					tb.Text = text + value.Substring(text.Length);
					tb.Select(text.Length, value.Length - text.Length);
					return;
				}
			}
		}
		#endregion

		#region Drawing
		internal override int GetHeight()
		{
			return Constants.FontNormalHeight + Configuration.ScaleY(10);
		}

		/// <summary>
		/// Where the value (and its editor) goes in the row rc.
		/// </summary>
		internal Rectangle GetValueRect(Rectangle rc, int labelWidth)
		{
			int x = rc.X + labelWidth;
			return new Rectangle(x, rc.Y + Configuration.ScaleY(2), Math.Max(1, rc.Right - x - Configuration.ScaleX(4)), rc.Height - Configuration.ScaleY(4));
		}

		internal override void Draw(Graphics g, Rectangle rc, int labelWidth)
		{
			Rectangle rcLabel = new Rectangle(rc.X + Configuration.ScaleX(4), rc.Y, labelWidth - Configuration.ScaleX(4), rc.Height);
			Brush labelBrush = (required && StrFieldValue.Length == 0) ? Constants.RedBrush : Constants.BlackBrush;
			g.DrawString(StrText, Constants.FontNormal, labelBrush, rcLabel, Constants.LineFormat);

			Rectangle rcValue = GetValueRect(rc, labelWidth);
			g.FillRectangle(Constants.WhiteBrush, rcValue);
			g.DrawRectangle(Constants.BlackPen, rcValue.X, rcValue.Y, rcValue.Width - 1, rcValue.Height - 1);
			rcValue.Inflate(-Configuration.ScaleX(2), 0);
			g.DrawString(strFieldValue, Constants.FontNormal, Constants.BlackBrush, rcValue, Constants.LineFormat);
		}
		#endregion
	}
}
