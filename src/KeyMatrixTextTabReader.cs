//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextTabReader.cs  	
//	Purpose:	KeyMatrixTextTabReader : Extracts & reads the data out
//				of a "Key" data file in TAB format.
//==============================================================================

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixTextTabReader : specializes the KeyMatrixTextReader to TAB format.
	/// </summary>
	public class KeyMatrixTextTabReader : KeyMatrixTextReader {
		/// <summary>
		/// This reader uses the tab delimiter and reports "Text" in its error messages.
		/// </summary>
		public KeyMatrixTextTabReader(System.IO.Stream stream)
			: base(stream, "\t", "Text") { }
	}
}
