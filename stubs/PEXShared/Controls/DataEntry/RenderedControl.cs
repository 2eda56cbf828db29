using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Forms;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Controls.DataEntry
{
	/// <summary>
	/// A data entry form drawn one row per item (RenderedStatic, RenderedField, RenderedComboBox).
	/// While the control has the focus, the selected field is edited through a real edit control
	/// laid over its value (a TextBox, or an ExpressComboBox); Up and Down move between the fields,
	/// Enter ends or starts the edit. With CacheEnabled the drawn rows are kept in an off-screen
	/// bitmap and redrawn only when a row, the selection or the size changes.
	/// </summary>
	public class RenderedControl : Control, ISupportTabbing
	{
		private List<RenderedStatic> items = new List<RenderedStatic>();
		private int selectedIndex = -1;
		private int topIndex = 0;
		private bool hasFocus = false;
		private RenderedField editField = null;
		private Control editor = null;
		private bool caretPending = false;
		private DBGraphics memGraphics = new DBGraphics();
		private bool cacheValid = false;
		private Size cacheSize = Size.Empty;

		public bool CacheEnabled = true;

		/// <summary>
		/// Raised when a field starts being edited, with the edit control to fill.
		/// </summary>
		public event CustomFormActivateItem CustomFormActivateItem;

		/// <summary>
		/// Raised when the user clicks the control while it does not have the focus.
		/// </summary>
		public event CustomFormChangeFocus CustomFormChangeFocus;

		public RenderedControl()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = Color.White;
		}

		#region Items
		public void AddBlankLine()
		{
			AddField(new RenderedStatic(string.Empty, null, false, Color.Black));
		}

		/// <summary>
		/// Appends a row; the first field added becomes the selected one.
		/// </summary>
		public void AddField(RenderedStatic item)
		{
			item.Owner = this;
			items.Add(item);
			if (selectedIndex < 0 && item is RenderedField)
			{
				selectedIndex = items.Count - 1;
			}
			ItemChanged();
		}

		/// <summary>
		/// A row changed: redraw.
		/// </summary>
		internal void ItemChanged()
		{
			cacheValid = false;
			Invalidate();
		}

		private RenderedField GetField(int ndx)
		{
			return (ndx >= 0 && ndx < items.Count) ? items[ndx] as RenderedField : null;
		}

		/// <summary>
		/// Index of the next field from ndx in the direction step, or -1.
		/// </summary>
		private int NextField(int ndx, int step)
		{
			for (int i = ndx + step; i >= 0 && i < items.Count; i += step)
			{
				if (items[i] is RenderedField)
				{
					return i;
				}
			}
			return -1;
		}

		private void SelectField(int ndx)
		{
			EndEditMode();
			selectedIndex = ndx;
			EnsureVisible(ndx);
			ItemChanged();
			if (hasFocus)
			{
				BeginEdit();
			}
		}
		#endregion

		#region Editing
		/// <summary>
		/// Lays the edit control of the selected field over its value and gives it the keyboard.
		/// </summary>
		private void BeginEdit()
		{
			RenderedField field = GetField(selectedIndex);
			if (field == null || field == editField)
			{
				FocusEditor();
				return;
			}

			EndEditMode();
			Control box = field.CreateEditor();
			if (CustomFormActivateItem != null)
			{
				CustomFormActivateItem(this, new CustomFormEventArgs(field, box));
			}
			field.Editor = box;
			editField = field;
			editor = box;
			caretPending = true;
			Controls.Add(box);
			PlaceEditor();
			FocusEditor();
		}

		/// <summary>
		/// Ends the edit in progress, keeping the edited value in the field.
		/// </summary>
		public void EndEditMode()
		{
			if (editField == null)
			{
				return;
			}

			RenderedField field = editField;
			Control box = editor;
			editField = null;
			editor = null;
			bool hadFocus = box.ContainsFocus;

			field.CommitEditor(box);
			field.Editor = null;

			// The box may be in the middle of handling a key, so it is only hidden now and removed
			// once that is over.
			box.Visible = false;
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(delegate { Controls.Remove(box); box.Dispose(); }));
			}
			else
			{
				Controls.Remove(box);
				box.Dispose();
			}

			if (hadFocus && CanFocus)
			{
				Focus();
			}
			ItemChanged();
		}

		/// <summary>
		/// Gives the keyboard to the edit control; the first time, with the caret after the text.
		/// </summary>
		private void FocusEditor()
		{
			if (editor != null && editor.CanFocus)
			{
				editor.Focus();
				TextBox tb = editor as TextBox;
				if (caretPending && tb != null && tb.Focused)
				{
					tb.Select(tb.TextLength, 0);
					caretPending = false;
				}
			}
		}

		private void PlaceEditor()
		{
			if (editor == null)
			{
				return;
			}
			Rectangle rc = editField.GetValueRect(GetRowRect(selectedIndex), GetLabelWidth());
			editor.Bounds = rc;
			editor.Top = rc.Y + (rc.Height - editor.Height) / 2;
		}
		#endregion

		#region Layout and painting
		private Rectangle GetRowRect(int ndx)
		{
			int y = 0;
			for (int i = topIndex; i < ndx && i < items.Count; i++)
			{
				y += items[i].GetHeight();
			}
			return new Rectangle(0, y, ClientSize.Width, items[ndx].GetHeight());
		}

		/// <summary>
		/// Index of the row at y, or -1.
		/// </summary>
		private int HitTest(int y)
		{
			int bottom = 0;
			for (int i = topIndex; i < items.Count; i++)
			{
				bottom += items[i].GetHeight();
				if (y < bottom)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Width of the label column: the widest field label, at most half the control.
		/// </summary>
		private int GetLabelWidth()
		{
			int width = 0;
			foreach (RenderedStatic item in items)
			{
				if (item is RenderedField)
				{
					width = Math.Max(width, TextRenderer.MeasureText(item.StrText, Constants.FontNormal).Width);
				}
			}
			return Math.Min(width + Configuration.ScaleX(8), ClientSize.Width / 2);
		}

		/// <summary>
		/// Scrolls so that row ndx is in view.
		/// </summary>
		private void EnsureVisible(int ndx)
		{
			if (ndx < 0)
			{
				return;
			}
			if (ndx < topIndex)
			{
				topIndex = ndx;
			}
			while (topIndex < ndx && GetRowRect(ndx).Bottom > ClientSize.Height)
			{
				topIndex++;
			}
			PlaceEditor();
		}

		private void DrawRows(Graphics g)
		{
			g.FillRectangle(Constants.WhiteBrush, ClientRectangle);
			int labelWidth = GetLabelWidth();
			for (int i = topIndex; i < items.Count; i++)
			{
				Rectangle rc = GetRowRect(i);
				if (rc.Y >= ClientSize.Height)
				{
					break;
				}
				if (hasFocus && i == selectedIndex)
				{
					g.FillRectangle(Constants.ShadingBrush, rc);
				}
				items[i].Draw(g, rc, labelWidth);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!memGraphics.CreateDoubleBuffer(e.Graphics, ClientSize.Width, ClientSize.Height))
			{
				DrawRows(e.Graphics);
				return;
			}
			if (!CacheEnabled || !cacheValid || cacheSize != ClientSize)
			{
				DrawRows(memGraphics.g);
				cacheValid = true;
				cacheSize = ClientSize;
			}
			memGraphics.Render(e.Graphics);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			EnsureVisible(selectedIndex);
			ItemChanged();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible && hasFocus)
			{
				FocusEditor();
			}
		}

		/// <summary>
		/// A click selects the field under it; if the control does not have the focus it asks for
		/// it through CustomFormChangeFocus (and takes it itself when nobody handles that).
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int ndx = HitTest(e.Y);
			if (GetField(ndx) != null && ndx != selectedIndex)
			{
				SelectField(ndx);
			}

			if (!hasFocus)
			{
				if (CustomFormChangeFocus != null)
				{
					CustomFormChangeFocus(this, new CustomFormChangeFocusArgs(this));
				}
				if (!hasFocus)
				{
					SetFocus();
				}
			}
			else
			{
				BeginEdit();
			}
		}

		/// <summary>
		/// A character that reaches the control itself (the edit was started by that key) goes
		/// into the edit box.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			TextBox tb = editor as TextBox;
			if (tb != null && !e.Handled && !char.IsControl(e.KeyChar))
			{
				tb.SelectedText = e.KeyChar.ToString();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Arrows and Enter are left to the form's key handling instead of moving the focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return BaseForm.IsTabbingKey(keyData & Keys.KeyCode) || base.IsInputKey(keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				memGraphics.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region ISupportTabbing Members
		/// <summary>
		/// Moves to the previous field; false on the first.
		/// </summary>
		public bool MoveUp()
		{
			int ndx = NextField(selectedIndex, -1);
			if (ndx < 0)
			{
				return false;
			}
			SelectField(ndx);
			return true;
		}

		/// <summary>
		/// Moves to the next field; false on the last.
		/// </summary>
		public bool MoveDown()
		{
			int ndx = NextField(selectedIndex, 1);
			if (ndx < 0)
			{
				return false;
			}
			SelectField(ndx);
			return true;
		}

		/// <summary>
		/// True while the edit box can move its caret left, so the key stays in the text.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			TextBox tb = editor as TextBox;
			return tb != null && (tb.SelectionStart > 0 || tb.SelectionLength > 0);
		}

		/// <summary>
		/// True while the edit box can move its caret right.
		/// </summary>
		public bool MoveRight(bool bRocker)
		{
			TextBox tb = editor as TextBox;
			return tb != null && tb.SelectionStart < tb.TextLength;
		}

		/// <summary>
		/// Enter ends the edit in progress, or starts editing the selected field.
		/// </summary>
		public bool Action()
		{
			if (editField != null)
			{
				EndEditMode();
				return true;
			}
			if (GetField(selectedIndex) != null)
			{
				BeginEdit();
				return true;
			}
			return false;
		}

		/// <summary>
		/// A typing key while no edit is in progress starts editing the selected field.
		/// </summary>
		public bool HandleKey(KeyEventArgs args)
		{
			if (editField == null && hasFocus && GetField(selectedIndex) != null
				&& args.KeyValue >= (int) Keys.Space && !args.Control && !args.Alt)
			{
				BeginEdit();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Shades the selected field and starts editing it.
		/// </summary>
		public bool SetFocus()
		{
			hasFocus = true;
			if (GetField(selectedIndex) == null)
			{
				selectedIndex = NextField(-1, 1);
			}
			EnsureVisible(selectedIndex);
			ItemChanged();
			BeginEdit();
			if (editor == null && CanFocus)
			{
				Focus();
			}
			return true;
		}

		public bool LoseFocus()
		{
			EndEditMode();
			hasFocus = false;
			ItemChanged();
			return true;
		}
		#endregion
	}
}
