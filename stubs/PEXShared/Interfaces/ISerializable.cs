using System.IO;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// An object that CacheFileTool can write to and read back from a binary cache file.
	/// </summary>
	public interface ISerializable
	{
		/// <summary>
		/// Writes the object's state; false when it could not be written.
		/// </summary>
		bool Serialize(BinaryWriter writer);

		/// <summary>
		/// Reads the state written by Serialize. version is the one stored in the file.
		/// </summary>
		bool Deserialize(BinaryReader reader, string version);
	}
}
