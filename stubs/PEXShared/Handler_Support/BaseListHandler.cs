using System;
using System.Collections.Generic;
using System.Drawing;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;

namespace PEXShared.Handler_Support
{
	/// <summary>
	/// Base of the list handlers: holds the items and the selected row, and draws each row for a
	/// RenderedListControl through OnDrawItem. An optional ad takes row 0 (AdItem); _Index counts
	/// rows, so with an ad item n is row n + 1.
	/// </summary>
	public abstract class BaseListHandler : ISupportRenderedList
	{
		#region Fields
		protected List<object> _Items = new List<object>();
		/// <summary>
		/// Selected row.
		/// </summary>
		protected int _Index = 0;
		/// <summary>
		/// Default row height.
		/// </summary>
		protected int _ItemSize = Math.Max(Constants.FontBoldHeight, Configuration.ScaleY(16)) + Configuration.ScaleY(6);
		/// <summary>
		/// The ad shown in row 0, or null for none.
		/// </summary>
		protected AdvertisingItem AdItem = null;
		#endregion

		#region Items
		public virtual int GetNumItems()
		{
			return _Items.Count;
		}

		public virtual int GetItemSize(int ndx)
		{
			return _ItemSize;
		}

		/// <summary>
		/// The item in row ndx; null for the ad row or a row out of range.
		/// </summary>
		public virtual object GetItem(int ndx)
		{
			if (ShowAd())
			{
				if (ndx == 0)
				{
					return null;
				}
				ndx--;
			}
			return (ndx >= 0 && ndx < _Items.Count) ? _Items[ndx] : null;
		}

		public virtual object GetSelectedItem()
		{
			return GetItem(_Index);
		}

		public int GetSelectedIndex()
		{
			return _Index;
		}

		/// <summary>
		/// Selects row ndx; a row out of range is ignored.
		/// </summary>
		public virtual void SetSelectedIndex(int ndx)
		{
			if (ndx >= 0 && ndx < GetNumItems() + (ShowAd() ? 1 : 0))
			{
				_Index = ndx;
			}
		}

		public virtual void AddItem(object item)
		{
			_Items.Add(item);
		}

		public virtual void Clear()
		{
			_Items.Clear();
			_Index = 0;
		}
		#endregion

		#region Ad row
		public bool ShowAd()
		{
			return AdItem != null;
		}

		/// <summary>
		/// Picks the ad to show; a handler that shows ads overrides this. The base list shows none.
		/// </summary>
		protected virtual void GetNextAd()
		{
			AdItem = null;
		}

		/// <summary>
		/// Takes the next ad, keeping the same entry selected when the ad row comes or goes.
		/// </summary>
		public void RefreshAd()
		{
			bool bHadAd = ShowAd();
			GetNextAd();
			if (ShowAd() && !bHadAd)
			{
				_Index++;
			}
			else if (!ShowAd() && bHadAd && _Index > 0)
			{
				_Index--;
			}
		}

		/// <summary>
		/// Counts one showing of the ad, if there is one.
		/// </summary>
		public void CountAdImpression()
		{
			if (AdItem != null)
			{
				AdItem.Impression();
			}
		}
		#endregion

		#region Drawing and actions
		public void DrawItem(Graphics g, Rectangle rc, int ndx, bool bSelected, bool bFocused)
		{
			if (bSelected)
			{
				g.FillRectangle(bFocused ? Constants.ShadingBrush : Constants.InactiveShadingBrush, rc);
			}

			if (!ShowAd())
			{
				OnDrawItem(g, rc, ndx, ndx);
			}
			else if (ndx > 0)
			{
				OnDrawItem(g, rc, ndx - 1, ndx);
			}
			else
			{
				g.DrawString(AdItem.adText, Constants.FontBold, Constants.BlueBrush, rc, Constants.CenteredLineFormat);
				g.DrawLine(Constants.SeparatorLinePen, 0, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
			}
		}

		/// <summary>
		/// Actioning the ad row opens the ad; other rows have no action of their own here.
		/// </summary>
		public virtual void ActivateItem(int ndx)
		{
			if (ShowAd() && ndx == 0)
			{
				bool bActioned;
				AdItem.Action(out bActioned);
			}
		}

		/// <summary>
		/// Draws item ndx (an index into the items) in rc; OrigNdx is its row in the list.
		/// </summary>
		protected abstract void OnDrawItem(Graphics g, Rectangle rc, int ndx, int OrigNdx);
		#endregion
	}
}
