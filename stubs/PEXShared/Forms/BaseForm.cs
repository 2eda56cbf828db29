using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Forms
{
	/// <summary>
	/// Base of the channel forms. Its ActiveControl is the rendered control that gets the keys:
	/// the form's KeyDown (KeyPreview) hands arrows and Enter to it through ISupportTabbing.
	/// </summary>
	public class BaseForm : Form
	{
		#region Fields
		private ISupportTabbing activeControl = null;
		private Dictionary<string, object> properties = new Dictionary<string, object>();

		/// <summary>
		/// Help page of the form (F1 opens it).
		/// </summary>
		public string HelpURL = string.Empty;

		/// <summary>
		/// The progress control of the request under way, null when none runs.
		/// </summary>
		public ProxyServerProgressControl ProxyControl = null;
		#endregion

		#region Properties
		/// <summary>
		/// The control that takes the keys. Setting it calls LoseFocus on the old one and SetFocus
		/// on the new one, and gives the new one the keyboard focus once it can take it.
		/// </summary>
		public new ISupportTabbing ActiveControl
		{
			get { return activeControl; }
			set
			{
				if (activeControl != null)
				{
					activeControl.LoseFocus();
				}
				activeControl = value;
				if (activeControl != null)
				{
					activeControl.SetFocus();
					// Callers usually make the control visible right after choosing it.
					if (IsHandleCreated)
					{
						BeginInvoke(new MethodInvoker(FocusActiveControl));
					}
				}
			}
		}

		/// <summary>
		/// Values handed to the form by whoever opens it (e.g. "InitialStock").
		/// </summary>
		public Dictionary<string, object> Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Where the shell goes once the form has closed; PageOne unless a form says otherwise.
		/// </summary>
		public virtual CommonViewType ReturnType
		{
			get { return CommonViewType.PageOne; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Closes the form.
		/// </summary>
		public virtual void CloseEx()
		{
			Close();
		}

		public void SetMainMenu(MainMenu menu)
		{
			Menu = menu;
		}

		/// <summary>
		/// Sets the caption; the command bar (may be null) shows when the toolbar setting is on.
		/// </summary>
		public void InitializeTitleBarCommandBar(TuxedoCommandBar commandBar, string title)
		{
			Text = title;
			if (commandBar != null)
			{
				commandBar.Visible = ExpressSettings.ShowToolbar;
			}
		}

		/// <summary>
		/// Whether key is one that the form hands to its ActiveControl: an arrow or Enter.
		/// </summary>
		internal static bool IsTabbingKey(Keys key)
		{
			switch (key)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Return:
					return true;
			}
			return false;
		}

		private void FocusActiveControl()
		{
			Control control = activeControl as Control;
			if (control != null && !control.IsDisposed && control.CanFocus && !control.ContainsFocus)
			{
				control.Focus();
			}
		}
		#endregion

		#region Overrides
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			FocusActiveControl();
		}

		/// <summary>
		/// Arrows and Enter that the focused control does not take (a button, the form itself) go
		/// to the form's KeyDown as well, instead of moving the focus.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (IsTabbingKey(keyData) && KeyPreview && activeControl != null)
			{
				OnKeyDown(new KeyEventArgs(keyData));
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			if (HelpURL.Length > 0)
			{
				Utility.ShowHelp(HelpURL);
				hevent.Handled = true;
			}
			base.OnHelpRequested(hevent);
		}
		#endregion
	}
}
