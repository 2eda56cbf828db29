/*
 * Shows four on/off settings as a checkbox list and writes them back to the shared MoneySettings
 * instance when the form closes with OK. The constructor fills the list handler from the current
 * settings. The Closing handler reads the handler back by the same row positions, so both
 * sequences must list the settings in the same order. Save and Cancel only set DialogResult, and
 * key presses are routed to the active control, which starts as the list.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.Handler_Support;

using Money.Data;
using Money.UserControls;

namespace Money.Forms
{
	public class MoneySettingsForm : PEXShared.Forms.BaseForm
	{
		private MainMenu mainMenu1;
		private MenuItem menuItemSave;
		private MenuItem menuItemCancel;
		private PEXShared.Controls.RenderedListControl renderedListControl1;
		private PEXShared.Controls.TitleBar titleBar1;

		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemSave = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.renderedListControl1 = new PEXShared.Controls.RenderedListControl();
            this.titleBar1 = new PEXShared.Controls.TitleBar();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemSave);
            this.mainMenu1.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // renderedListControl1
            // 
            this.renderedListControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.renderedListControl1.Name = "renderedListControl1";
            this.renderedListControl1.TabIndex = 1;
            // 
            // titleBar1
            // 
            this.titleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleBar1.Name = "titleBar1";
            this.titleBar1.TabIndex = 0;

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.renderedListControl1);
            this.Controls.Add(this.titleBar1);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "StocksSettingsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MoneySettingsForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MoneySettingsForm_KeyDown);
            this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Holds the checkbox rows, and row positions 0 to 3 identify the settings in both the
		/// constructor and the Closing handler.
		/// </summary>
		CheckBoxControlHandler handler = new CheckBoxControlHandler();

		public MoneySettingsForm()
		{
			InitializeComponent();

			LocalizeForm();

			// Each AddString appends a row, and index++ marks that new row with the setting's
			// current value; adding or moving a row here needs the same change in
			// MoneySettingsForm_Closing.
			int index = 0;
			handler.AddString( Strings.MarketNews );
			handler.SetItemChecked( index++, MoneySettings.Instance.MarketNews );
			handler.AddString( Strings.BusinessNews );
			handler.SetItemChecked( index++, MoneySettings.Instance.BusinessNews );
			handler.AddString( Strings.ScottBurnsColumns );
			handler.SetItemChecked( index++, MoneySettings.Instance.BurnsNews );
			handler.AddString( Strings.AutoUpdatePortfolioTracking );
			handler.SetItemChecked( index++, MoneySettings.Instance.AutoUpdatePortfolio );
			renderedListControl1.SupportRenderedListHandler = handler;

			// The title bar is one tall text line plus two scaled pixels high.
			titleBar1.Height = Constants.FontTallHeight + Configuration.ScaleY( 2 );

			InitializeTitleBarCommandBar( null, Strings.ExpressStocks );

			ActiveControl = renderedListControl1;
		}
		private void LocalizeForm()
		{
			titleBar1.Title = Strings.StocksSettings;
			Text = Strings.StocksSettings;

			menuItemSave.Text = SharedStrings.Save;
			menuItemCancel.Text = SharedStrings.Cancel;
		}

		private void MoneySettingsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only an OK result saves; Cancel or any other close leaves MoneySettings unchanged.
			if( DialogResult == DialogResult.OK )
			{
				int index = 0;
				MoneySettings.Instance.MarketNews = handler.IsChecked( index++ );
				MoneySettings.Instance.BusinessNews = handler.IsChecked( index++ );
				MoneySettings.Instance.BurnsNews = handler.IsChecked( index++ );
				MoneySettings.Instance.AutoUpdatePortfolio = handler.IsChecked( index++ );
			}
		}

		/// <summary>
		/// Arrow keys and Enter map to navigation and action calls on the active control, and every
		/// other key goes to its HandleKey.
		/// </summary>
		private void MoneySettingsForm_KeyDown(object sender, KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Up )
			{
				ActiveControl.MoveUp();
			}
			else if( e.KeyCode == Keys.Down )
			{
				ActiveControl.MoveDown();
			}
			else if( e.KeyCode == Keys.Left )
			{
				ActiveControl.MoveLeft( false );
			}
			else if( e.KeyCode == Keys.Right )
			{
				ActiveControl.MoveRight( false );
			}
			else if( e.KeyCode == Keys.Enter )
			{
				ActiveControl.Action();
			}
			else
			{
				ActiveControl.HandleKey( e );
			}
		}

		private void menuItemSave_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a form shown as a dialog closes it, which runs the Closing
			// handler that saves.
			DialogResult = DialogResult.OK;
		}
		private void menuItemCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
    }
}
