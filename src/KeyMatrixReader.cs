//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixReader.cs  	
//	Purpose:	KeyMatrixReader - reads a KeyMatrix
//==============================================================================

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixReader : Extracts & reads the data out of a "Key" data file.
	/// If a key file contains multiple values, each value is stored in a KeyMatrix 
	/// instance.  Each KeyMatrix has a set of values a parameter 
	/// takes on.  Among other things, a parameter could represent
	/// a single value ("Key value") or a vector of values ("Key array").  
	/// </summary>
	public abstract class KeyMatrixReader {
		/// <summary>
		/// Interface method declaration - Closes the KeyMatrixReader.
		/// </summary>
		abstract public void Close();
		/// <summary>
		/// Interface method declaration - Read the header information for
		/// a KeyMatrix.  Upon return, the KeyMatrix will have its type
		/// values (but not the data) set.  If the data is at the end of the
		/// current line, the data will also be set (the first value will be ready
		/// to read if ReadMatData(0) is called).
		/// </summary>
		/// <returns>The read in KeyMatrix.  The type information will be set.
		/// </returns>
		abstract public KeyMatrix ReadMatHdr();
		/// <summary>
		/// Interface method declaration - Read the data part of the KeyMatrix.
		/// </summary>
		/// <param name="nOffset">Offset/index in matrix of where to read data from</param>
		/// <param name="nCnt">Number of values to read.  -1 means read remaining values.</param>
		/// <returns>The KeyMatrix, containing the input read in.  Will be made to contain the
		/// exact number of values read in (may have been reduced due to lack of values in file).
		/// </returns>
		abstract public KeyMatrix ReadMatData(int nOffset, int nCnt);

		/// <summary>
		/// Read KeyMatrix (header plus data)
		/// </summary>
		/// <returns>KeyMatrix read - null if no matrix could be read in</returns>
		public KeyMatrix ReadMat() {
			// The header must be read first, because it fixes the type, row count and complex flag
			// that ReadMatData relies on.
			if(ReadMatHdr() == null) return null;
			// The matrix is read in full, starting from the first value.
			return ReadMatData();
		}
		/// <summary>
		/// Read KeyMatrix data portion only, starting from offset.  Reads all values.
		/// </summary>
		/// <param name="nOffset">Offset to start reading values from</param>
		/// <returns>Read KeyMatrix</returns>
		public KeyMatrix ReadMatData(int nOffset) { return ReadMatData(nOffset, -1); }
		/// <summary>
		/// Read all KeyMatrix data
		/// </summary>
		/// <returns>Read KeyMatrix</returns>
		public KeyMatrix ReadMatData() { return ReadMatData(0, -1); }
	}
}
