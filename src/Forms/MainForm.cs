/*
 * Runs the stock and financial-news channel as one form that swaps between full-size views docked
 * inside it: the entry list, stock list, symbol editor, stock detail, story list and story viewer.
 * Navigation works as a stack. Setting vType pushes the current ViewType and shows the new view
 * through SetViewType. Back, Cancel and a successful Save all end in Close, whose Closing handler
 * pops the stack and cancels the close until the PageOne marker pushed by the constructor comes
 * off. Downloads put a progress control in ProxyControl; while it is non-null most commands return
 * early, and the completion handlers remove it and pick the view to show.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEXShared.Controls;
using PEXShared.Controls.DataEntry;
using PEXShared.Data;
using PEXShared.Forms;
using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.Server;
using PEXShared.Server.Supercall;
using PEXShared.Server.Uclick;
using PEXShared.util.logging;
using Money.Data;
using Money.Handler_Support;
using Money.UserControls;


namespace Money.Forms
{
	/// <summary>
	/// Keeps one instance of each view control for the form's lifetime and shows one at a time.
	/// HideAll plus one branch of SetViewType is the only place the content views are made visible.
	/// </summary>
	public class MainForm : BaseForm
	{
		protected static Logger logger = LogManager.getLogManager().getLogger("Money");

		/// <summary>
		/// Views the form can show. SetViewType has branches for ENTRY, STOCK_MAIN, the three
		/// symbol-editing values, STOCK_DETAIL, STORY_LIST and STORY_DETAIL. PageOne is the history
		/// stack's bottom marker, and PageOne and Extras are also set just before Close so that
		/// Closing lets the form go and ReturnType reports the destination. NONE is the zero value,
		/// so it is the default of ViewTypeOnComplete.
		/// </summary>
		public enum ViewTypes
		{
			NONE,
			ENTRY,
			STOCK_MAIN,
			STOCK_ADDSYMBOL,
			STOCK_EDITSYMBOL,
			STOCK_CHARTSYMBOL,
			STOCK_DETAIL,
			STOCK_CHART,
			STOCK_CHARTLIST,
			STORY_DETAIL,
            STORY_LIST,
			PORTFOLIO_LIST,
			PORTFOLIO_BASIC,
			PORTFOLIO_DAYWATCH,
			PORTFOLIO_POSITIONS,
			PORTFOLIO_SETTINGS,
			PORTFOLIO_NEWS,
			PORTFOLIO_NEW,
			PORTFOLIO_UPDATE,
			TRANSACTION_LIST,
			TRANSACTION_NEW,
			TRANSACTION_EDIT,
            PageOne,
            Extras
		}

		/// <summary>
		/// Set to the constructed form as the last step of the constructor, giving other code a
		/// static handle to it.
		/// </summary>
		public static Money.Forms.MainForm Instance = null;
		/// <summary>
		/// Current view. Starts as ENTRY; MainForm_Load may switch it to STOCK_MAIN before the
		/// first SetViewType.
		/// </summary>
		public Money.Forms.MainForm.ViewTypes ViewType = Money.Forms.MainForm.ViewTypes.ENTRY;
		/// <summary>
		/// Views to return to. vType pushes the view being left, and MainForm_Closing pops one
		/// entry per Back. The constructor pushes PageOne first, so popping that value means the
		/// form should really close.
		/// </summary>
		private Stack<Money.Forms.MainForm.ViewTypes> CallStack = new Stack<Money.Forms.MainForm.ViewTypes>();

        /// <summary>
        /// Bottom toolbar. HideAll clears its items and each SetViewType branch adds the ones for
        /// its view.
        /// </summary>
        private PEXShared.Controls.TuxedoCommandBar CommandBar = new PEXShared.Controls.TuxedoCommandBar();
        private Money.UserControls.AddEditStock AEStock = new Money.UserControls.AddEditStock();
        private Money.UserControls.StockDetailView StockDetail = new Money.UserControls.StockDetailView();
        private PEXShared.Controls.RenderedListControl StoryList = new PEXShared.Controls.RenderedListControl();
        private PEXShared.Controls.StoryViewerControl StoryViewer = new PEXShared.Controls.StoryViewerControl();
        /// <summary>
        /// Holds the category and story shown in StoryViewer. Story-list and hot-stock selection
        /// set it before moving to STORY_DETAIL, and the full-story, image and e-mail commands read
        /// it.
        /// </summary>
        private PEXShared.Handler_Support.StoryHandler StoryHandler = new PEXShared.Handler_Support.StoryHandler();
        private PEXShared.Controls.RenderedListControl EntryList = new PEXShared.Controls.RenderedListControl();
        private PEXShared.Controls.RenderedListControl StockList = new PEXShared.Controls.RenderedListControl();
        /// <summary>
        /// Rotating banner filled by UpdateAdBanner. Its first message is a status line, followed
        /// by the cached ads.
        /// </summary>
        private VerticalTickerControl AdsBanner = new VerticalTickerControl();
        /// <summary>
        /// Top strip fed by StockTickerHandler; it is refreshed after each successful update and by
        /// InvalidateAll.
        /// </summary>
        private Money.UserControls.TickerControl IndiciesBanner = new Money.UserControls.TickerControl();

        /// <summary>
        /// Filled in MainForm_Load with five news categories. CategoryItemFromID searches it by
        /// CategoryID, and its callers pass 'COMPANY', 'MARKETS', 'BUSINESS', 'BURNS' or 'HS'.
        /// </summary>
        private System.Collections.Generic.List<PEXShared.Data.CategoryItem> CategoryList = new System.Collections.Generic.List<PEXShared.Data.CategoryItem>();

        /// <summary>
        /// Parameterless callback type used to run the ad-refresh work on the form's thread through
        /// Invoke.
        /// </summary>
        private delegate void Task();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer disposal: releases the designer container on explicit disposal, then lets
        /// BaseForm release the rest.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region App specific elements

        #region User interface constants

        /// <summary>
        /// Command bar item IDs. Each value must stay unique because
        /// CommandBar_CommandBarItemClicked switches on the ID alone. SetViewType decides which IDs
        /// appear in each view, and CMDBAR_BACK also serves as the Cancel button of the symbol
        /// editor.
        /// </summary>
        private const int CMDBAR_PAGEONE = 1;
        private const int CMDBAR_UPDATE = 2;
        private const int CMDBAR_SAVE = 10;

        private const int CMDBAR_SETTINGS = 3;
        private const int CMDBAR_BACK = 4;
        private const int CMDBAR_FULLSTORY = 5;
        private const int CMDBAR_MAILSTORY = 6;
        private const int CMDBAR_GETIMAGE = 7;
        private const int CMDBAR_NEWSTOCK = 8;
        private const int CMDBAR_HOTSTOCKS = 9;
        private const int CMDBAR_ADDANOTHER = 11;
        private const int CMDBAR_NEWS = 12;
        private System.Windows.Forms.MainMenu mainMenuMoney;
		private System.Windows.Forms.MenuItem menuUpdate;
		private System.Windows.Forms.MenuItem menuMainPageOne;
		private System.Windows.Forms.MenuItem menuMoneySettings;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuPageOne;
        private System.Windows.Forms.MenuItem menuItem_ExpressSettings;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.MainMenu mainMenuStocks;
		private System.Windows.Forms.MenuItem menuItem_UpdateStocks;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem_AddStock;
		private System.Windows.Forms.MenuItem menuItem_PageOneStocks;
        private System.Windows.Forms.MenuItem menuItem_ExpressSettingsStocks;
		private System.Windows.Forms.MenuItem menuItem_About;
		private System.Windows.Forms.MenuItem menuItem_DeleteStock;
		private System.Windows.Forms.MainMenu mainMenuAddEdit;
		private System.Windows.Forms.MenuItem menuItem_SaveAddEditStock;
		private System.Windows.Forms.MenuItem menuItem_CancelAddEdit;
		private System.Windows.Forms.MenuItem menuItemBack_Stocks;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuMarkAllRead;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MainMenu mainMenuStory;
		private System.Windows.Forms.MenuItem menuBack;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuFullStory;
		private System.Windows.Forms.MenuItem menuNewsImage;
		private System.Windows.Forms.MenuItem menuEMailStory;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuPageOne2;
		private System.Windows.Forms.MenuItem menuItem_EditStock;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItem_HelpStocks;
		private System.Windows.Forms.MenuItem menuPurchase;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItemHotStocks;
		private System.Windows.Forms.MainMenu mainMenuStock;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
        private System.Windows.Forms.MenuItem menuItemCompanyNews;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MainMenu mainMenuStoryList;
		private System.Windows.Forms.MenuItem menuItem24;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem34;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItem28;
		private System.Windows.Forms.MenuItem menuItem29;
		private System.Windows.Forms.MenuItem menuItem30;
		private System.Windows.Forms.MenuItem menuItem_ExpressSettings1;
		private System.Windows.Forms.MenuItem menuItem_About1;
		private System.Windows.Forms.MenuItem menuItem33;
        #endregion

        /// <summary>
        /// Set on the first activation, whether or not a common service exists. Closing sends
        /// ChannelFormClosing only when this is true, so that call is never made for a form that
        /// was never activated.
        /// </summary>
        protected bool bChannelReady = false;
        /// <summary>
        /// Target view of the update in progress. control_ProxyRequestCompleted reads it to choose
        /// the view after the download and resets it to NONE once it has navigated.
        /// </summary>
        private Money.Forms.MainForm.ViewTypes ViewTypeOnComplete;
        /// <summary>
        /// Popup menu for a tap-and-hold on a stock. It is created only on Pocket PC and stays null
        /// elsewhere.
        /// </summary>
        private PEXShared.Controls.RenderedListControl rlMenu;
        private PEXShared.Handler_Support.StoryListHandler StoryListHandler;
        private Money.Handler_Support.EntryListHandler EntryListHandler;
        private Money.Handler_Support.StockListHandler StockListHandler;
        /// <summary>
        /// Backing field of CurItem.
        /// </summary>
        private PEXShared.Data.StockItem curItem;

        // working items
        public Money.Forms.MainForm.ViewTypes vType
        {
            // Write-only navigation: pushes the view being left so Back can return to it, then
            // shows the new one. Assigning ViewType directly records a view without showing it or
            // adding history.
            set
            {
                this.CallStack.Push( this.ViewType );
                this.SetViewType( value );
            }
        }

        /// <summary>
        /// Tells BaseForm where to go once the form has closed. It returns Extras after an actioned
        /// ad and PageOne for every other view, including PageOne itself.
        /// </summary>
        public override CommonViewType ReturnType
        {
            get
            {
                CommonViewType type = CommonViewType.PageOne;

                switch ( this.ViewType )
                {
                    case Money.Forms.MainForm.ViewTypes.PageOne:
                        type = CommonViewType.PageOne;
                        break;

                    case Money.Forms.MainForm.ViewTypes.Extras:
                        type = CommonViewType.Extras;
                        break;
                }

                return type;
            }
        }

        public PEXShared.Data.StockItem CurItem
        {
            get
            {
                return curItem;
            }
            // Stores the item and selects the first list entry that Equals it, scanning
            // StockListHandler in order and stopping at the first match. If nothing matches, the
            // list selection is left unchanged.
            set
            {
                curItem = value;
                for ( int index = 0; index < StockListHandler.GetNumItems(); index++ )
                {
                    PEXShared.Data.StockItem item = StockListHandler.GetItem( index ) as PEXShared.Data.StockItem;
                    if ( item != null && item.Equals( curItem ) )
                    {
                        StockListHandler.SetSelectedIndex( index );
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the six main menus, one per group of views, and wires their Click handlers and
        /// the form's events. Texts are empty here and are filled by LocalizeForm; items with '-'
        /// are separators. Items in different menus share one handler, so Update in any menu runs
        /// menuUpdate_Click and acts on whatever ViewType is current.
        /// </summary>
        private void InitializeComponent() {
            this.mainMenuMoney = new System.Windows.Forms.MainMenu();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuMainPageOne = new System.Windows.Forms.MenuItem();
            this.menuMoneySettings = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuMarkAllRead = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuPageOne = new System.Windows.Forms.MenuItem();
            this.menuItem_ExpressSettings = new System.Windows.Forms.MenuItem();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.mainMenuStocks = new System.Windows.Forms.MainMenu();
            this.menuItem_UpdateStocks = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuPurchase = new System.Windows.Forms.MenuItem();
            this.menuItemBack_Stocks = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem_AddStock = new System.Windows.Forms.MenuItem();
            this.menuItem_EditStock = new System.Windows.Forms.MenuItem();
            this.menuItem_DeleteStock = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItemHotStocks = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem_PageOneStocks = new System.Windows.Forms.MenuItem();
            this.menuItem_ExpressSettingsStocks = new System.Windows.Forms.MenuItem();
            this.menuItem_About = new System.Windows.Forms.MenuItem();
            this.menuItem_HelpStocks = new System.Windows.Forms.MenuItem();
            this.mainMenuAddEdit = new System.Windows.Forms.MainMenu();
            this.menuItem_SaveAddEditStock = new System.Windows.Forms.MenuItem();
            this.menuItem_CancelAddEdit = new System.Windows.Forms.MenuItem();
            this.mainMenuStory = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuFullStory = new System.Windows.Forms.MenuItem();
            this.menuNewsImage = new System.Windows.Forms.MenuItem();
            this.menuEMailStory = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuPageOne2 = new System.Windows.Forms.MenuItem();
            this.mainMenuStock = new System.Windows.Forms.MainMenu();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.menuItemCompanyNews = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.menuItem22 = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.mainMenuStoryList = new System.Windows.Forms.MainMenu();
            this.menuItem24 = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.menuItem34 = new System.Windows.Forms.MenuItem();
            this.menuItem26 = new System.Windows.Forms.MenuItem();
            this.menuItem27 = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.menuItem29 = new System.Windows.Forms.MenuItem();
            this.menuItem30 = new System.Windows.Forms.MenuItem();
            this.menuItem_ExpressSettings1 = new System.Windows.Forms.MenuItem();
            this.menuItem_About1 = new System.Windows.Forms.MenuItem();
            this.menuItem33 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuMoney
            // 
            this.mainMenuMoney.MenuItems.Add(this.menuUpdate);
            this.mainMenuMoney.MenuItems.Add(this.menuMainPageOne);
            // 
            // menuUpdate
            // 
            this.menuUpdate.Text = "";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuMainPageOne
            // 
            this.menuMainPageOne.MenuItems.Add(this.menuMoneySettings);
            this.menuMainPageOne.MenuItems.Add(this.menuItem2);
            this.menuMainPageOne.MenuItems.Add(this.menuMarkAllRead);
            this.menuMainPageOne.MenuItems.Add(this.menuItem6);
            this.menuMainPageOne.MenuItems.Add(this.menuPageOne);
            this.menuMainPageOne.MenuItems.Add(this.menuItem_ExpressSettings);
            this.menuMainPageOne.MenuItems.Add(this.menuAbout);
            this.menuMainPageOne.MenuItems.Add(this.menuItemHelp);
            this.menuMainPageOne.Text = "";
            // 
            // menuMoneySettings
            // 
            this.menuMoneySettings.Text = "";
            this.menuMoneySettings.Click += new System.EventHandler(this.menuMoneySettings_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // menuMarkAllRead
            // 
            this.menuMarkAllRead.Text = "";
            this.menuMarkAllRead.Click += new System.EventHandler(this.menuMarkAllRead_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuPageOne
            // 
            this.menuPageOne.Text = "";
            this.menuPageOne.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem_ExpressSettings
            // 
            this.menuItem_ExpressSettings.Text = "";
            this.menuItem_ExpressSettings.Click += new System.EventHandler(this.menuItem_ExpressSettings_Click);
            // 
            // menuAbout
            // 
            this.menuAbout.Text = "";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Text = "";
            this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // mainMenuStocks
            // 
            this.mainMenuStocks.MenuItems.Add(this.menuItem_UpdateStocks);
            this.mainMenuStocks.MenuItems.Add(this.menuItem3);
            // 
            // menuItem_UpdateStocks
            // 
            this.menuItem_UpdateStocks.Text = "";
            this.menuItem_UpdateStocks.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuPurchase);
            this.menuItem3.MenuItems.Add(this.menuItemBack_Stocks);
            this.menuItem3.MenuItems.Add(this.menuItem4);
            this.menuItem3.MenuItems.Add(this.menuItem_AddStock);
            this.menuItem3.MenuItems.Add(this.menuItem_EditStock);
            this.menuItem3.MenuItems.Add(this.menuItem_DeleteStock);
            this.menuItem3.MenuItems.Add(this.menuItem8);
            this.menuItem3.MenuItems.Add(this.menuItemHotStocks);
            this.menuItem3.MenuItems.Add(this.menuItem1);
            this.menuItem3.MenuItems.Add(this.menuItem_PageOneStocks);
            this.menuItem3.MenuItems.Add(this.menuItem_ExpressSettingsStocks);
            this.menuItem3.MenuItems.Add(this.menuItem_About);
            this.menuItem3.MenuItems.Add(this.menuItem_HelpStocks);
            this.menuItem3.Text = "";
            // 
            // menuPurchase
            // 
            this.menuPurchase.Text = "";
            this.menuPurchase.Click += new System.EventHandler(this.menuPurchase_Click);
            // 
            // menuItemBack_Stocks
            // 
            this.menuItemBack_Stocks.Text = "";
            this.menuItemBack_Stocks.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // menuItem_AddStock
            // 
            this.menuItem_AddStock.Text = "";
            this.menuItem_AddStock.Click += new System.EventHandler(this.menuItem_AddStock_Click);
            // 
            // menuItem_EditStock
            // 
            this.menuItem_EditStock.Text = "";
            this.menuItem_EditStock.Click += new System.EventHandler(this.menuItem_EditStock_Click);
            // 
            // menuItem_DeleteStock
            // 
            this.menuItem_DeleteStock.Text = "";
            this.menuItem_DeleteStock.Click += new System.EventHandler(this.menuItem_DeleteStock_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Text = "-";
            // 
            // menuItemHotStocks
            // 
            this.menuItemHotStocks.Text = "";
            this.menuItemHotStocks.Click += new System.EventHandler(this.menuItemHotStocks_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // menuItem_PageOneStocks
            // 
            this.menuItem_PageOneStocks.Text = "";
            this.menuItem_PageOneStocks.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem_ExpressSettingsStocks
            // 
            this.menuItem_ExpressSettingsStocks.Text = "";
            this.menuItem_ExpressSettingsStocks.Click += new System.EventHandler(this.menuItem_ExpressSettings_Click);
            // 
            // menuItem_About
            // 
            this.menuItem_About.Text = "";
            this.menuItem_About.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuItem_HelpStocks
            // 
            this.menuItem_HelpStocks.Text = "";
            this.menuItem_HelpStocks.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // mainMenuAddEdit
            // 
            this.mainMenuAddEdit.MenuItems.Add(this.menuItem_SaveAddEditStock);
            this.mainMenuAddEdit.MenuItems.Add(this.menuItem_CancelAddEdit);
            // 
            // menuItem_SaveAddEditStock
            // 
            this.menuItem_SaveAddEditStock.Text = "";
            this.menuItem_SaveAddEditStock.Click += new System.EventHandler(this.menuItem_SaveAddEditStock_Click);
            // 
            // menuItem_CancelAddEdit
            // 
            this.menuItem_CancelAddEdit.Text = "";
            this.menuItem_CancelAddEdit.Click += new System.EventHandler(this.menuItem_CancelAddEdit_Click);
            // 
            // mainMenuStory
            // 
            this.mainMenuStory.MenuItems.Add(this.menuBack);
            this.mainMenuStory.MenuItems.Add(this.menuItem7);
            // 
            // menuBack
            // 
            this.menuBack.Text = "";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.MenuItems.Add(this.menuFullStory);
            this.menuItem7.MenuItems.Add(this.menuNewsImage);
            this.menuItem7.MenuItems.Add(this.menuEMailStory);
            this.menuItem7.MenuItems.Add(this.menuItem9);
            this.menuItem7.MenuItems.Add(this.menuPageOne2);
            this.menuItem7.Text = "";
            // 
            // menuFullStory
            // 
            this.menuFullStory.Text = "";
            this.menuFullStory.Click += new System.EventHandler(this.menuFullStory_Click);
            // 
            // menuNewsImage
            // 
            this.menuNewsImage.Text = "";
            this.menuNewsImage.Click += new System.EventHandler(this.menuNewsImage_Click);
            // 
            // menuEMailStory
            // 
            this.menuEMailStory.Text = "";
            this.menuEMailStory.Click += new System.EventHandler(this.menuEMailStory_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Text = "-";
            // 
            // menuPageOne2
            // 
            this.menuPageOne2.Text = "";
            this.menuPageOne2.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // mainMenuStock
            // 
            this.mainMenuStock.MenuItems.Add(this.menuItem5);
            this.mainMenuStock.MenuItems.Add(this.menuItem10);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "";
            this.menuItem5.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.MenuItems.Add(this.menuItem11);
            this.menuItem10.MenuItems.Add(this.menuItem12);
            this.menuItem10.MenuItems.Add(this.menuItem13);
            this.menuItem10.MenuItems.Add(this.menuItem14);
            this.menuItem10.MenuItems.Add(this.menuItem15);
            this.menuItem10.MenuItems.Add(this.menuItem16);
            this.menuItem10.MenuItems.Add(this.menuItem17);
            this.menuItem10.MenuItems.Add(this.menuItemCompanyNews);
            this.menuItem10.MenuItems.Add(this.menuItem18);
            this.menuItem10.MenuItems.Add(this.menuItem19);
            this.menuItem10.MenuItems.Add(this.menuItem20);
            this.menuItem10.MenuItems.Add(this.menuItem21);
            this.menuItem10.MenuItems.Add(this.menuItem22);
            this.menuItem10.MenuItems.Add(this.menuItem23);
            this.menuItem10.Text = "";
            // 
            // menuItem11
            // 
            this.menuItem11.Text = "";
            this.menuItem11.Click += new System.EventHandler(this.menuPurchase_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Text = "";
            this.menuItem12.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Text = "-";
            // 
            // menuItem14
            // 
            this.menuItem14.Text = "";
            this.menuItem14.Click += new System.EventHandler(this.menuItem_AddStock_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Text = "";
            this.menuItem15.Click += new System.EventHandler(this.menuItem_EditStock_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Text = "";
            this.menuItem16.Click += new System.EventHandler(this.menuItem_DeleteStock_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.Text = "-";
            // 
            // menuItemCompanyNews
            // 
            this.menuItemCompanyNews.Text = "";
            this.menuItemCompanyNews.Click += new System.EventHandler(this.menuItemCompanyNews_Click);
            // 
            // menuItem18
            // 
            this.menuItem18.Text = "";
            this.menuItem18.Click += new System.EventHandler(this.menuItemHotStocks_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Text = "-";
            // 
            // menuItem20
            // 
            this.menuItem20.Text = "";
            this.menuItem20.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Text = "";
            this.menuItem21.Click += new System.EventHandler(this.menuItem_ExpressSettings_Click);
            // 
            // menuItem22
            // 
            this.menuItem22.Text = "";
            this.menuItem22.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Text = "";
            this.menuItem23.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // mainMenuStoryList
            // 
            this.mainMenuStoryList.MenuItems.Add(this.menuItem24);
            this.mainMenuStoryList.MenuItems.Add(this.menuItem25);
            // 
            // menuItem24
            // 
            this.menuItem24.Text = "";
            this.menuItem24.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.MenuItems.Add(this.menuItem34);
            this.menuItem25.MenuItems.Add(this.menuItem26);
            this.menuItem25.MenuItems.Add(this.menuItem27);
            this.menuItem25.MenuItems.Add(this.menuItem28);
            this.menuItem25.MenuItems.Add(this.menuItem29);
            this.menuItem25.MenuItems.Add(this.menuItem30);
            this.menuItem25.MenuItems.Add(this.menuItem_ExpressSettings1);
            this.menuItem25.MenuItems.Add(this.menuItem_About1);
            this.menuItem25.MenuItems.Add(this.menuItem33);
            this.menuItem25.Text = "";
            // 
            // menuItem34
            // 
            this.menuItem34.Text = "";
            this.menuItem34.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuItem26
            // 
            this.menuItem26.Text = "";
            this.menuItem26.Click += new System.EventHandler(this.menuMoneySettings_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Text = "-";
            // 
            // menuItem28
            // 
            this.menuItem28.Text = "";
            this.menuItem28.Click += new System.EventHandler(this.menuMarkAllRead_Click);
            // 
            // menuItem29
            // 
            this.menuItem29.Text = "-";
            // 
            // menuItem30
            // 
            this.menuItem30.Text = "";
            this.menuItem30.Click += new System.EventHandler(this.menuPageOne_Click);
            // 
            // menuItem_ExpressSettings1
            // 
            this.menuItem_ExpressSettings1.Text = "";
            this.menuItem_ExpressSettings1.Click += new System.EventHandler(this.menuItem_ExpressSettings_Click);
            // 
            // menuItem_About1
            // 
            this.menuItem_About1.Text = "";
            this.menuItem_About1.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuItem33
            // 
            this.menuItem33.Text = "";
            this.menuItem33.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion

        #region Constructor helpers

        /// <summary>
        /// Builds every view once and docks it; after this, SetViewType only toggles visibility.
        /// Each list is linked to the handler that feeds it before it is added to the form.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it writes texts into the menu items created
            // there.
            this.LocalizeForm();

            this.HelpURL = @"stocks.htm";
            // Starts with every content view hidden and the command bar cleared; MainForm_Load
            // shows the first view.
            HideAll();

            Utility.ManagePurchaseMenuItem(menuPurchase, @"MONEY");

            this.EntryListHandler = new EntryListHandler();

            AEStock.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(AEStock);

            StockDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(StockDetail);

            StoryViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(StoryViewer);

            // The story list and its handler refer to each other: the handler is built over the
            // control and then installed as its data source.
            StoryListHandler = new PEXShared.Handler_Support.StoryListHandler(StoryList);
            StoryList.SupportRenderedListHandler = StoryListHandler;
            StoryList.Dock = System.Windows.Forms.DockStyle.Fill;
            StoryList.ListItemSelected += StoryList_ListItemSelected;
            this.Controls.Add(StoryList);

            EntryList.ListItemSelected += new ListItemSelected(this.EntryList_ListItemSelected);
            EntryList.Dock = System.Windows.Forms.DockStyle.Fill;
            EntryList.SupportRenderedListHandler = EntryListHandler;
            this.Controls.Add(EntryList);

            // Tap-and-hold and the popup menu exist only on Pocket PC. Elsewhere rlMenu stays null
            // and ShowMenu is never reached, because its only caller is the tap-and-hold handler
            // hooked up here.
            if ( Configuration.IsPocketPC )
            {
                StockList.ListItemTapNHold += new ListItemTapNHold(StockList_ListItemTapNHold);
                StockList.SupportTapNHold = true;

                rlMenu = new RenderedListControl();
                rlMenu.Visible = false;
                rlMenu.BorderStyle = BorderStyle.FixedSingle;
                rlMenu.ListItemSelected += rlMenu_ListItemSelected;
                rlMenu.MenuControl = true;
                this.Controls.Add(rlMenu);
            }

            StockList.Dock = System.Windows.Forms.DockStyle.Fill;
            StockListHandler = new Money.Handler_Support.StockListHandler(StockList);
            StockList.SupportRenderedListHandler = StockListHandler;
            StockList.ListItemSelected += new ListItemSelected(this.StockList_ListItemSelected);
            StockList.CustomFormClickedNC += new CustomFormClickedNC(StockList_CustomFormClickedNC);
            this.Controls.Add(StockList);

            // The Fill views are added before the Top and Bottom strips. WinForms docks the
            // last-added controls first, so the banners and command bar claim their edges and the
            // full-size views share the remaining area.
            IndiciesBanner.Dock = System.Windows.Forms.DockStyle.Top;
            IndiciesBanner.SupportTickerHandler = new Money.Handler_Support.StockTickerHandler();
            // Height of one bold text line plus a small scaled margin.
            IndiciesBanner.Height = Constants.FontBoldHeight + Configuration.ScaleY( 4 );
            IndiciesBanner.StartTicker();
            this.Controls.Add(IndiciesBanner);

            AdsBanner.EventTickerClicked += new EventTickerClicked(AdsBanner_EventTickerClicked);
            AdsBanner.EventTickerChanged += new EventTickerChanged(AdsBanner_EventTickerChanged);
            AdsBanner.Dock = System.Windows.Forms.DockStyle.Top;
            AdsBanner.Size = new System.Drawing.Size( 240, VerticalTickerControl.TickerHeight );
            this.Controls.Add(AdsBanner);

            CommandBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Controls.Add(CommandBar);
            CommandBar.CommandBarItemClicked += new CommandBarItemClicked(CommandBar_CommandBarItemClicked);

            InitializeTitleBarCommandBar(CommandBar, Strings.ExpressStocks);

            // Bottom marker of the history stack. When MainForm_Closing pops it, the form really
            // closes.
            this.CallStack.Push( Money.Forms.MainForm.ViewTypes.PageOne );
            Instance = this;
        }

        /// <summary>
        /// Marks the app active and, on the first activation only, announces the form to the common
        /// service.
        /// </summary>
        private void MainForm_Activated(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = true;

            if ( !bChannelReady )
            {
                bChannelReady = true;
                IProvideCommonService commonSrv = Utility.CommonService;
                if ( commonSrv != null )
                {
                    commonSrv.ChannelFormReady( @"MONEY", this );
                }
            }
        }

        /// <summary>
        /// Marks the app inactive and ends any in-place edit in the focused rendered control, so no
        /// edit stays open while another window has focus.
        /// </summary>
        private void MainForm_Deactivate(object sender, System.EventArgs e)
        {
            Configuration.IsAppActive = false;

            RenderedControl rc = this.ActiveControl as RenderedControl;
            if ( rc != null )
            {
                rc.EndEditMode();
            }
        }

        /// <summary>
        /// Sets every menu text from the string tables. It runs from the constructor and again
        /// whenever the locale changes, so every visible text has to be assigned here rather than
        /// in InitializeComponent. Separators keep their '-' text.
        /// </summary>
        private void LocalizeForm()
        {
            menuUpdate.Text = SharedStrings.Update;

            menuMainPageOne.Text = SharedStrings.Menu;
            menuMoneySettings.Text = Strings.StocksSettings;
            menuMarkAllRead.Text = SharedStrings.MarkAllRead;
            menuPageOne.Text = SharedStrings.PageOne;
            menuItem_ExpressSettings.Text = SharedStrings.ExpressSettings;
            menuAbout.Text = SharedStrings.AboutExpress;
            menuItemHelp.Text = SharedStrings.Help;

            menuItem_UpdateStocks.Text = SharedStrings.Update;

            menuItem3.Text = SharedStrings.Menu;
            menuPurchase.Text = SharedStrings.Purchase;
            menuItemBack_Stocks.Text = SharedStrings.Back;
            menuItem_AddStock.Text = Strings.AddSymbol;
            menuItem_EditStock.Text = Strings.EditSymbol;
            menuItem_DeleteStock.Text = Strings.DeleteSymbol;
            menuItemHotStocks.Text = Strings.HotStocks;
            menuItem_PageOneStocks.Text = SharedStrings.PageOne;
            menuItem_ExpressSettingsStocks.Text = SharedStrings.ExpressSettings;
            menuItem_About.Text = SharedStrings.AboutExpress;
            menuItem_HelpStocks.Text = SharedStrings.Help;

            menuItem_SaveAddEditStock.Text = SharedStrings.Done;
            menuItem_CancelAddEdit.Text = SharedStrings.Cancel;

            menuBack.Text = SharedStrings.Back;

            menuItem7.Text = SharedStrings.Menu;
            menuFullStory.Text = SharedStrings.FullStory;
            menuNewsImage.Text = SharedStrings.NewsImage;
            menuEMailStory.Text = SharedStrings.EMailStory;
            menuPageOne2.Text = SharedStrings.PageOne;

            menuItem5.Text = SharedStrings.Update;

            menuItem10.Text = SharedStrings.Menu;
            menuItem11.Text = SharedStrings.Purchase;
            menuItem12.Text = SharedStrings.Back;
            menuItem14.Text = Strings.AddSymbol;
            menuItem15.Text = Strings.EditSymbol;
            menuItem16.Text = Strings.DeleteSymbol;
            menuItemCompanyNews.Text = Strings.CompanyNews;
            menuItem18.Text = Strings.HotStocks;
            menuItem20.Text = SharedStrings.PageOne;
            menuItem21.Text = SharedStrings.ExpressSettings;
            menuItem22.Text = SharedStrings.AboutExpress;
            menuItem23.Text = SharedStrings.Help;

            menuItem24.Text = SharedStrings.Update;

            menuItem25.Text = SharedStrings.Menu;
            menuItem26.Text = Strings.StocksSettings;
            menuItem28.Text = SharedStrings.MarkAllRead;
            menuItem30.Text = SharedStrings.PageOne;
            menuItem_ExpressSettings1.Text = SharedStrings.ExpressSettings;
            menuItem_About1.Text = SharedStrings.AboutExpress;
            menuItem33.Text = SharedStrings.Help;
            menuItem34.Text = SharedStrings.Back;
        }

        /// <summary>
        /// Handler for the ad cache's refresh event. Invoke runs the parameterless overload on the
        /// thread that owns the form, whichever thread raised the event, and waits for it to
        /// finish.
        /// </summary>
        private void Instance_AdsRefreshed(object sender)
        {
            logger.info("Money.Instance_AdsRefreshed");
            this.Invoke(new Task(Instance_AdsRefreshed));
        }

        /// <summary>
        /// Refreshes the entry list's ad and rebuilds the banner, showing it if there are ads to
        /// display.
        /// </summary>
        private void Instance_AdsRefreshed()
        {
            this.EntryListHandler.RefreshAd();
            this.UpdateAdBanner(true);
        }

        private void BaseStrings_LocaleChanged()
        {
            logger.info("Money.BaseStrings_LocaleChanged");
            LocalizeForm();
        }

        /// <summary>
        /// Picks the first view, fills the category list, shows the banners and subscribes to the
        /// ad and locale events that MainForm_Closing later unsubscribes.
        /// </summary>
        private void MainForm_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            // A stock passed in through Properties under 'InitialStock' only decides the starting
            // view; the item itself is not used further.
            PEXShared.Data.StockItem item = (Properties.ContainsKey("InitialStock")) ? Properties["InitialStock"] as PEXShared.Data.StockItem : null;

            #region set category list
            CategoryList.Add( new CategoryItem( Strings.CompanyNews, @"ExpressResources.Money.marketnews_large.png", @"ExpressResources.Money.marketnews_small.png", @"COMPANY" ) );
            CategoryList.Add( new CategoryItem( Strings.MarketNews, @"ExpressResources.Money.marketnews_large.png", @"ExpressResources.Money.marketnews_small.png", @"MARKETS" ) );
            CategoryList.Add( new CategoryItem( Strings.BusinessNews, @"ExpressResources.Money.business_large.png", @"ExpressResources.Money.business_small.png", @"BUSINESS" ) );
            CategoryList.Add( new CategoryItem( Strings.ScottBurnsNews, @"ExpressResources.Money.scottburns_large.png", @"ExpressResources.Money.scottburns_small.png", @"BURNS" ) );
            CategoryList.Add( new CategoryItem( Strings.HotStocks, @"ExpressResources.Money.marketnews_large.png", @"ExpressResources.Money.hotstocks_small.png", @"HS" ) );
            #endregion

            // Opening with a stock starts in the stock list, but only if the channel may launch;
            // otherwise the form stays on ENTRY. No history is pushed, so Back from that start
            // pops the PageOne marker and closes the form.
            if ( item != null )
            {
                if ( ChannelManagement.CanLaunch(@"MONEY") )
                {
                    this.ViewType = Money.Forms.MainForm.ViewTypes.STOCK_MAIN;
                }
                item = null;
            }

            IndiciesBanner.Visible = true;
            this.UpdateAdBanner( true );
            // First display. It calls SetViewType rather than vType, so nothing is pushed.
            this.SetViewType( this.ViewType );

            ChannelManagement.TrackAction( @"MONEY", @"OPEN_CHANNEL" );
            AdvertisingCache.Instance.AdsRefreshed += Instance_AdsRefreshed;
            BaseStrings.LocaleChanged += BaseStrings_LocaleChanged;
            Utility.AddMenuHack(this);
            this.UpdateEnabledMenuItems();
        }

        /// <summary>
        /// Switching to ENTRY first makes MainForm_Closing take its closing branch instead of
        /// popping history. The form therefore closes from any view unless a download is running.
        /// </summary>
        public override void CloseEx()
        {
            SetViewType(Money.Forms.MainForm.ViewTypes.ENTRY);
            base.CloseEx();
        }

        #endregion

        /// <summary>
        /// Back and close share this path. From ENTRY, PageOne or Extras the form closes unless a
        /// download is running. From any other view one entry is popped: a real view is shown and
        /// the close is cancelled, while the PageOne marker lets the close go ahead. Example: ENTRY
        /// to STOCK_MAIN to STOCK_DETAIL leaves [PageOne, ENTRY, STOCK_MAIN]. Back shows
        /// STOCK_MAIN, Back again shows ENTRY, and a third Back closes the form.
        /// </summary>
        private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool bDoCleanup = true;

            switch ( this.ViewType )
            {
                case Money.Forms.MainForm.ViewTypes.ENTRY:
                case Money.Forms.MainForm.ViewTypes.PageOne:
                case Money.Forms.MainForm.ViewTypes.Extras:
                    // A running download keeps the form open, and cleanup is skipped, so nothing
                    // is saved or unsubscribed while the download runs.
                    if ( ProxyControl != null )
                    {
                        e.Cancel = true;
                        bDoCleanup = false;
                    }
                    break; // let it close

                default:
                    // Only this branch pops; ENTRY, PageOne and Extras never touch the stack.
                    Money.Forms.MainForm.ViewTypes vtExit = CallStack.Pop();
                    if ( vtExit != Money.Forms.MainForm.ViewTypes.PageOne )
                    {
                        if ( vtExit == Money.Forms.MainForm.ViewTypes.PORTFOLIO_LIST )
                        {
                            // Streaming in the portfolio cache is stopped when the view being
                            // returned to is PORTFOLIO_LIST.
                            PortfolioCache.Instance.StopStreaming();
                        }
                        SetViewType( vtExit );
                        e.Cancel = true;
                        bDoCleanup = false;
                    }
                    break;
            }

            // Cleanup runs only when the form really closes. The common service is told, the ad
            // ticker stops, the subscriptions made in MainForm_Load are removed, and each cache is
            // saved.
            if ( bDoCleanup )
            {
                IProvideCommonService commonSrv = Utility.CommonService;
                if ( commonSrv != null && bChannelReady )
                {
                    commonSrv.ChannelFormClosing( this );
                }

                #region app / expess specific cleanup

                this.AdsBanner.Stop();
                AdvertisingCache.Instance.AdsRefreshed -= Instance_AdsRefreshed;
                BaseStrings.LocaleChanged -= BaseStrings_LocaleChanged;

                ChannelManagement.SaveToCache();
                AdvertisingCache.SaveToCache();
                NewsItemsCache.SaveToCache();
                CompanyNewsCache.SaveToCache();
                MoneySettings.SaveToCache();
                #endregion
            }
        }

        /// <summary>
        /// Sends arrow keys to the focused control first. Only when that control cannot move
        /// further does focus jump between three zones: the ad banner at the top, the current
        /// view's content, and the command bar at the bottom. Up and Left head towards the banner,
        /// Down and Right towards the command bar, and Left and Right also close the popup menu.
        /// Return runs the focused control's Action, and every other key is passed to it.
        /// </summary>
        private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ( e.KeyCode == System.Windows.Forms.Keys.Up )
            {
                bool moved = this.ActiveControl.MoveUp();
                if ( !moved )
                {
                    if ( this.ActiveControl == CommandBar )
                    {
                        // Leaving the command bar upwards goes back to the current view's content,
                        // not straight to the banner.
                        SetActiveControlByViewType( false );
                        return;
                    }
                    if ( this.ActiveControl != AdsBanner && AdsBanner.Visible )
                    {
                        this.ActiveControl = AdsBanner;
                        return;
                    }
                }
            }
            else if ( e.KeyCode == System.Windows.Forms.Keys.Down )
            {
                bool moved = this.ActiveControl.MoveDown();
                if ( !moved )
                {
                    if ( this.ActiveControl == AdsBanner )
                    {
                        // Leaving the banner downwards lands on the current view's content before
                        // the command bar.
                        SetActiveControlByViewType( true );
                        return;
                    }
                    if ( this.ActiveControl != CommandBar && CommandBar.Visible )
                    {
                        this.ActiveControl = CommandBar;
                        return;
                    }
                }
            }
            else if ( e.KeyCode == System.Windows.Forms.Keys.Left )
            {
                if ( !this.ActiveControl.MoveLeft( false ) )
                {
                    if ( this.ActiveControl == CommandBar )
                    {
                        SetActiveControlByViewType( false );
                        return;
                    }
                    if ( this.ActiveControl == rlMenu )
                    {
                        CloseMenu();
                        return;
                    }
                    if ( this.ActiveControl != AdsBanner && AdsBanner.Visible )
                    {
                        this.ActiveControl = AdsBanner;
                        return;
                    }
                }
            }
            else if ( e.KeyCode == System.Windows.Forms.Keys.Right )
            {
                if ( !this.ActiveControl.MoveRight( false ) )
                {
                    if ( this.ActiveControl == AdsBanner )
                    {
                        SetActiveControlByViewType( true );
                        return;
                    }
                    if ( this.ActiveControl == rlMenu )
                    {
                        CloseMenu();
                        return;
                    }
                    if ( this.ActiveControl != CommandBar && CommandBar.Visible )
                    {
                        this.ActiveControl = CommandBar;
                        return;
                    }
                }
            }
            else if ( e.KeyCode == System.Windows.Forms.Keys.Return )
            {
                this.ActiveControl.Action();
            }
            else
            {
                this.ActiveControl.HandleKey( e );
            }
        }

        private void EntryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            // List items carry their key as a string. A non-string item gives null, which matches
            // no case and falls to default.
            string key = e.Item as string;
            switch ( key )
            {
                case @"STOCKS":
                case @"QUOTES":
                case @"PORTFOLIO":
                    {
                        bool bCanLaunch = true;
                        bCanLaunch = ChannelManagement.CanLaunch(@"MONEY");
                        // Activate runs whether or not the launch is allowed.
                        this.Activate();

                        if ( bCanLaunch )
                        {
                            // When quotes are stale, an update targeting STOCK_MAIN starts first
                            // and the navigation below still runs at once. For 'STOCKS' the view
                            // is already STOCK_MAIN when the download completes, so completion
                            // rebuilds it with SetViewType instead of pushing it a second time.
                            if (MoneySettings.Instance.StocksNeedUpdate)
                            {
                                this.HandleUpdate( Money.Forms.MainForm.ViewTypes.STOCK_MAIN );
                            }

                            if ( key.Equals( @"PORTFOLIO" ) )
                            {
                                this.vType = Money.Forms.MainForm.ViewTypes.PORTFOLIO_LIST;
                            }
                            else
                            {
                                this.vType = Money.Forms.MainForm.ViewTypes.STOCK_MAIN;
                            }
                        }
                        break;
                    }

                case @"MARKETS":
                case @"BUSINESS":
                case @"BURNS":
                    this.ShowNewsCategory( key );
                    break;

                default:
                    this.Activate();
                    break;
            }
        }


        /// <summary>
        /// Only valid symbols open. For a symbol without data the user is asked whether to update,
        /// and the method returns either way. A Yes starts an update targeting STOCK_DETAIL; the
        /// completion handler then opens the detail view for the list's selected item, not this
        /// one.
        /// </summary>
        private void StockList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            PEXShared.Data.StockItem item = e.Item as PEXShared.Data.StockItem;
            if ( item != null && item.IsValidSymbol )
            {
                if ( !item.HasData() )
                {
                    // The prompt comes from a format string with the symbol filled in.
                    string query = string.Format(Strings.UpdateNowFormat, item.Symbol);
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(query, string.Empty, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if ( result == System.Windows.Forms.DialogResult.Yes )
                    {
                        this.HandleUpdate( Money.Forms.MainForm.ViewTypes.STOCK_DETAIL );
                    }
                    return;
                }

                StockDetail.Item = item;
                this.vType = Money.Forms.MainForm.ViewTypes.STOCK_DETAIL;
            }
        }

        /// <summary>
        /// Ignored while a download runs; otherwise it shows the Edit/Delete popup at the press
        /// point when the press hit an item.
        /// </summary>
        private void StockList_ListItemTapNHold(object sender, RenderedListEventArgs e)
        {
            if ( ProxyControl != null )
            {
                return;
            }

            if ( e.Item != null )
            {
                ShowMenu( e.pt );
            }
        }

        private void StockList_CustomFormClickedNC( object sender )
        {
            CloseMenu();
        }

        /// <summary>
        /// Counts a unique open only for stories not yet read. It then copies the list's category
        /// and the story into StoryHandler before showing STORY_DETAIL, where ManageStoryViewerMenu
        /// reads them.
        /// </summary>
        private void StoryList_ListItemSelected(object sender, RenderedListEventArgs e)
        {
            NewsItem item = e.Item as NewsItem;
            if ( item != null )
            {
                if ( !item.ReadStory )
                {
                    ChannelManagement.TrackAction( @"MONEY", @"OPEN_UNIQUE_" + item.Category );
                }
                this.StoryHandler.Category = this.StoryListHandler.CategoryItem;
                this.StoryHandler.Story = item;
                this.vType = Money.Forms.MainForm.ViewTypes.STORY_DETAIL;
            }
        }

        /// <summary>
        /// Puts focus on the content control of the current view. The key handler calls it when
        /// focus leaves the banner or command bar. Views without a case, such as the portfolio
        /// ones, keep the current focus.
        /// </summary>
        public void SetActiveControlByViewType( bool bStart )
        {
            switch ( this.ViewType )
            {
                case Money.Forms.MainForm.ViewTypes.ENTRY:
                    this.ActiveControl = EntryList;
                    break;
                case Money.Forms.MainForm.ViewTypes.STOCK_MAIN:
                    this.ActiveControl = StockList;
                    break;
                case Money.Forms.MainForm.ViewTypes.STOCK_ADDSYMBOL:
                case Money.Forms.MainForm.ViewTypes.STOCK_EDITSYMBOL:
                case Money.Forms.MainForm.ViewTypes.STOCK_CHARTSYMBOL:
                    this.ActiveControl = AEStock.rcEditStock;
                    break;
                case Money.Forms.MainForm.ViewTypes.STOCK_DETAIL:
                    this.ActiveControl = StockDetail;
                    break;
                case Money.Forms.MainForm.ViewTypes.STORY_LIST:
                    this.ActiveControl = StoryList;
                    break;
                case Money.Forms.MainForm.ViewTypes.STORY_DETAIL:
                case Money.Forms.MainForm.ViewTypes.STOCK_CHART:
                case Money.Forms.MainForm.ViewTypes.STOCK_CHARTLIST:
                    this.ActiveControl = this.StoryViewer;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Rebuilds the screen for one view. HideAll clears everything, then the branch for the new
        /// view installs its main menu, adds its command bar items, and focuses and shows its
        /// control. Command bar visibility follows ExpressSettings.ShowToolbar each time. A value
        /// without a branch, such as the portfolio ones, leaves the content area empty and the
        /// previous main menu in place. CallStack is not touched; callers that want history use
        /// vType.
        /// </summary>
        private void SetViewType( Money.Forms.MainForm.ViewTypes NewLocation )
        {
            string title = string.Empty;
            HideAll();

            IndiciesBanner.Visible = true;
            // The ad banner is visible only while it holds messages; UpdateAdBanner decides
            // whether it gets any.
            AdsBanner.Visible = (AdsBanner.MessagesExist);
            this.UpdateEnabledMenuItems();

            // Assigned after HideAll and the menu refresh, so the branches below and later
            // handlers see the new view.
            this.ViewType = NewLocation;

            if ( NewLocation == Money.Forms.MainForm.ViewTypes.ENTRY )
            {
                SetMainMenu( mainMenuMoney );
                title = Strings.ExpressStocks;

                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.PageOne, CMDBAR_PAGEONE ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Update, CMDBAR_UPDATE ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Settings, CMDBAR_SETTINGS ) );
                CommandBar.Visible = ExpressSettings.ShowToolbar;

                // Each visit to the entry view counts one impression of its ad.
                this.EntryListHandler.CountAdImpression();
                this.ActiveControl = this.EntryList;
                EntryList.Visible = true;
            }
            else if ( NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_MAIN )
            {
                SetMainMenu( mainMenuStocks );
                title = Strings.ExpressPortfolio;
                // Each visit to the stock list is recorded as a portfolio open.
                ChannelManagement.TrackAction( @"MONEY", @"OPEN_PORTFOLIO" );

                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Update, CMDBAR_UPDATE ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.New, CMDBAR_NEWSTOCK ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( Strings.Hot, CMDBAR_HOTSTOCKS ) );
                CommandBar.Visible = ExpressSettings.ShowToolbar;

                this.ActiveControl = this.StockList;
                StockList.Visible = true;
            }
            else if ( NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_ADDSYMBOL ||
                      NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_EDITSYMBOL ||
                      NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_CHARTSYMBOL )
            {
                SetMainMenu( mainMenuAddEdit );
                // Edit loads the list's selected stock and Add clears the editor.
                // STOCK_CHARTSYMBOL keeps whatever item the editor already has and gets no command
                // bar items.
                if ( NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_EDITSYMBOL )
                {
                    this.AEStock.EditItem = StockListHandler.GetSelectedItem() as PEXShared.Data.StockItem;
                }
                else if ( NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_ADDSYMBOL )
                {
                    this.AEStock.EditItem = null;
                }
                if ( NewLocation != Money.Forms.MainForm.ViewTypes.STOCK_CHARTSYMBOL )
                {
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Save, CMDBAR_SAVE ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( Strings.AddAnother, CMDBAR_ADDANOTHER ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Cancel, CMDBAR_BACK ) );
                    CommandBar.Visible = ExpressSettings.ShowToolbar;
                }
                this.ActiveControl = AEStock.rcEditStock;
                AEStock.Visible = true;
            }
            else if ( NewLocation == Money.Forms.MainForm.ViewTypes.STOCK_DETAIL )
            {
                SetMainMenu( mainMenuStock );

                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Update, CMDBAR_UPDATE ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( Strings.News, CMDBAR_NEWS ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.PageOne, CMDBAR_PAGEONE ) );
                CommandBar.Visible = ExpressSettings.ShowToolbar;

                this.ActiveControl = StockDetail;
                StockDetail.Visible = true;
            }
            else if ( NewLocation == Money.Forms.MainForm.ViewTypes.STORY_LIST )
            {
                SetMainMenu( mainMenuStoryList );

                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Update, CMDBAR_UPDATE ) );
                CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.PageOne, CMDBAR_PAGEONE ) );
                CommandBar.Visible = ExpressSettings.ShowToolbar;

                this.ActiveControl = StoryList;
                StoryList.Visible = true;
            }
            else if ( NewLocation == Money.Forms.MainForm.ViewTypes.STORY_DETAIL )
            {
                SetMainMenu( mainMenuStory );
                // The story view's command bar depends on the story, so ManageStoryViewerMenu
                // fills it instead of fixed items here.
                ManageStoryViewerMenu();

                this.StoryViewer.SupportStoryViewer = StoryHandler;
                this.ActiveControl = this.StoryViewer;
                this.StoryViewer.Visible = true;
            }

            // Only ENTRY and STOCK_MAIN set a title. Other views keep the current one, such as the
            // category title set by ShowNewsCategory.
            if ( title != string.Empty )
            {
                this.Text = title;
            }
        }

        /// <summary>
        /// Picks the command bar items from two flags of the current story. Summary offers Full and
        /// enables the Full Story menu item; HasImage equal to 'Y' offers Image and enables News
        /// Image. Summary with image gives Back, Full, Mail, Image. Summary alone gives Back, Full,
        /// Mail, Page One. Image alone gives Back, Mail, Image, Page One. Neither gives Back, Mail,
        /// Page One.
        /// </summary>
        private void ManageStoryViewerMenu()
        {
            CommandBar.Clear();
            if ( this.StoryHandler.Story.Summary )
            {
                if ( this.StoryHandler.Story.HasImage == 'Y' )
                {
                    menuFullStory.Enabled = true;
                    menuNewsImage.Enabled = true;
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Full, CMDBAR_FULLSTORY ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Mail, CMDBAR_MAILSTORY ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Image, CMDBAR_GETIMAGE ) );
                }
                else
                {
                    menuFullStory.Enabled = true;
                    menuNewsImage.Enabled = false;
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Full, CMDBAR_FULLSTORY ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Mail, CMDBAR_MAILSTORY ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.PageOne, CMDBAR_PAGEONE ) );
                }
            }
            else
            {
                menuFullStory.Enabled = false;
                if ( this.StoryHandler.Story.HasImage == 'Y' )
                {
                    menuNewsImage.Enabled = true;
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Mail, CMDBAR_MAILSTORY ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Image, CMDBAR_GETIMAGE ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.PageOne, CMDBAR_PAGEONE ) );
                }
                else
                {
                    menuNewsImage.Enabled = false;
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Back, CMDBAR_BACK ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.Mail, CMDBAR_MAILSTORY ) );
                    CommandBar.AddItem( new TuxedoCommandBarItem( SharedStrings.PageOne, CMDBAR_PAGEONE ) );
                }
            }
            CommandBar.Visible = ExpressSettings.ShowToolbar;
        }

        private void UpdateEnabledMenuItems()
        {
            // Edit and Delete Symbol in the stocks menu are enabled only while at least one stock
            // is saved.
            bool bHasStocks = (MoneySettings.Instance.Items.Count > 0);

            this.menuItem_DeleteStock.Enabled = bHasStocks;
            this.menuItem_EditStock.Enabled = bHasStocks;
        }

        /// <summary>
        /// Hides every content view and empties the command bar. It leaves the banners, rlMenu and
        /// any progress control alone, which is why a download's progress control stays on screen
        /// across SetViewType calls.
        /// </summary>
        private void HideAll()
        {
            this.EntryList.Visible = false;
            this.StockList.Visible = false;
            this.StoryList.Visible = false;
            this.StoryViewer.Visible = false;
            this.StockDetail.Visible = false;
            this.AEStock.Visible = false;
            this.CommandBar.Visible = false;
            this.CommandBar.Clear();
        }

        /// <summary>
        /// Focus moves to the command bar first, so keyboard navigation continues from there. Each
        /// ID then runs the same handler as its menu item. Add Another saves and stays in the
        /// editor with focus back in its edit control, while Save also closes, returning to the
        /// previous view.
        /// </summary>
        private void CommandBar_CommandBarItemClicked(object sender, TuxedoCommandBarEventArgs e)
        {
            if ( this.ActiveControl != CommandBar )
            {
                this.ActiveControl = CommandBar;
            }
            switch ( e.Item.ID )
            {
                case CMDBAR_PAGEONE:
                    this.menuPageOne_Click( this, null );
                    break;

                case CMDBAR_UPDATE:
                    this.menuUpdate_Click( this, null );
                    break;

                case CMDBAR_SETTINGS:
                    this.menuMoneySettings_Click( this, null );
                    break;

                case CMDBAR_BACK:
                    this.menuBack_Click( this, null );
                    break;

                case CMDBAR_FULLSTORY:
                    this.menuFullStory_Click( this, null );
                    break;

                case CMDBAR_MAILSTORY:
                    this.menuEMailStory_Click( this, null );
                    break;

                case CMDBAR_GETIMAGE:
                    this.menuNewsImage_Click( this, null );
                    break;

                case CMDBAR_NEWSTOCK:
                    this.vType = Money.Forms.MainForm.ViewTypes.STOCK_ADDSYMBOL;
                    break;

                case CMDBAR_HOTSTOCKS:
                    this.menuItemHotStocks_Click( this, null );
                    break;

                case CMDBAR_SAVE:
                    this.menuItem_SaveAddEditStock_Click( this, null );
                    break;

                case CMDBAR_ADDANOTHER:
                    if ( HandleSaveStock() )
                    {
                        this.ActiveControl = this.AEStock.rcEditStock;
                    }
                    break;

                case CMDBAR_NEWS:
                    this.menuItemCompanyNews_Click(this, null);
                    break;
            }
        }

        /// <summary>
        /// Validates the editor, saves, and re-sorts the saved stocks by symbol. When validation
        /// fails it returns false without saving, and the editor stays open.
        /// </summary>
        private bool HandleSaveStock()
        {
            if ( AEStock.Validate( true ) )
            {
                AEStock.Save();
                MoneySettings.Instance.Items.Sort( CompareSymbolsByName );
                return true;
            }
            return false;
        }

        #region Popup handling

        /// <summary>
        /// Sizes and places the Edit/Delete popup next to the press. The width comes from the
        /// Delete text plus a scaled margin, and the height from the handler's total plus a scaled
        /// 2. The top is moved up to stay clear of the command bar and never goes above 0, and the
        /// left edge is kept inside the client area. Example with unscaled values: list top 40,
        /// press at y 200, menu height 50, command bar top 260. Since 240 + 50 &gt; 260, the top
        /// becomes 260 - 50 - 2 = 208.
        /// </summary>
        private void ShowMenu( Point pt )
        {
            PopupMenuHandler pmh = new PopupMenuHandler();

            bool bScroll = false;

            int iWidth = 0;
            // A throwaway control supplies a Graphics for measuring text; both are disposed before
            // the menu is shown.
            using ( System.Windows.Forms.Control control = new System.Windows.Forms.Control() )
            {
                Graphics g = control.CreateGraphics();
                SizeF szWidth = g.MeasureString( Strings.DeleteSymbol, Constants.FontNormal );
                iWidth = (int) szWidth.Width + Configuration.ScaleX( 10 );

                // Order matters: rlMenu_ListItemSelected treats index 0 as Edit and index 1 as
                // Delete.
                pmh.AddItem( Strings.EditSymbol );
                pmh.AddItem( Strings.DeleteSymbol );
                g.Dispose();
            }

            int iHeight = pmh.GetTotalHeight() + Configuration.ScaleY( 2 );

            int iTop = this.StockList.Location.Y + pt.Y;
            if ( iTop + iHeight > CommandBar.Top )
            {
                iTop = CommandBar.Top - iHeight - Configuration.ScaleY( 2 );
            }
            if ( iTop < 0 )
            {
                iTop = 0;
            }

            int iLeft = pt.X;
            if ( iLeft < this.ClientRectangle.X )
            {
                iLeft = this.ClientRectangle.X;
            }
            if ( iLeft + iWidth > this.ClientRectangle.Width )
            {
                iLeft = this.ClientRectangle.Right - iWidth - Configuration.ScaleX( 4 );
            }

            pmh.DrawItemSeparators = false;
            this.rlMenu.Location = new Point( iLeft, iTop );
            this.rlMenu.SupportRenderedListHandler = pmh;
            this.rlMenu.Size = new Size( iWidth, iHeight );
            this.rlMenu.AutoScroll = bScroll;
            this.rlMenu.SupportScrolling = bScroll;
            this.ActiveControl = this.rlMenu;
            this.rlMenu.Show();
            this.Invalidate();
        }

        /// <summary>
        /// Returns focus to the stock list before hiding the popup, so focus does not stay on a
        /// hidden control.
        /// </summary>
        private void CloseMenu()
        {
            this.ActiveControl = this.StockList;
            this.rlMenu.Visible = false;
        }

        /// <summary>
        /// String comparison of symbols, used by HandleSaveStock to keep saved stocks ordered by
        /// symbol.
        /// </summary>
        private int CompareSymbolsByName(PEXShared.Data.StockItem item1, PEXShared.Data.StockItem item2)
        {
            return item1.Symbol.CompareTo(item2.Symbol);
        }
        #endregion

        public void SetActiveControl(ISupportTabbing control)
        {
            this.ActiveControl = control;
        }

        /// <summary>
        /// Opens a category's story list, or offers a download when it holds no stories. For
        /// 'COMPANY' the cached stories of the selected stock are added here; other categories rely
        /// on what the handler holds once CategoryItem is set. A non-empty list records the open
        /// and pushes STORY_LIST. An empty list does nothing while a download runs.
        /// </summary>
        public void ShowNewsCategory(string catID)
        {
            StoryListHandler.CategoryItem = CategoryItemFromID(catID);
            // The title is set here because SetViewType sets none for STORY_LIST.
            this.Text = StoryListHandler.CategoryItem.CategoryTitle;

            if ( catID.Equals(@"COMPANY") )
            {
                PEXShared.Data.StockItem item = StockListHandler.GetSelectedItem() as PEXShared.Data.StockItem;
                List<NewsItem> newsItems = CompanyNewsCache.Instance.LoadCompanyNewsStories(item.Symbol);

                foreach ( NewsItem news in newsItems )
                {
                    StoryListHandler.AddItem(news);
                }
            }

            if ( StoryListHandler.GetNumItems() == 0 )
            {
                if ( this.ProxyControl != null )
                {
                    return;
                }

                DialogResult update = DialogResult.Yes;
                // Company news skips the question and downloads straight away; other categories
                // ask first.
                if ( !catID.Equals(@"COMPANY") )
                {
                    update = System.Windows.Forms.MessageBox.Show(Strings.NoStoriesExist, SharedStrings.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                }

                if ( update == DialogResult.Yes )
                {
                    this.HandleUpdate(Money.Forms.MainForm.ViewTypes.STORY_LIST );
                }
            }
            else
            {
                // The open is recorded per category ID.
                ChannelManagement.TrackAction( @"MONEY", @"OPEN_CATEGORY_" + catID );
                this.vType = Money.Forms.MainForm.ViewTypes.STORY_LIST;
            }
        }

        /// <summary>
        /// Shows an already-downloaded image in a modal viewer and reactivates this form
        /// afterwards. It does nothing when the story or its image is missing.
        /// </summary>
        protected void ShowNewsImage(NewsItem item)
        {
            if ( item != null && item.NewsImage != null )
            {
                ImageViewerForm ivf = new ImageViewerForm(this);
                ivf.Image = item.NewsImage;
                ivf.ShowDialog();
                ivf.Dispose();
                this.Activate();
            }
        }

        /// <summary>
        /// Linear search by CategoryID; returns the first match or null.
        /// </summary>
        protected CategoryItem CategoryItemFromID( string ID )
        {
            for ( int index = 0; index < this.CategoryList.Count; index++ )
            {
                if ( this.CategoryList[index].CategoryID.Equals(ID) )
                {
                    return this.CategoryList[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Requests the full text of the current story. The progress control docked at the bottom
        /// becomes ProxyControl, which blocks other downloads until
        /// ProxyControl_ProxyRequestCompleted_FullStory removes it. SetViewType then redraws the
        /// current view above it.
        /// </summary>
        protected void GetFullStory()
        {
            if ( ProxyControl != null )
            {
                return;
            }

            Money.Forms.MainForm.ViewTypes vt = CallStack.Pop();
            CallStack.Push( vt );

            NewsProxyServer proxyServer = new NewsProxyServer();
            proxyServer.FullStoryItem = StoryHandler.Story;

            this.HideAll();
            this.ProxyControl = new ProxyServerProgressControl( this, proxyServer );
            if ( null != ProxyControl )
            {
                ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted( ProxyControl_ProxyRequestCompleted_FullStory );
                ProxyControl.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.Controls.Add( ProxyControl );
            }
            SetViewType( this.ViewType );
        }

        /// <summary>
        /// Builds one download for the given view and shows its progress. ENTRY fetches indices,
        /// hot stocks and both news feeds, plus quotes when updates are allowed and stocks exist.
        /// STOCK_MAIN and STOCK_DETAIL fetch the same without the news. Any other view except
        /// STORY_LIST adds nothing, and then nothing happens. The view is kept in
        /// ViewTypeOnComplete for the completion handler.
        /// </summary>
        private void HandleUpdate( Money.Forms.MainForm.ViewTypes vt )
        {
            if ( ProxyControl != null )
            {
                return;
            }
            SupercallProxyServer proxyServer = new SupercallProxyServer();
            if ( proxyServer == null )
            {
                return;
            }
            string scCat = string.Empty;
            switch ( vt )
            {
                case Money.Forms.MainForm.ViewTypes.ENTRY:
                    if ( ChannelManagement.CanUpdate( @"MONEY" ) && MoneySettings.Instance.Items.Count > 0 )
                    {
                        proxyServer.Items.Add( new SupercallMoneyStocks() );
                    }
                    proxyServer.Items.Add( new SupercallMoneyIndicies() );
                    proxyServer.Items.Add( new SupercallMoneyHotStocks() );
                    proxyServer.Items.Add( new SupercallMoneyAPNews() );
                    proxyServer.Items.Add( new SupercallMoneyUClickNews() );
                    break;

                case Money.Forms.MainForm.ViewTypes.STORY_LIST:
                    scCat = StoryListHandler.CategoryID;
                    break;

                case Money.Forms.MainForm.ViewTypes.STOCK_MAIN:
                case Money.Forms.MainForm.ViewTypes.STOCK_DETAIL:

                    if ( ChannelManagement.CanUpdate(@"MONEY") && MoneySettings.Instance.Items.Count > 0 )
                    {
                        proxyServer.Items.Add( new SupercallMoneyStocks() );
                    }
                    proxyServer.Items.Add( new SupercallMoneyIndicies() );
                    proxyServer.Items.Add( new SupercallMoneyHotStocks() );
                    break;
            }
            // scCat stays empty unless vt is STORY_LIST, so this switch adds items only for story
            // lists. Example: updating the 'BURNS' list sends AP news, UClick news and hot stocks,
            // while 'COMPANY' sends company news for all saved symbols.
            switch ( scCat )
            {
                case @"MARKETS":
                case @"BUSINESS":
                case @"BURNS":
                    proxyServer.Items.Add( new SupercallMoneyAPNews() );
                    proxyServer.Items.Add( new SupercallMoneyUClickNews() );
                    proxyServer.Items.Add( new SupercallMoneyHotStocks() );
                    break;
                case @"COMPANY":
                    proxyServer.Items.Add( new Money.Data.SupercallMoneyCompanyNews( MoneySettings.Instance.GetSymbolList() ) );
                    break;
            }

            if ( proxyServer.Items.Count > 0 )
            {
                this.HideAll();
                // A non-null ProxyControl is the busy flag that most commands check, until the
                // completion handler clears it.
                this.ProxyControl = new ProxyServerProgressControl( this, proxyServer );
                if ( null != ProxyControl )
                {
                    ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted( control_ProxyRequestCompleted );
                    ProxyControl.Dock = System.Windows.Forms.DockStyle.Bottom;
                    this.Controls.Add( ProxyControl );
                    ViewTypeOnComplete = vt;
                }
                // The current view is shown again above the progress control, which HideAll does
                // not touch.
                SetViewType( this.ViewType );
            }
        }

        /// <summary>
        /// Finishes a download started by HandleUpdate or the hot-stocks command. The server is
        /// read from ProxyControl before the control is removed and disposed, and ProxyControl is
        /// cleared so commands work again. On success the view named by ViewTypeOnComplete is
        /// prepared and shown; on failure the current view is simply shown again.
        /// </summary>
        private void control_ProxyRequestCompleted( object sender )
        {
            SupercallProxyServer proxyServer = (SupercallProxyServer) ProxyControl.ProxyServer;

            this.HideAll();
            this.Controls.Remove( ProxyControl );
            ProxyControl.Dispose();
            ProxyControl = null;

            if ( proxyServer.ProcessResponse() )
            {
                if ( ViewTypeOnComplete == Money.Forms.MainForm.ViewTypes.STORY_LIST )
                {
                    // Company news is reloaded for the selected stock. With no stories the user is
                    // told and the target falls back to STOCK_DETAIL. Otherwise the list is
                    // cleared and refilled, so stories added earlier by ShowNewsCategory are not
                    // doubled.
                    if ( StoryListHandler.CategoryID.Equals(@"COMPANY") )
                    {
                        PEXShared.Data.StockItem item = StockListHandler.GetSelectedItem() as PEXShared.Data.StockItem;
                        List<NewsItem> newsItems = CompanyNewsCache.Instance.LoadCompanyNewsStories(item.Symbol);

                        if ( newsItems.Count == 0 )
                        {
                            System.Windows.Forms.MessageBox.Show( Strings.NoRecentNews );
                            ViewTypeOnComplete = Money.Forms.MainForm.ViewTypes.STOCK_DETAIL;
                        }
                        else
                        {
                            StoryListHandler.Clear();
                            foreach ( NewsItem news in newsItems )
                            {
                                StoryListHandler.AddItem( news );
                            }
                            ChannelManagement.TrackAction( @"MONEY", @"OPEN_CATEGORY_COMPANY" );
                        }
                    }
                    else
                    {
                        // Other categories reload from the cache the download has just updated.
                        StoryListHandler.RefreshFromCache();
                    }
                }
                else if ( ViewTypeOnComplete == Money.Forms.MainForm.ViewTypes.STOCK_DETAIL )
                {
                    PEXShared.Data.StockItem item = StockListHandler.GetSelectedItem() as PEXShared.Data.StockItem;
                    // An invalid selected symbol cancels navigation, and NONE leads to the current
                    // view being shown again.
                    if ( item.IsValidSymbol )
                    {
                        StockDetail.Item = item;
                    }
                    else
                    {
                        ViewTypeOnComplete = Money.Forms.MainForm.ViewTypes.NONE;
                    }
                }

                // A target different from the current view is pushed through vType so Back returns
                // here; the same view is just rebuilt. Example: company news updated from
                // STOCK_DETAIL has the target STORY_LIST, so STOCK_DETAIL is pushed and Back from
                // the list returns to the detail.
                if ( ViewTypeOnComplete != ViewTypes.NONE )
                {
                    if ( this.ViewType != ViewTypeOnComplete )
                    {
                        this.vType = ViewTypeOnComplete;
                    }
                    else
                    {
                        this.SetViewType( ViewTypeOnComplete );
                    }
                    ViewTypeOnComplete = Money.Forms.MainForm.ViewTypes.NONE;
                }
                else
                {
                    this.SetViewType( this.ViewType );
                }

                // After any successful update the indices strip and ad banner are refreshed, and
                // the banner keeps its current visibility.
                IndiciesBanner.RefreshImage();
                this.UpdateAdBanner( AdsBanner.Visible );
                Utility.AddMenuHack(this);
            }
            else
            {
                this.SetViewType( this.ViewType );
            }
        }

        /// <summary>
        /// Same teardown as the update completion. On success the story handler is handed to the
        /// viewer again after the response is processed. STORY_DETAIL is then rebuilt, which reruns
        /// ManageStoryViewerMenu for the story's current flags.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted_FullStory( object sender )
        {
            NewsProxyServer proxyServer = (NewsProxyServer) ProxyControl.ProxyServer;

            this.HideAll();
            this.Controls.Remove( ProxyControl );
            ProxyControl.Dispose();
            ProxyControl = null;

            if ( proxyServer.ProcessResponse() )
            {
                this.StoryViewer.SupportStoryViewer = StoryHandler;
            }
            this.SetViewType( this.ViewType );
        }

        /// <summary>
        /// Restores the view before opening the image dialog, so the story view is back in place
        /// behind the modal viewer. The image is shown only when the response was processed.
        /// </summary>
        private void ProxyControl_ProxyRequestCompleted_NewsImage( object sender )
        {
            NewsProxyServer proxyServer = (NewsProxyServer) ProxyControl.ProxyServer;

            this.HideAll();
            this.Controls.Remove( ProxyControl );
            ProxyControl.Dispose();
            ProxyControl = null;
            this.SetViewType( this.ViewType );

            if ( proxyServer.ProcessResponse() )
            {
                ShowNewsImage( proxyServer.Item );
            }
        }

        /// <summary>
        /// Repaints the indices strip and only the views that are currently visible, then
        /// re-evaluates the Edit/Delete menu state. It runs after settings changes and after Mark
        /// All Read.
        /// </summary>
        public void InvalidateAll()
        {
            IndiciesBanner.RefreshImage();
            if ( StockDetail.Visible )
            {
                StockDetail.Invalidate();
            }
            if ( this.EntryList.Visible )
            {
                this.EntryList.Invalidate();
            }
            if ( this.AEStock.Visible )
            {
                this.AEStock.Refresh();
            }
            if ( this.StockList.Visible )
            {
                this.StockList.Invalidate();
            }
            if ( this.StoryList.Visible )
            {
                this.StoryList.Invalidate();
            }
            if ( this.StoryViewer.Visible )
            {
                this.StoryViewer.Invalidate();
            }
            this.UpdateEnabledMenuItems();
        }

        /// <summary>
        /// Update acts on the current view; HandleUpdate does nothing while a download runs.
        /// </summary>
        private void menuUpdate_Click(object sender, System.EventArgs e)
        {
            HandleUpdate( ViewType );
        }

        /// <summary>
        /// Ignored during a download. Marking the view PageOne makes MainForm_Closing close without
        /// popping history, and ReturnType reports PageOne.
        /// </summary>
        private void menuPageOne_Click(object sender, System.EventArgs e)
        {
            if ( this.ProxyControl != null )
            {
                return;
            }
            this.ViewType = Money.Forms.MainForm.ViewTypes.PageOne;
            this.Close();
        }

        /// <summary>
        /// Asks for confirmation and removes the selected stock from the saved list; the list is
        /// repainted only when the removal succeeded. The menu state is refreshed in every case, so
        /// Edit and Delete are disabled once the last stock is gone.
        /// </summary>
        private void menuItem_DeleteStock_Click(object sender, System.EventArgs e)
        {
            if ( MoneySettings.Instance.Items.Count > 0 )
            {
                PEXShared.Data.StockItem item = StockListHandler.GetSelectedItem() as PEXShared.Data.StockItem;
                if ( item != null )
                {
                    DialogResult result = System.Windows.Forms.MessageBox.Show( String.Format(Strings.RemoveFormat, item.Symbol), Strings.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if ( result == DialogResult.Yes && MoneySettings.Instance.Items.Remove(item) )
                    {
                        this.StockList.Invalidate();
                        this.Invalidate();
                    }
                }
            }
            this.UpdateEnabledMenuItems();
        }

        /// <summary>
        /// Opens an empty editor and records the current view in history.
        /// </summary>
        private void menuItem_AddStock_Click(object sender, System.EventArgs e)
        {
            this.vType = Money.Forms.MainForm.ViewTypes.STOCK_ADDSYMBOL;
        }

        /// <summary>
        /// Closes only after a valid save, and Close pops back to the view the editor was opened
        /// from.
        /// </summary>
        private void menuItem_SaveAddEditStock_Click(object sender, System.EventArgs e)
        {
            if ( HandleSaveStock() )
            {
                this.Close();
            }
        }

        /// <summary>
        /// Discards the edit by going back; nothing is saved.
        /// </summary>
        private void menuItem_CancelAddEdit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// After the modal settings dialog, the entry list's available items are rebuilt and all
        /// visible views repainted.
        /// </summary>
        private void menuMoneySettings_Click(object sender, System.EventArgs e)
        {
            MoneySettingsForm mf = new MoneySettingsForm();
            mf.ShowDialog();
            this.EntryListHandler.UpdateAvailableItems();
            this.InvalidateAll();
            this.Activate();
        }

        /// <summary>
        /// On ENTRY it marks the three general news categories read; on STORY_LIST only the
        /// category shown. Other views are only repainted.
        /// </summary>
        private void menuMarkAllRead_Click(object sender, System.EventArgs e)
        {
            switch ( ViewType )
            {
                case Money.Forms.MainForm.ViewTypes.ENTRY:
                    NewsItemsCache.Instance.MarkAllRead(@"MARKETS");
                    NewsItemsCache.Instance.MarkAllRead(@"BUSINESS");
                    NewsItemsCache.Instance.MarkAllRead(@"BURNS");
                    break;

                case Money.Forms.MainForm.ViewTypes.STORY_LIST:
                    NewsItemsCache.Instance.MarkAllRead(this.StoryListHandler.CategoryID);
                    break;
            }
            this.InvalidateAll();
        }

        private void menuFullStory_Click(object sender, System.EventArgs e)
        {
            this.GetFullStory();
        }

        /// <summary>
        /// Ignored during a download. A story whose image is already loaded is shown at once.
        /// Otherwise the image is requested with a progress control, and
        /// ProxyControl_ProxyRequestCompleted_NewsImage shows it afterwards.
        /// </summary>
        private void menuNewsImage_Click(object sender, System.EventArgs e)
        {
            if ( this.ProxyControl != null )
            {
                return;
            }

            Money.Forms.MainForm.ViewTypes vt = CallStack.Pop();
            CallStack.Push( vt );

            if ( StoryHandler.Story.NewsImage == null )
            {
                NewsProxyServer proxyServer = new NewsProxyServer();
                proxyServer.ImageItem = StoryHandler.Story;

                this.HideAll();
                this.ProxyControl = new ProxyServerProgressControl( this, proxyServer );
                if ( null != ProxyControl )
                {
                    ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted( ProxyControl_ProxyRequestCompleted_NewsImage );
                    ProxyControl.Dock = System.Windows.Forms.DockStyle.Bottom;
                    this.Controls.Add( ProxyControl );
                }
                SetViewType( ViewType );
            }
            else
            {
                ShowNewsImage( StoryHandler.Story );
            }
        }

        /// <summary>
        /// Back is a close request, which MainForm_Closing turns into a step back through
        /// CallStack.
        /// </summary>
        private void menuBack_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void menuItemCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void menuAbout_Click(object sender, System.EventArgs e)
        {
            Helper.ShowPexAboutForm(this);
        }

        /// <summary>
        /// Opens the first cached hot-stocks story in the story viewer under the 'HS' category and
        /// pushes the current view. When none are cached and no download runs, it offers to
        /// download them. That download only fills the cache; opening the story takes another use
        /// of this command.
        /// </summary>
        private void menuItemHotStocks_Click(object sender, System.EventArgs e)
        {
            List<NewsItem> newsItems = NewsItemsCache.Instance.GetItemsForCategory(@"HS");
            if ( newsItems.Count == 0 )
            {
                if ( this.ProxyControl != null )
                {
                    return;
                }

                DialogResult update = System.Windows.Forms.MessageBox.Show(Strings.HotStocksNotDownloaded, SharedStrings.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if ( update == DialogResult.Yes )
                {
                    SupercallProxyServer proxyServer = new SupercallProxyServer();
                    if ( proxyServer != null )
                    {
                        proxyServer.Items.Add( new PEXShared.Server.Supercall.SupercallMoneyHotStocks() );

                        this.HideAll();
                        this.ProxyControl = new ProxyServerProgressControl( this, proxyServer );
                        if ( null != ProxyControl )
                        {
                            ProxyControl.ProxyRequestCompleted += new ProxyRequestCompleted( control_ProxyRequestCompleted );
                            ProxyControl.Dock = System.Windows.Forms.DockStyle.Bottom;
                            this.Controls.Add( ProxyControl );
                        }

                        this.SetViewType( this.ViewType );
                    }
                }
            }
            else
            {
                this.StoryHandler.Category = this.CategoryItemFromID( @"HS" );
                this.StoryHandler.Story = newsItems[0];
                this.vType = Money.Forms.MainForm.ViewTypes.STORY_DETAIL;
            }
        }

        /// <summary>
        /// Picks the sending account. With none, a message is shown and the method stops; with one,
        /// that account is used; with several, a chooser opens and cancelling it stops. A compose
        /// form then supplies the recipient, and on OK the story is sent with its title as subject,
        /// its text as body and its NewsImage passed along. The form is reactivated after the
        /// dialogs.
        /// </summary>
        private void menuEMailStory_Click(object sender, System.EventArgs e)
        {
            NewsItem item = StoryHandler.Story;

            List<OutlookAccount> accounts = Utility.GetEMailAccounts();
            if (accounts.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(SharedStrings.NoActiveEmailAcctsMsg, SharedStrings.AppName);
                return;
            }

            string accountName = string.Empty;
            if (accounts.Count == 1)
            {
                accountName = accounts[0].Name;
            }
            else
            {
                OutlookAccountsForm oaf = new OutlookAccountsForm();
                if (oaf.ShowDialog() != DialogResult.OK)
                {
                    this.Activate();
                    return;
                }
                accountName = oaf.AccountName;
                this.Activate();
            }

            OutlookEMailForm eMailForm = new OutlookEMailForm();
            if (eMailForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string subject = item.Title;
                Utility.EMail(accountName, eMailForm.rfTo.StrFieldValue, subject, item.Story, item.NewsImage);
            }
            this.Activate();
        }

        /// <summary>
        /// Edit opens only when stocks exist; SetViewType loads the list's selected stock into the
        /// editor.
        /// </summary>
        private void menuItem_EditStock_Click(object sender, System.EventArgs e)
        {
            if ( MoneySettings.Instance.Items.Count > 0 )
            {
                this.vType = Money.Forms.MainForm.ViewTypes.STOCK_EDITSYMBOL;
            }
            this.UpdateEnabledMenuItems();
        }

        private void menuItemHelp_Click(object sender, System.EventArgs e)
        {
            Utility.ShowHelp( @"stocks.htm" );
        }

        /// <summary>
        /// The settings dialog may change the toolbar option, so command bar visibility is
        /// reapplied at once.
        /// </summary>
        private void menuItem_ExpressSettings_Click(object sender, System.EventArgs e)
        {
            Helper.ShowPexSettingsForm( this );
            CommandBar.Visible = PEXShared.Data.ExpressSettings.ShowToolbar;
        }

        /// <summary>
        /// Refreshes the Purchase menu item after the dialog closes, using the same helper as the
        /// constructor.
        /// </summary>
        private void menuPurchase_Click(object sender, System.EventArgs e)
        {
            Helper.ShowPexPurchaseForm( this, @"MONEY" );
            Utility.ManagePurchaseMenuItem( menuPurchase, @"MONEY" );
        }

        private void menuItemCompanyNews_Click(object sender, System.EventArgs e)
        {
            this.ShowNewsCategory(@"COMPANY");
        }

        /// <summary>
        /// Rebuilds the banner list when banner ads are enabled. The first message is a status
        /// line: a prompt to update when no market news is cached, or else the last update time
        /// formatted as 'M/d, hh:mm tt'. Every ad the cache yields after a reset follows it. The
        /// banner starts, with bShow as its visibility, only when at least one ad follows the
        /// status line; the status line alone hides it. With banner ads disabled the banner is left
        /// as it is.
        /// </summary>
        private void UpdateAdBanner( bool bShow )
        {
            if ( ExpressSettings.ShowBannerAds )
            {
                List<ISupportGetTickerText> adItems = new System.Collections.Generic.List<ISupportGetTickerText>();

                AdvertisingItem item = new AdvertisingItem();
                AdvertisingCache.ResetBannerAds();

                if ( NewsItemsCache.Instance.TotalItems( @"MARKETS" ) == 0 )
                {
                    item.adText = Strings.UpdateToGetLastest;
                }
                else
                {
                    item.adText = String.Format(Strings.UpdateFormat, MoneySettings.Instance.DateLastUpdated.ToString( @"M/d, hh:mm tt" ));
                }
                adItems.Add( item );

                // Takes banner ads from the cache until it returns null.
                while ( (item = AdvertisingCache.GetNextBannerAd()) != null )
                {
                    adItems.Add( item );
                }

                if ( adItems.Count > 1 )
                {
                    this.AdsBanner.LoadMessageList( adItems, true);
                    this.AdsBanner.Start();
                    this.AdsBanner.Visible = bShow;
                }
                else
                {
                    this.AdsBanner.Visible = false;
                }
            }
        }

        /// <summary>
        /// An ad whose action ran closes the form towards Extras, which MainForm_Closing allows and
        /// ReturnType reports. Otherwise focus returns to the form.
        /// </summary>
        private void AdsBanner_EventTickerClicked( object sender, object key )
        {
            AdvertisingItem item = key as AdvertisingItem;
            if ( item != null )
            {
                bool bAdActioned = false;
                item.Action(out bAdActioned);
                if ( bAdActioned )
                {
                    this.ViewType = Money.Forms.MainForm.ViewTypes.Extras;
                    this.Close();
                }
                else
                {
                    this.Activate();
                }
            }
        }

        /// <summary>
        /// Records an impression each time the ticker reports a change to an advertising item.
        /// </summary>
        private void AdsBanner_EventTickerChanged( object sender, object key )
        {
            AdvertisingItem item = key as AdvertisingItem;
            if ( item != null )
            {
                item.Impression();
            }
        }

        /// <summary>
        /// The menu closes first, which returns focus to the stock list. Index 0 edits and index 1
        /// deletes the list's selected stock, in the order ShowMenu adds them.
        /// </summary>
        private void rlMenu_ListItemSelected(object sender, PEXShared.Controls.RenderedListEventArgs e)
        {
            this.CloseMenu();
            if ( e.Item != null )
            {
                switch ( e.SelectedIndex )
                {
                    case 0:
                        this.menuItem_EditStock_Click(this, null);
                        break;

                    case 1:
                        this.menuItem_DeleteStock_Click(this, null);
                        break;
                }
            }
        }

        private void menuShare_Click(object sender, System.EventArgs e)
        {
            IProvideCommonService commonSrv = Utility.CommonService;
            if (commonSrv != null)
            {
                commonSrv.ShareContent(this, ShareContext.Application, null);
            }
        }

        private void menuItemChart_Click(object sender, System.EventArgs e)
        {
        }
    }
}
