//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextTabWriter.cs  	
//	Purpose:	KeyMatrixTextTabWriter : Writes the data into
//				a "Key" data file in TAB format.
//==============================================================================

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixTextTabWriter - in Text/Tab format, specialization of the KeyMatrixTextWriter.
	/// </summary>
	public class KeyMatrixTextTabWriter : KeyMatrixTextWriter {
		/// <summary>
		/// This writer uses the tab delimiter, which the tab reader expects.
		/// </summary>
		public KeyMatrixTextTabWriter(System.IO.Stream stream) : base(stream, "\t", "Text") {}
	}
}
