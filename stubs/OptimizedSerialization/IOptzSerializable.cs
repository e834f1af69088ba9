// Stand-in for the binary serializer library's IOptzSerializable interface (OptimizedSerialization).
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// A class that writes and reads its own fields. The class serializers store CurVersion before
	/// the fields and hand it back to ReadBinary.
	/// </summary>
	public interface IOptzSerializable
	{
		/// <summary>
		/// The layout version written in front of the fields.
		/// </summary>
		int CurVersion { get; }

		/// <summary>
		/// Reads the fields written at aVersion and returns the object read.
		/// </summary>
		IOptzSerializable ReadBinary(BinaryReader aInput, int aVersion);

		/// <summary>
		/// Writes the fields in the current layout.
		/// </summary>
		void WriteBinary(BinaryWriter aOutput);
	}
}
