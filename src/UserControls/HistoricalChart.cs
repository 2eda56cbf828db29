/*
 * A composite chart that hosts a data view, range bar, time axis and volume view. It also serves
 * as their data source, holding a list of HistoryDataSet entries. Each entry holds a symbol, its
 * history items, and its rounded price range and volume range. The child views pull data back
 * through the IProvideHistoryItems and IProvideFieldData methods. Scrolling in the data view or
 * time axis repaints the sibling views. Keyboard focus moves between the data view and the time
 * axis through ActiveControl, which stays null until SetFocus has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using PEXShared.Interfaces;
using PEXShared.Data;
using PEXShared.Controls;
using PEXShared.Miscellaneous;
using Money.Data;

namespace Money.UserControls
{
	public class HistoricalChart : UserControl, ISupportTabbing, IProvideHistoryItems, IProvideFieldData
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// A set's position in this list is the dataset index the child views pass back.
		/// </summary>
		private List<HistoryDataSet> DataSets = new List<HistoryDataSet>();
		protected HistoricalRangeBar RangeBar = new HistoricalRangeBar();
		protected HistoricalDataView DataView = new HistoricalDataView();
		protected HistoricalTimeAxis TimeAxis = new HistoricalTimeAxis();
		protected HistoricalVolumeView VolumeView = new HistoricalVolumeView();

		protected ISupportTabbing activeControl;
		/// <summary>
		/// The setter takes focus from the old control before giving it to the new one; the value
		/// must not be null.
		/// </summary>
		protected ISupportTabbing ActiveControl
		{
			get
			{
				return activeControl;
			}
			set
			{
				if (activeControl != null)
				{
					activeControl.LoseFocus();
				}
				activeControl = value;
				activeControl.SetFocus();
			}
		}

		public HistoricalChart()
		{
			InitializeComponent();

			// WinForms docks controls in reverse of the order they were added. So the time axis
			// takes the bottom edge, the volume view sits above it, and the data view, added
			// first, fills what is left.
			DataView.Dock = System.Windows.Forms.DockStyle.Fill;
			DataView.Visible = true;
			Controls.Add(DataView);

			RangeBar.Dock = System.Windows.Forms.DockStyle.Top;
			RangeBar.Height = 20;
			RangeBar.Visible = false;
			Controls.Add(RangeBar);

			VolumeView.Dock = System.Windows.Forms.DockStyle.Bottom;
			VolumeView.Height = 60;
			VolumeView.Visible = false;
			Controls.Add(VolumeView);

			TimeAxis.Height = 18;
			TimeAxis.Dock = System.Windows.Forms.DockStyle.Bottom;
			TimeAxis.Visible = true;
			Controls.Add(TimeAxis);

			// The children read data back from this control and scroll position from the data
			// view.
			DataView.SetIProvideHistItems(this);
			DataView.SetIProvideFieldData(this);

			TimeAxis.SetIProvideHistItems(this);
			TimeAxis.SetIProvideScrollInfo(DataView);
			TimeAxis.SetIProvideDataView(DataView);

			VolumeView.SetIProvideHistItems(this);
			VolumeView.SetIProvideScrollInfo(DataView);
			VolumeView.SetIProvideDataView(DataView);

			// Both scroll sources share one handler so every view repaints together.
			DataView.EmbeddedControlScrolled += new EmbeddedControlScrolled(OnEmbeddedControlScrolled);
			TimeAxis.EmbeddedControlScrolled += new EmbeddedControlScrolled(OnEmbeddedControlScrolled);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// HistoricalChart
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Name = "HistoricalChart";
			this.Size = new System.Drawing.Size(210, 203);
			this.ResumeLayout(false);

		}

		public StockItem StockItem;

		public ChartTypeEnum ChartType
		{
			// Setting the chart type repaints the data view at once.
			set { DataView.ChartType = value; DataView.Invalidate(); }
		}

		public void ToggleVolume()
		{
			VolumeView.Visible = !VolumeView.Visible;
			DataView.Invalidate();
		}

		public void ToggleRangeBar()
		{
			RangeBar.Visible = !RangeBar.Visible;
			DataView.Invalidate();
		}

		public bool VerifyDataSetExists( string symbol )
		{
			for (int n = 0; n < DataSets.Count; n++)
			{
				HistoryDataSet set = DataSets[n];
				// The match uses Equals, so it is exact and case-sensitive.
				if (set.Symbol.Equals(symbol))
				{
					return true;
				}
			}
			return false;
		}

		public bool VolumeVisible
		{
			get
			{
				return VolumeView.Visible;
			}
		}

		public bool RangeBarVisible
		{
			get
			{
				return RangeBar.Visible;
			}
		}

		public void RemoveAllBut(string symbol)
		{
			// Removes one non-matching set per pass until one is left, or only sets of the symbol
			// are left; if the symbol is not present, the last set remaining is kept anyway.
			while (DataSets.Count > 1)
			{
				// If a full pass removes nothing, only sets of the symbol are left, and this count
				// lets the loop stop. Breaking after each Remove avoids changing the list while
				// still walking it.
				int nCount = DataSets.Count;
				for (int n = 0; n < DataSets.Count; n++)
				{
					HistoryDataSet set = DataSets[n];
					if (!set.Symbol.Equals(symbol))
					{
						DataSets.Remove(set);
						break;
					}
				}
				if (DataSets.Count == nCount)
					break;
			}
			DataView.RefreshView();
		}

		public void ClearDataSets()
		{
			DataSets.Clear();
		}

		public void AddDataSet(string symbol, List<HistoryItem> Results)
		{
			HistoryDataSet set = new HistoryDataSet();
			// add the new dataset to the list
			bool bFirst = false;

			// This is checked before the Add, so it means the chart was empty before this set.
			if (DataSets.Count == 0)
			{
				bFirst = true;
			}
			DataSets.Add(set);
				
			set.Results = Results;
			set.Symbol = symbol;
			// Seeded with extreme values so the first item replaces them; with no items the seeds
			// stay in place.
			set.MaxPrice = Single.MinValue;
			set.MinPrice = Single.MaxValue;
			set.MaxVolume = Int32.MinValue;
			set.MinVolume = Int32.MaxValue;

			// get min and max
			int count = Results.Count;
			for (int n = 0; n < count; n++)
			{
				HistoryItem item = Results[n];
				set.MaxPrice = Math.Max(set.MaxPrice, item.High);
				set.MinPrice = Math.Min(set.MinPrice, item.Low);
				set.MaxVolume = Math.Max(set.MaxVolume, item.Volume);
				set.MinVolume = Math.Min(set.MinVolume, item.Volume);
			}
			// Prices are rounded outward to whole units, e.g. a high of 101.3 and a low of 97.8
			// give 102 and 97.
			set.MaxPrice = (float)Math.Ceiling(set.MaxPrice);
			set.MinPrice = (float)Math.Floor(set.MinPrice);
				
			DataView.RefreshView();
			VolumeView.RefreshView();
			// Only the first set added switches the chart to a line chart.
			if (bFirst)
			{
				ChartType = ChartTypeEnum.Line;
			}
		}

		#region IProvideHistoryItems Members

		public HistoryItem GetItem(int dataset, int i)
		{
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				List<HistoryItem> results = DataSets[dataset].Results;
				// i counts back from the end, e.g. with 5 results i = 0 gives results[4] and i = 4
				// gives results[0]; only dataset is range-checked.
				return results[results.Count - (i+1)];
			}
			return null;
		}

		public int GetDatasetCount()
		{
			return DataSets.Count;
		}

		public string GetItemSymbol(int dataset)
		{
			// Out-of-range dataset indexes get empty or zero defaults here and in the accessors
			// below.
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				return DataSets[dataset].Symbol;
			}
			return String.Empty;
		}
		
		public int GetItemCount(int dataset)
		{
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				return DataSets[dataset].Results.Count;
			}
			return 0;
		}

		public float MaxPrice(int dataset)
		{
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				return DataSets[dataset].MaxPrice;
			}
			return 0.0F;
		}

		public float MinPrice(int dataset)
		{
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				return DataSets[dataset].MinPrice;
			}
			return 0.0F;
		}
		
		public int MaxVolume(int dataset)
		{
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				return DataSets[dataset].MaxVolume;
			}
			return 0;
		}

		public int MinVolume(int dataset)
		{
			if (dataset >= 0 && dataset < DataSets.Count)
			{
				return DataSets[dataset].MinVolume;
			}
			return 0;
		}

		private void OnEmbeddedControlScrolled(object sender)
		{
			DataView.Invalidate();
			TimeAxis.Invalidate();
			// The volume view is repainted only while it is shown.
			if (VolumeView.Visible)
			{
				VolumeView.Invalidate();
			}
		}

		#endregion

		#region ISupportTabbing Members

		public bool MoveDown()
		{
			// Down moves from the data view to the time axis, and Up moves back; any other case is
			// left to the parent.
			if (ActiveControl == DataView)
			{
				ActiveControl = TimeAxis;
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool MoveUp()
		{
			if (ActiveControl == TimeAxis)
			{
				ActiveControl = DataView;
				return true;
			}
			else
			{
				return false;
			}
		}


		public bool MoveLeft(bool bRocker)
		{
			// The focused child tries the move first. If the time axis can't go further left,
			// focus returns to the data view.
			bool bRet = ActiveControl.MoveLeft(bRocker);
			if (!bRet && ActiveControl == TimeAxis)
			{
				ActiveControl = DataView;
				bRet = true;
			}
			return bRet;
		}

		public bool MoveRight(bool bRocker)
		{
			// If the data view can't go further right, focus passes to the time axis.
			bool bRet = ActiveControl.MoveRight(bRocker);
			if (!bRet && ActiveControl == DataView)
			{
				ActiveControl = TimeAxis;
				bRet = true;
			}
			return bRet;
		}

		public bool Action()
		{
			return ActiveControl.Action();
		}

		public bool SetFocus()
		{
			// Focus always enters at the data view; the other tabbing and key calls rely on this
			// having run first.
			ActiveControl = DataView;
			return true;
		}

		public bool LoseFocus()
		{
			return ActiveControl.LoseFocus();
		}
		#endregion


		public bool HandleKey(KeyEventArgs e)
		{
			return ActiveControl.HandleKey(e);
		}

		public void RemoveDataSet(int dataset)
		{

			// The set is removed only if the user answers Yes, and the data view is then
			// refreshed.
			HistoryDataSet dset = DataSets[dataset];
			String message = String.Format("Are you sure you want to remove {0} from the chart?", dset.Symbol);
			if (MessageBox.Show(message, 
							"Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				DataSets.Remove(dset);
				DataView.RefreshView();
			}
		}

		#region IProvideFieldData Members

		public string GetField(FID fid)
		{
			String ret = String.Empty;
			// Only the company name is supplied; any other field, or a missing StockItem, gives an
			// empty string.
			if (StockItem != null)
			{
				switch (fid)
				{
					case FID.CompanyName:
						ret = StockItem.Company;
						break;
				}
			}
			return ret;
		}

		#endregion
	}
}
