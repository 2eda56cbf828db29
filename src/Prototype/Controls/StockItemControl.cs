/*
 * Shows one stock: a selector for switching stocks, a current-position panel, and a mode selector
 * that switches the lower area between a fields view, a chart and a company news list. Setting
 * Item passes the stock to the child controls and calls Initialize, which rebuilds both selectors
 * and reloads the news list from CompanyNewsCache. Mode only toggles which of the three
 * fill-docked panels is visible. Choosing "Company News" while no stories are loaded raises
 * CompanyNewsRequested instead of switching. ISupportTabbing moves are offered to the active child
 * first; if it declines, focus steps between the stock selector, the mode selector and the news
 * list when that list is visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PEXShared.Handler_Support;
using PEXShared.Interfaces;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

using Money.Forms;


namespace Money.Prototype.Controls
{
	/// <summary>
	/// Summary description for StockItemControl.
	/// </summary>
	///
	public class StockItemControl : System.Windows.Forms.UserControl, ISupportTabbing
	{
		private static Logger logger = LogManager.getLogManager().getLogger("Money");

		// ==================================================================================
		// Inner classes, enumerations and structures
		// ==================================================================================
		// different display modes
		public enum DisplayMode 
		{
			Details,
			StaticChart,
			CompanyNews
		};

		// Design time objects
		private System.ComponentModel.IContainer components;
		private SimpleSelector StockItemSelector;
		private SimpleSelector DisplayModeSelector;
		private CurrentPositionControl CurrentPosition;
		private PEXShared.Controls.RenderedListControl rlCompanyNews;
		
		// ==================================================================================
		// Member variables
		// ==================================================================================
		// variables
		private DisplayMode _Mode ;
		private StockItem _Item ;
		protected ISupportTabbing activeControl;

		// handlers
		PEXShared.Handler_Support.StoryListHandler StoryListHandler;

		private DefaultFieldsControl DefaultFields;
		private StaticChartControl StaticChart;


		// Events
		#region NewsItemSelected
		private NewsItemSelected NewsItemSelectedEvent;
		/// <summary>
		/// The accessors are Synchronized, so subscriptions made from different threads are
		/// serialized. The raise method copies the delegate to a local before testing it, so a
		/// removal between the check and the call cannot leave it null.
		/// </summary>
		public event NewsItemSelected NewsItemSelected
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { NewsItemSelectedEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { NewsItemSelectedEvent -= value; }
		}
		public virtual void OnNewsItemSelected(NewsItem item)
		{
			NewsItemSelected nis = NewsItemSelectedEvent;
			if (nis!=null)
				nis(this,item);
		}
		#endregion

		#region CompanyNewsRequested
		private CompanyNewsRequested CompanyNewsRequestedEvent;
		public event CompanyNewsRequested CompanyNewsRequested
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { CompanyNewsRequestedEvent += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { CompanyNewsRequestedEvent -= value; }
		}
		public virtual void OnCompanyNewsRequested(string symbol)
		{
			CompanyNewsRequested cnr = CompanyNewsRequestedEvent;
			if (cnr!=null)
				cnr(this,symbol);
		}
		#endregion

		// ==================================================================================
		// Setup and Init
		// ==================================================================================

		#region Generated Code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Controls are added in reverse of their top-to-bottom order because docking lays out the
		/// last-added control first. The three Fill panels occupy the same area below the
		/// selectors, and only one of them is made visible at a time.
		/// </summary>
		private void InitializeComponent()
		{
			this.StockItemSelector = new PEXShared.Controls.SimpleSelector();
			this.rlCompanyNews = new PEXShared.Controls.RenderedListControl();
			this.DisplayModeSelector = new PEXShared.Controls.SimpleSelector();
			this.CurrentPosition = new CurrentPositionControl();
			this.DefaultFields = new DefaultFieldsControl();
			this.StaticChart = new StaticChartControl();
			this.SuspendLayout();
			// 
			// StockItemSelector
			// 
			this.StockItemSelector.Dock = System.Windows.Forms.DockStyle.Top;
			this.StockItemSelector.Location = new System.Drawing.Point(0, 0);
			this.StockItemSelector.Name = "StockItemSelector";
			this.StockItemSelector.Size = new System.Drawing.Size(240, 15);
			this.StockItemSelector.TabIndex = 1;
			// 
			// rlCompanyNews
			// 
			this.rlCompanyNews.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rlCompanyNews.Location = new System.Drawing.Point(0, 74);
			this.rlCompanyNews.Name = "rlCompanyNews";
			this.rlCompanyNews.Size = new System.Drawing.Size(240, 106);
			this.rlCompanyNews.TabIndex = 4;
			// 
			// DisplayModeSelector
			// 
			this.DisplayModeSelector.Dock = System.Windows.Forms.DockStyle.Top;
			this.DisplayModeSelector.Location = new System.Drawing.Point(0, 59);
			this.DisplayModeSelector.Name = "DisplayModeSelector";
			this.DisplayModeSelector.Size = new System.Drawing.Size(240, 15);
			this.DisplayModeSelector.TabIndex = 3;
			// 
			// CurrentPosition
			// 
			this.CurrentPosition.Dock = System.Windows.Forms.DockStyle.Top;
			this.CurrentPosition.Location = new System.Drawing.Point(0, 15);
			this.CurrentPosition.Name = "CurrentPosition";
			this.CurrentPosition.Size = new System.Drawing.Size(240, 44);
			this.CurrentPosition.TabIndex = 2;
			// 
			// DefaultFields
			// 
			this.DefaultFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DefaultFields.Location = new System.Drawing.Point(0, 74);
			this.DefaultFields.Name = "DefaultFields";
			this.DefaultFields.Size = new System.Drawing.Size(240, 106);
			this.DefaultFields.TabIndex = 6;
			// 
			// StaticChart
			// 
			this.StaticChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.StaticChart.Location = new System.Drawing.Point(0, 74);
			this.StaticChart.Name = "StaticChart";
			this.StaticChart.Size = new System.Drawing.Size(240, 106);
			this.StaticChart.TabIndex = 5;
			// 
			// StockItemControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.rlCompanyNews);
			this.Controls.Add(this.DefaultFields);
			this.Controls.Add(this.StaticChart);
			this.Controls.Add(this.DisplayModeSelector);
			this.Controls.Add(this.CurrentPosition);
			this.Controls.Add(this.StockItemSelector);
			this.Name = "StockItemControl";
			this.Size = new System.Drawing.Size(240, 180);
			this.ResumeLayout(false);
		}
		#endregion

		public StockItemControl()
		{
			InitializeComponent();

			// The news list draws whatever the StoryListHandler holds. Initialize and Mode are
			// what fill it.
			StoryListHandler = new StoryListHandler(rlCompanyNews);
			rlCompanyNews.SupportRenderedListHandler = StoryListHandler;
			rlCompanyNews.ListItemSelected += new ListItemSelected(rlCompanyNews_ListItemSelected);

			// simple selectors
			StockItemSelector.LoopItems = true ;
			// The stock selector wraps around at both ends. Moving its highlight replaces Item,
			// while selecting the highlighted entry closes the main form.
			StockItemSelector.SupportSimpleSelector = new PEXShared.Handler_Support.TypeCSimpleSelectorHandler();
			DisplayModeSelector.SupportSimpleSelector = new PEXShared.Handler_Support.TypeBSimpleSelectorHandler();

			// events
			StockItemSelector.SelectorItemChanged += new SelectorItemChanged(StockItemSelector_SelectorItemChanged);
			StockItemSelector.SelectorItemSelected += new SelectorItemSelected(StockItemSelector_SelectorItemSelected);
			DisplayModeSelector.SelectorItemSelected +=new SelectorItemSelected(DisplayModeSelector_SelectorItemSelected);
		}

		// ==================================================================================
		// Object Properties
		// ==================================================================================
		protected ISupportTabbing ActiveControl
		{
			get {return activeControl;}
			// The previous child loses focus first so that only one child shows focus. value must
			// not be null, because SetFocus is called on it unconditionally.
			set 
			{
				// if we still have the active control, lose it
				if (activeControl != null)
				{
					activeControl.LoseFocus();
				}
				// assign the active control
				activeControl = value;
				// activate the active control
				activeControl.SetFocus();
			}
		}

		public DisplayMode Mode
		{
			get {return _Mode;}
			set
			{
				_Mode = value;
				switch (_Mode)
				{
					case DisplayMode.Details:
						DefaultFields.Visible = true ;
						StaticChart.Visible = false;
						rlCompanyNews.Visible = false;
						break ;

					case DisplayMode.CompanyNews:
						DefaultFields.Visible = false;
						StaticChart.Visible = false;
						rlCompanyNews.Visible = true;

						// Stories are loaded only when the handler is empty. Initialize has
						// already tried for the current symbol, so this reload matters only if the
						// cache had nothing at that point.
						if (StoryListHandler.GetNumItems() == 0)
						{
							List<NewsItem> stories = Money.Data.CompanyNewsCache.Instance.LoadCompanyNewsStories(Item.Symbol);
							foreach (NewsItem item in stories)
							{
								StoryListHandler.AddItem(item);
							}
						}

						break;

					case DisplayMode.StaticChart:
						StaticChart.LoadImage(string.Empty);
						DefaultFields.Visible = false;
						StaticChart.Visible = true;
						rlCompanyNews.Visible = false;
						break;

				}
			}
		}

		public StockItem Item
		{
			get {return _Item;}
			set 
			{
				// Initialize uses Item.Symbol, so assigning null throws there. After the
				// assignment, the lower area always shows the fields view.
				_Item = value;
				CurrentPosition.Item = value;
				DefaultFields.Item = value;
				Initialize();
			}
		}

		public void SetDefaultActiveControl()
		{
			ActiveControl = StockItemSelector;
		}

		public void SetFirstActiveControl()
		{
			ActiveControl = StockItemSelector;
		}

		/// <summary>
		/// Ends the chain on the news list when it is visible, otherwise on the mode selector. This
		/// matches where MoveDown stops.
		/// </summary>
		public void SetLastActiveControl()
		{
			if (rlCompanyNews.Visible)
			{
				ActiveControl = rlCompanyNews;
			}
			else
			{
				ActiveControl = DisplayModeSelector;
			}
		}

		private void OnCustomFormChangeFocus(object sender, PEXShared.Controls.CustomFormChangeFocusArgs e)
		{
			ActiveControl = e.Item;
		}

		private void StockItemSelector_SelectorItemSelected(object sender, int newIndex)
		{
			MainForm.Instance.Close();
		}

		private void StockItemSelector_SelectorItemChanged(object sender, int newIndex)
		{
			// newIndex indexes the settings list directly, which works because Initialize adds the
			// selector entries in that same order.
			Item = MoneySettings.Instance.Items[newIndex] ;
			MainForm.Instance.CurItem = Item;
			InvalidateAll();
		}

		private void DisplayModeSelector_SelectorItemSelected(object sender, int newIndex)
		{
			// The dispatch is on display text, so these strings must match the ones added in
			// Initialize.
			string s = DisplayModeSelector.GetItem(newIndex).ToString() ;

			switch (s)
			{
				case "Details":
					Mode = DisplayMode.Details;
					break ;

				case "Company News":
					// With no stories, the mode stays as it was and listeners get the symbol. The
					// news view opens on a later selection once the handler holds stories.
					if (StoryListHandler.GetNumItems() == 0)
					{
						OnCompanyNewsRequested(Item.Symbol);
						break ;
					}
					Mode = DisplayMode.CompanyNews ;
					break ;

				case "Chart":
					Mode = DisplayMode.StaticChart ;
					break ;
				default:
					break ;

			}
		}

		private void rlCompanyNews_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			NewsItem ni = e.Item as NewsItem;
			if (ni!=null)
				OnNewsItemSelected(ni);
		}

		#region Methods
		private void Initialize()
		{
			// selectors
			DisplayModeSelector.Clear();
			DisplayModeSelector.AddItem("Details");
			DisplayModeSelector.AddItem("Company News");
			DisplayModeSelector.AddItem("Chart");

			StockItemSelector.Clear();

			// selItem stays -1 when no settings entry Equals the current item, and then the
			// selector keeps no explicit selection.
			int selItem = -1 ;
			for (int i = 0 ; i < MoneySettings.Instance.Items.Count ; i++ )
			{
				StockItem item = MoneySettings.Instance.Items[i] ;
				if (item.Equals(_Item))
					selItem = i;

				StockItemSelector.AddItem(item);
			}

			if (selItem != -1)
				StockItemSelector.SelectIndex(selItem);


			// news stories
			StoryListHandler.Clear();
			// The handler is cleared first so stories from the previous stock never stay in the
			// list.
			List<NewsItem> stories = Money.Data.CompanyNewsCache.Instance.LoadCompanyNewsStories(Item.Symbol);
			foreach (NewsItem item in stories)
			{
				StoryListHandler.AddItem(item);
			}

			StockItemSelector.Visible = true;
			DisplayModeSelector.Visible = true;
			CurrentPosition.Visible = true ;
			DefaultFields.Visible = true ;
			StaticChart.Visible = false;
			rlCompanyNews.Visible = false;
		}

		/// <summary>
		/// Hidden children are skipped because they will repaint when they are shown.
		/// </summary>
		private void InvalidateAll()
		{
			if (StockItemSelector.Visible)
				StockItemSelector.Invalidate();

			if (CurrentPosition.Visible)
				CurrentPosition.Invalidate();

			if (DisplayModeSelector.Visible)
				DisplayModeSelector.Invalidate();

			if (DefaultFields.Visible)
				DefaultFields.Invalidate();

			if (StaticChart.Visible)
				StaticChart.Invalidate();

			if (rlCompanyNews.Visible)
				rlCompanyNews.Invalidate();
		}

		private void HideControls()
		{
			StaticChart.Visible = false;
			DefaultFields.Visible = false;
			CurrentPosition.Visible = false ;
			rlCompanyNews.Visible = false;

			DisplayModeSelector.Visible = false;
			StockItemSelector.Visible = false;
		}
		#endregion

		/// <summary>
		/// Portrait screens get a 44-pixel position panel and 20-pixel selectors. Square screens
		/// get 20-pixel selectors and a 24-pixel panel. Any other shape only sets the panel to 24
		/// pixels.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (Configuration.IsPortraitScreen)
			{
				CurrentPosition.Height = 44 ;
				StockItemSelector.Height = 20 ;
				DisplayModeSelector.Height = 20 ;
				return;
			}

			if (Configuration.IsSquareScreen)
			{
				StockItemSelector.Height = 20 ;
				DisplayModeSelector.Height = 20 ;
			}
			CurrentPosition.Height = 24 ;
		}

		#region ISupportTabbing

		/// <summary>
		/// The upward order is news list, then mode selector, then stock selector. From the stock
		/// selector the result stays false, so the caller can move focus out of this control.
		/// </summary>
		public bool MoveUp()
		{
			bool rtn = ActiveControl.MoveUp();

			if (!rtn)
			{
				if (ActiveControl == DisplayModeSelector)
				{
					ActiveControl = StockItemSelector;
					rtn = true;
				}
				else if (ActiveControl == rlCompanyNews)
				{
					ActiveControl = DisplayModeSelector;
					rtn = true;
				}
			}

			return rtn;
		}

		/// <summary>
		/// From the mode selector, focus moves down to the news list only when it is visible;
		/// otherwise false is returned to the caller.
		/// </summary>
		public bool MoveDown()
		{
			bool rtn = ActiveControl.MoveDown();
			
			if (!rtn)
			{
				if (ActiveControl == StockItemSelector)
				{
					ActiveControl = DisplayModeSelector;
					rtn = true;
				}
				else if (ActiveControl == DisplayModeSelector)
				{
					if (rlCompanyNews.Visible)
					{
						ActiveControl = rlCompanyNews;
						rtn = true;
					}
				}
			}
			return rtn;
		}

		/// <summary>
		/// Left and right reuse the up and down chain so that rocker and arrow input move focus the
		/// same way.
		/// </summary>
		public bool MoveLeft(bool bRocker)
		{
			bool rtn = ActiveControl.MoveLeft(bRocker);

			if (!rtn)
			{
				if (ActiveControl == DisplayModeSelector)
				{
					ActiveControl = StockItemSelector;
					rtn = true;
				}
				else if (ActiveControl == rlCompanyNews)
				{
					ActiveControl = DisplayModeSelector;
					rtn = true;
				}
			}

			return rtn;
		}

		public bool MoveRight(bool bRocker)
		{
			bool rtn = ActiveControl.MoveRight(bRocker);

			if (!rtn)
			{
				if (ActiveControl == StockItemSelector)
				{
					ActiveControl = DisplayModeSelector;
					rtn = true;
				}
				else if (ActiveControl == DisplayModeSelector)
				{
					if (rlCompanyNews.Visible)
					{
						ActiveControl = rlCompanyNews;
						rtn = true;
					}
				}
			}
			return rtn;
		}

		/// <summary>
		/// Action, LoseFocus and HandleKey call through ActiveControl without a null check.
		/// SetFocus, or one of the Set*ActiveControl methods, must have run first.
		/// </summary>
		public bool Action()
		{
			return ActiveControl.Action();
		}

		public bool SetFocus()
		{
			// The first focus goes to the stock selector. The result is true whether or not the
			// child accepts focus.
			if (ActiveControl == null)
			{
				ActiveControl = StockItemSelector;
			}
			else
			{
				ActiveControl.SetFocus();
			}
			return true;
		}

		public bool LoseFocus()
		{
			return ActiveControl.LoseFocus();
		}

		public bool HandleKey(KeyEventArgs e)
		{
			return ActiveControl.HandleKey(e);
		}

		#endregion
	}
}
