//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextCsvReader.cs  	
//	Purpose:	KeyMatrixTextCsvReader - Reads a CSV format key file.
//==============================================================================

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixTextCsvReader : specializes the KeyMatrixTextReader to CSV format.
	/// </summary>
	public class KeyMatrixTextCsvReader : KeyMatrixTextReader {
		/// <summary>
		/// The delimiter is the culture's list separator, adjusted so it never equals ".".
		/// </summary>
		public KeyMatrixTextCsvReader(System.IO.Stream stream)
			: base(stream, KeyMatrixTextInfo.ListSeparator, "CSV") {}
	}
}
