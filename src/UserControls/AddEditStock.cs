/*
 * Provides the screen for adding stock symbols to MoneySettings.Instance.Items or replacing an
 * existing entry. Setting EditItem switches the title and symbol field between new and edit mode.
 * Validate parses the comma-separated symbol text into the public Symbols list and can reject
 * symbols already tracked. Save reads that same list, so Validate has to succeed before Save is
 * called, or Save adds whatever Symbols last held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Miscellaneous;
using Money.Forms;

namespace Money.UserControls
{
	/// <summary>
	/// Summary description for AddEditStock.
	/// </summary>
	public class AddEditStock : UserControl
	{
		private System.ComponentModel.IContainer components;
		private TitleBar titleBar;
		public RenderedControl rcEditStock;
		/// <summary>
		/// Holds the portfolio entry being edited, or null when adding; Save removes it before
		/// adding the parsed symbols.
		/// </summary>
		protected StockItem _editItem = null;
		protected RenderedStatic rsTitle = new RenderedStatic(Money.Data.Strings.NewSymbol, new StringFormat(StringFormatFlags.NoWrap), true, Color.Blue);
		protected RenderedField rfSymbol = new RenderedField("symbol", string.Empty, 0, Money.Data.Strings.Symbol + ":");
		protected RenderedComboBox rfCountry = new RenderedComboBox("country", string.Empty, -1, SharedStrings.Country + ":");
		/// <summary>
		/// Holds the upper-cased symbols from the last Validate call, which Save consumes.
		/// </summary>
		public List<string> Symbols = new List<string>();

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.titleBar = new PEXShared.Controls.TitleBar();
			this.rcEditStock = new PEXShared.Controls.DataEntry.RenderedControl();
			this.SuspendLayout();
			// 
			// titleBar
			// 
			this.titleBar.Dock = DockStyle.Top;
			this.titleBar.Location = new System.Drawing.Point(0, 0);
			this.titleBar.Name = "titleBar";
			this.titleBar.Size = new System.Drawing.Size(150, 23);
			this.titleBar.TabIndex = 0;
			// 
			// rcEditStock
			// 
			this.rcEditStock.Dock = DockStyle.Fill;
			this.rcEditStock.Location = new System.Drawing.Point(0, 23);
			this.rcEditStock.Name = "rcEditStock";
			this.rcEditStock.Size = new System.Drawing.Size(150, 127);
			this.rcEditStock.TabIndex = 1;
			// 
			// AddEditStock
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.BackColor = Color.White;
			this.Controls.Add(this.rcEditStock);
			this.Controls.Add(this.titleBar);
			this.Name = "AddEditStock";
			this.ResumeLayout(false);
		}
		#endregion
		
		public StockItem EditItem
		{
			set
			{
				_editItem = value;

				// A non-null item shows edit titles and prefills its symbol, while null resets
				// both to new-symbol mode with an empty field.
				if (_editItem != null)
				{
					rsTitle.StrText = Money.Data.Strings.EditSymbol;
					rfSymbol.StrFieldValue = _editItem.Symbol;
					titleBar.Title = Money.Data.Strings.EditSymbol;
				}
				else
				{
					rsTitle.StrText = Money.Data.Strings.NewSymbol;
					rfSymbol.StrFieldValue = string.Empty;
					titleBar.Title = Money.Data.Strings.NewSymbol;
				}
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AddEditStock() : this(null)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editItem"></param>
		public AddEditStock(StockItem editItem)
		{
			// This has to run first because titleBar and rcEditStock are created inside it.
			InitializeComponent();

			rcEditStock.CacheEnabled = false;
			titleBar.Title = Money.Data.Strings.NewSymbol;
			titleBar.Height = Constants.FontTallHeight + Configuration.ScaleY(2);
			rfSymbol.Required = true;
			rfSymbol.WordCompleteEnabled = false;

			rcEditStock.AddBlankLine();
			rcEditStock.AddField(rfSymbol);

			rcEditStock.CustomFormActivateItem += new CustomFormActivateItem(CustomFormActivateItem);
			rcEditStock.CustomFormChangeFocus += new CustomFormChangeFocus(CustomFormChangeFocus);

			// This is assigned last, so the NewSymbol title set above is replaced by edit titles
			// when an item was passed.
			EditItem = editItem;
		}

		// Handles the activation of a item that requires customization
		private void CustomFormActivateItem(object sender, CustomFormEventArgs e)
		{
			switch (e.Item.Name)
			{
				case "country" :
					PopulateCountryCombo(e.EditableControl as ExpressComboBox,rfCountry.IntFieldValue);
					break;
			}
		}

		private void CustomFormChangeFocus(object sender, CustomFormChangeFocusArgs e)
		{
			if (e.Item != null)
			{
				MainForm.Instance.SetActiveControl(e.Item);
			}
		}

		// Populate the drop down combo with the list of valid countries
		private void PopulateCountryCombo(ExpressComboBox cb, int ndxSel)
		{
			if (cb != null)
			{
				for (int i = 0; i < Utility.STCountryCodes.Count; i++)
				{
					cb.Items.Add(Utility.STCountryCodes[i]);
				}

				// ndxSel is the country field's stored index, so the previous choice is reselected
				// after the list is filled.
				cb.SelectedIndex = ndxSel;
			}
		}

		/// <summary>
		/// Save the stock information[s]
		/// </summary>
		public void Save()
		{
			if (_editItem != null)
			{
				// Editing replaces the item: the old entry is removed and the new symbols are
				// appended to the end of the list rather than put in its place. Clearing _editItem
				// stops later saves from removing anything.
				MoneySettings.Instance.Items.Remove(_editItem);
				_editItem = null;
			}

			foreach (string sym in Symbols)
			{
				MoneySettings.Instance.Items.Add(new StockItem(sym));
			}

			rfSymbol.StrFieldValue = string.Empty;
			rcEditStock.Invalidate();
			rcEditStock.Update();
		}

		/// <summary>
		/// Validate user input
		/// </summary>
		/// <param name="bCheckExisting">do a check as to whether the symbol already exists</param>
		/// <returns>true if the entry is valid</returns>
		public bool Validate(bool bCheckExisting)
		{
			// End current edit to ensure data is up-to-date
			rcEditStock.EndEditMode();

			// Spaces are removed and the text is split on commas, dropping empty parts, so " msft,
			// ,ibm" yields MSFT and IBM.
			string SymList = rfSymbol.StrFieldValue.Replace(" ", "");
			string Country = rfCountry.StrFieldValue;
			char[] comma = {','};
			string[] syms;

			Utility.FindCountry(Country);
			Symbols.Clear();
			syms = SymList.Split(comma);

			foreach (string sym in syms)
			{
				if (sym != string.Empty)
				{
					Symbols.Add(sym.ToUpper());
				}
			}

			if (Symbols.Count == 0)
			{
				MessageBox.Show(Money.Data.Strings.SymbolCannotBeEmpty);
				return false;
			}

			if (bCheckExisting)
			{
				StringBuilder msg = new StringBuilder(" (");
				bool bFound = false;

				for (int i = 0; i < Symbols.Count; i++)
				{
					if (MoneySettings.Instance.StockItemExists(Symbols[i]))
					{
						if (bFound) {msg.Append(", ");}
						msg.Append(Symbols[i]);

						bFound = true;
					}
				}

				if (bFound)
				{
					string str = Money.Data.Strings.SymbolAlreadySelected;

					// The list of already-tracked symbols is appended only when more than one
					// symbol was entered. With AAPL,MSFT where MSFT exists, the message ends in "
					// (MSFT)", and a single symbol gets the plain message.
					if (Symbols.Count > 1) {msg.Append(")");str += msg.ToString();}

					MessageBox.Show(str);
					return false;
				}
			}

			return true;
		}

		// Sets the default country in the RenderedField
		// based on the provided two letter country code.
		private void SetDefaultCountry(RenderedField rf, string code)
		{
			// An invalid or empty code falls back to US. The field then gets both the country name
			// and its index in NACountryCodes, and it is left unchanged when no entry matches.
			if (!Utility.IsValidStocksCC(code))
			{
				code = string.Empty;
			}

			if (code.Equals(string.Empty)) { code = "US"; }

			for (int i = 0; i < Utility.NACountryCodes.Count; i++)
			{
				CountryCode cc = Utility.NACountryCodes[i];

				if (cc.Abbreviation.Equals(code))
				{
					rf.StrFieldValue = cc.Country;
					rf.IntFieldValue = i;
					return;
				}
			}
		}
	}
}
