//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrix.cs  	
//	
//	Purpose:	KeyMatrix classes
//==============================================================================
using System;

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrix : Storage for a "Key" data file.  A KeyMatrix represents 
	/// values for a parameter.   Among other things, a parameter could represent
	/// a single value ("Key value") or a vector of values ("Key array").  A
	/// KeyMatrix provides a container for either of these abstractions.  
	/// </summary>
	public abstract class KeyMatrix {
		/// <summary>
		/// Name of the parameter that this KeyMatrix stores values for.
		/// </summary>
		abstract public string Name { get; }
		/// <summary>
		/// This property is true if the KeyMatrix stores complex values.
		/// </summary>
		virtual public bool IsComplex { get { return false; } }
		/// <summary>
		/// This property is true if the KeyMatrix stores a vector of values.
		/// </summary>
		virtual public bool IsVector { get { return NumRows == 1 || NumColumns == 1; } }
		/// <summary>
		/// This property is true if the KeyMatrix stores a two-dimensional matrix
		/// of values.
		/// </summary>
		virtual public bool IsMatrix2 { get { return NumRows > 1 && NumColumns > 1; } }
		/// <summary>
		/// Standard dimensions string.
		/// </summary>
		virtual public string DimString { get {  return string.Format("{0}x{1}", NumRows, NumColumns); }	}
		/// <summary>
		/// String containing the data type.  The format of the type strings should
		/// be standardized to a published set - this is a key area where different
		/// file types have been divergent, leading to potential compatibility problems.
		/// </summary>
		virtual public string DataTypeString { get { return ""; } }
		/// <summary>
		/// Number of values in the entire KeyMatrix.  Should be the number of rows
		/// times the number of columns.
		/// </summary>
		public int NumValues { get { return NumRows * NumColumns; } }
		/// <summary>
		/// Property returning true if the KeyMatrix is "empty" - contains no parameter
		/// values.
		/// </summary>
		public bool IsEmpty { get { return NumValues == 0; } }
		/// <summary>
		/// Number of rows in the parameter value matrix.
		/// </summary>
		virtual public int NumRows { get { return 1; } }
		/// <summary>
		/// Number of columns in the parameter value matrix.
		/// </summary>
		virtual public int NumColumns { get { return 1; } }
		/// <summary>
		/// Returns the System.Type of the values in the KeyMatrix.  Returns
		/// null if there are no values or the values are not one of the types
		/// supported (e.g., an object type).
		/// </summary>
		virtual public System.Type ValueType { get { return null; } }

		/// <summary>
		/// Abstract method which returns the value at index 
		/// </summary>
		/// <param name="i">Index (element position within a row-by-row list of values in matrix)</param>
		/// <param name="ePart">Specify real or imaginary component - Default should be Value</param>
		/// <returns>i-th value</returns>
		abstract public double DoubleVal(int i, ComplexPart ePart);

		/// <summary>
		/// Returns a string containing the value of the variable if it is
		/// a simple string value.  Empty string if there are no string value.
		/// </summary>
		abstract public string StringVal { get; }

		/// <summary>
		/// Returns the value at index converted to a float value.
		/// </summary>
		/// <param name="i">Index (element position within a row-by-row list of values in matrix)</param>
		/// <param name="ePart">Specify real or imaginary component - default should be Value.</param>
		/// <returns>Value at index i as a float.  If out-of-range for a float, 
		/// max/min float is returned.  float.NaN is used for invalid values.
		/// </returns>
		virtual public float FloatVal(int i, ComplexPart ePart) {
			// Out-of-range doubles are clamped to the float limits rather than cast, because a
			// plain cast would turn them into infinity. NaN fails both comparisons and passes
			// through the cast unchanged.
			double d = DoubleVal(i, ePart);
			// Example: 1e40 exceeds float.MaxValue (about 3.4e38), so float.MaxValue is returned
			// instead of +Infinity.
			if(d > float.MaxValue) return float.MaxValue;
			else if(d < float.MinValue) return float.MinValue;
			return (float)d;
		}
		/// <summary>
		/// Returns value at index as a float.
		/// </summary>
		/// <param name="i">Index</param>
		/// <returns></returns>
		public float FloatVal(int i) { return FloatVal(i, ComplexPart.Real); }
		/// <summary>
		/// Returns float value of first element.  Useful when you are accessing
		/// a key value that is a single element value, where data is not an array.
		/// </summary>
		/// <returns></returns>
		public float FloatVal() { return FloatVal(0, ComplexPart.Real); }

		/// <summary>
		/// Returns a 1-dimensional array containing all of the values in the KeyMatrix, 
		/// converted to float's.
		/// </summary>
		/// <param name="ePart">Value part to return.  Default should be Value.</param>
		/// <returns>Array with NumValues entries.  May be null if ePart == Imaginary and 
		/// the KeyMatrix does not have Imaginary values.</returns>
		public double[] FloatVector(ComplexPart ePart) {
			// NumValues is NumRows times NumColumns, so a matrix with zero rows yields null rather
			// than an empty array.
			int nCnt = this.NumValues;
			// Asking for the imaginary part of a real-only matrix returns null, not an array of
			// zeros.
			if(nCnt <= 0 || (ePart == ComplexPart.Imaginary && !IsComplex)) return null;
			double[] arr = new double[nCnt];
			// Each element goes through FloatVal, so it is clamped to the float range and then
			// widened back into a double slot.
			for(int i=0; i < nCnt; ++i) arr[i] = FloatVal(i, ePart);
			return arr;
		}
		/// <summary>
		/// Returns a 1-dimensional array containing all of the values in the KeyMatrix,
		/// converted to float's (real part only).
		/// </summary>
		/// <returns>Array with NumValues entries.  May be null if the KeyMatrix 
		/// does not have any values.</returns>
		public double[] FloatVector() { return FloatVector(ComplexPart.Real); }

		/// <summary>
		/// Returns value at index as a double.
		/// </summary>
		/// <param name="i">Index</param>
		/// <returns></returns>
		public double DoubleVal(int i) { return DoubleVal(i, ComplexPart.Real); }
		/// <summary>
		/// Returns double value of first element.  Useful when you are accessing
		/// a key value that is a single element value, where data is not an array.
		/// </summary>
		/// <returns></returns>
		public double DoubleVal() { return DoubleVal(0, ComplexPart.Real); }
		/// <summary>
		/// Returns a 1-dimensional array containing all of the values in the KeyMatrix, 
		/// as double's.
		/// </summary>
		/// <param name="ePart">Value part to return.  Default should be Value.</param>
		/// <returns>Array with NumValues entries.  May be null if ePart == Imaginary and 
		/// the KeyMatrix does not have Imaginary values.</returns>
		public double[] DoubleVector(ComplexPart ePart) {
			// This is the same count rule as FloatVector, but the values are not clamped to the
			// float range.
			int nCnt = this.NumValues;
			// Null is returned for an empty matrix, or for an imaginary request on real-only data.
			if(nCnt <= 0 || (ePart == ComplexPart.Imaginary && !IsComplex)) return null;
			double[] arr = new double[nCnt];
			for(int i=0; i < nCnt; ++i) arr[i] = DoubleVal(i, ePart);
			return arr;
		}
		/// <summary>
		/// Returns a 1-dimensional array containing all of the values in the KeyMatrix, 
		/// as doubles (real part only).
		/// </summary>
		/// <returns>Array with NumValues entries.  May be null if the KeyMatrix 
		/// does not have any values.</returns>
		///
		public double[] DoubleVector() { return DoubleVector(ComplexPart.Real); }
	}
}
