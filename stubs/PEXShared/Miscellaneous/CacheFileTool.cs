using System;
using System.IO;
using System.Text;
using PEXShared.Data;
using PEXShared.Interfaces;
using PEXShared.util.logging;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Reads and writes one cache file: a version string followed by what an ISerializable
	/// writes. Cache files live in ExpressSettings.CacheFolder.
	/// </summary>
	public class CacheFileTool
	{
		/// <summary>
		/// Version written at the head of every cache file and handed to Deserialize on load.
		/// </summary>
		public const string Version = "1.0";

		private string FileName;

		public CacheFileTool(string fileName)
		{
			FileName = fileName;
		}

		/// <summary>
		/// Full path of the cache file called name in the cache folder, which is created if it
		/// does not exist yet.
		/// </summary>
		public static string CalcCacheFileName(string name)
		{
			string folder = ExpressSettings.CacheFolder;
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, name + ".cache");
		}

		/// <summary>
		/// Reads the version and hands the reader to obj.Deserialize. False when the file is
		/// missing, cannot be read, or is not used up exactly by Deserialize.
		/// </summary>
		public bool Load(ISerializable obj)
		{
			if (!File.Exists(FileName))
				return false;
			try
			{
				using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read))
				using (BinaryReader reader = new BinaryReader(fs, Encoding.UTF8))
				{
					string version = reader.ReadString();
					return obj.Deserialize(reader, version) && fs.Position == fs.Length;
				}
			}
			catch (Exception ex)
			{
				Logger.global.severe("CacheFileTool.Load " + FileName + ": " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Writes the version and obj.Serialize to a temporary file that then replaces the cache
		/// file, so a failed save never leaves a half-written cache. Returns false when Serialize
		/// does; an I/O error is thrown to the caller.
		/// </summary>
		public bool Save(ISerializable obj)
		{
			string tempFile = FileName + ".tmp";
			try
			{
				bool bOk;
				using (FileStream fs = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
				using (BinaryWriter writer = new BinaryWriter(fs, Encoding.UTF8))
				{
					writer.Write(Version);
					bOk = obj.Serialize(writer);
				}
				if (bOk)
				{
					File.Delete(FileName);
					File.Move(tempFile, FileName);
				}
				return bOk;
			}
			finally
			{
				if (File.Exists(tempFile))
					File.Delete(tempFile);
			}
		}
	}
}
