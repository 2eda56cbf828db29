/*
 * Holds the single shared list of portfolios. The first access to Instance loads it from a cache
 * file, and SaveToCache or Unload writes it back. Portfolios call SetDirty on edits and
 * OnPortfolioChanged after quote updates, which raises PortfolioChanged to subscribers. Saving
 * first copies the previous file to ".backup" and deletes that copy only after a good save. A
 * backup left over at the next load therefore means the last save failed, and the user is asked
 * whether to restore it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using PEXShared;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.Miscellaneous;
using PEXShared.util.logging;

namespace Money.Data
{
	public class PortfolioCache : ISerializable
	{
		/// <summary>
		/// Created by Instance on first use and cleared by Unload.
		/// </summary>
		private static PortfolioCache _SingleInstance = null;

		private bool LoadedFromCache = false;
		private bool bDirty = false;

		protected List<Portfolio> Portfolios = new List<Portfolio>();

		private PortfolioCache()
		{
		}

		/// <summary>
		/// The first access creates the instance and loads the cache file, which may show a restore
		/// prompt.
		/// </summary>
		public static PortfolioCache Instance
		{
			get
			{
				if (_SingleInstance == null)
				{
					_SingleInstance = new PortfolioCache();
					_SingleInstance.LoadFromCache();
				}
				return _SingleInstance;
			}
		}

		private PortfolioChanged _PortfolioChanged;
		/// <summary>
		/// The Synchronized attribute locks on the instance, so adding and removing handlers never
		/// overlap.
		/// </summary>
		public event PortfolioChanged PortfolioChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _PortfolioChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _PortfolioChanged -= value; }
		}
		/// <summary>
		/// Raises PortfolioChanged with the portfolio as sender. Portfolio.UpdateNow calls this
		/// after each good quote response.
		/// </summary>
		public virtual void OnPortfolioChanged(Portfolio portfolio)
		{
			if (_PortfolioChanged != null)
				_PortfolioChanged(portfolio);
		}
		public void SetDirty()
		{
			bDirty = true;
		}

		public int PortfolioCount
		{
			get { return Portfolios.Count; }
		}

		/// <summary>
		/// Returns null for an out-of-range index.
		/// </summary>
		public Portfolio GetPortfolio(int ndx)
		{
			if (ndx >= 0 && ndx < Portfolios.Count)
				return Portfolios[ndx];
			return null;
		}

		public void AddPortfolio(Portfolio portfolio)
		{
			Portfolios.Add(portfolio);
			SetDirty();
		}

		public void RemovePortfolio(Portfolio portfolio)
		{
			Portfolios.Remove(portfolio);
			SetDirty();
		}

		/// <summary>
		/// Saves the instance and then drops it, so the next Instance access loads from disk again.
		/// </summary>
		public static void Unload()
		{
			if (_SingleInstance != null)
			{
				_SingleInstance.InternalSaveToCache();
				_SingleInstance = null;
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Runs once per instance. If a backup exists and the user answers Yes, the backup replaces
		/// the main file before CacheFileTool reads it into this object. LoadedFromCache is set
		/// whatever Load returns, so saving stays enabled after a failed load.
		/// </summary>
		protected bool LoadFromCache()
		{
			bool bRetVal = true;

			if (LoadedFromCache)
				return true;

			Logger.global.info("PortfolioCache.LoadFromCache()");

			string sFile = CacheFileTool.CalcCacheFileName("money_portfolio");
			string sBackupFile = sFile + ".backup";

			// If the backup file exists, it's likely because the last save failed.
			// Give the user a chance to save his settings from the last session.
			if (File.Exists(sBackupFile))
			{
				string sMessage = "An error occurred during the last save of the Portfolio cache." +
					"  Would you like to restore the backup version?";
				DialogResult dlgResult = MessageBox.Show(sMessage, SharedStrings.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if (dlgResult == DialogResult.Yes)
				{
					File.Delete(sFile);
					File.Copy(sBackupFile, sFile);
				}
			}

			CacheFileTool tool = new CacheFileTool(sFile);
			bRetVal = tool.Load(this);

			LoadedFromCache = true;

			return bRetVal;
		}

		/// <summary>
		/// Returns false when no instance exists, since nothing has been loaded to save.
		/// </summary>
		public static bool SaveToCache()
		{
			return (_SingleInstance != null ? _SingleInstance.InternalSaveToCache() : false);
		}

		/// <summary>
		/// Returns false without writing unless the cache was loaded, so an instance that never
		/// loaded cannot overwrite the file. Exceptions in both steps are caught, and one raised by
		/// the save itself leaves the result false.
		/// </summary>
		protected bool InternalSaveToCache()
		{
			bool bRetVal = false;

			if (!LoadedFromCache)
				return bRetVal;

			Logger.global.info("PortfolioCache.InternalSaveToCache()");

			// Until we get through the whole save sequence, keep making backups (in case of crashes).
			string sFile = CacheFileTool.CalcCacheFileName("money_portfolio");
			string sBackupFile = sFile + ".backup";

			try
			{
				// The backup is a copy of the last good file. It stays on disk if the save fails,
				// and the next load offers to restore it.
				File.Delete(sBackupFile);
				if (File.Exists(sFile))
					File.Copy(sFile, sBackupFile);
			}
			catch
			{
			}

			try
			{
				CacheFileTool tool = new CacheFileTool(sFile);
				bRetVal = tool.Save(this);

				// The backup is removed only after a good save, so a failed one leaves it to restore.
				if (bRetVal)
				{
					bDirty = false;
					File.Delete(sBackupFile);
				}
			}
			catch
			{
			}

			return bRetVal;
		}

		/// <summary>
		/// Stops the polling task of every portfolio.
		/// </summary>
		public void StopStreaming()
		{
			for (int n = 0; n < Portfolios.Count; n++)
			{
				Portfolio portfolio = Portfolios[n];
				portfolio.StopStreaming();
			}
		}

		/// <summary>
		/// Writes the count and then each portfolio in list order. Deserialize reads the same
		/// layout and appends to the current list.
		/// </summary>
		public bool Serialize(BinaryWriter writer)
		{
			writer.Write(Portfolios.Count);
			for (int n = 0; n < Portfolios.Count; n++)
			{
				Portfolio portfolio = Portfolios[n];
				portfolio.Serialize(writer);
			}
			return true;
		}

		public bool Deserialize(BinaryReader reader, string version)
		{
			int nCount = reader.ReadInt32();
			for (int n = 0; n < nCount; n++)
			{
				Portfolio portfolio = new Portfolio();
				portfolio.Deserialize(reader, version);
				Portfolios.Add(portfolio);
			}
			return true;
		}

		#endregion
	}
}
