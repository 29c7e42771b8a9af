//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextCsvWriter.cs  	
//	Purpose:	KeyMatrixTextCsvWriter - Write a CSV format key file.
//==============================================================================
using System.Globalization;		//NumberFormatInfo

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixTextCsvWriter : specializes the KeyMatrixTextWriter to CSV format.
	/// </summary>
	public class KeyMatrixTextCsvWriter : KeyMatrixTextWriter {
		/// <summary>
		/// This writer uses the same culture-derived separator as the CSV reader, so files
		/// round-trip on the same machine.
		/// </summary>
		public KeyMatrixTextCsvWriter(System.IO.Stream stream) :
			base(stream, KeyMatrixTextInfo.ListSeparator, "CSV") {}
	}
}
