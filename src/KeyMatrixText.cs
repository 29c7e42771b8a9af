//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixText.cs  	
//	Purpose:	KeyMatrixText - Text/CSV version of a KeyMatrix
//==============================================================================
using System;

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixText type.  Provides implementation of a KeyMatrix using
	/// underlying data in TAB or CSV text file format.
	/// </summary>
	public class KeyMatrixText : KeyMatrix {
		/// <summary>
		/// For a single value, _value holds it and _arrValue stays null. For an array, _value stays
		/// null, and IsArray depends on exactly that.
		/// </summary>
		string _sName = null;
		Type _type = null;
		int _nRows = 0;
		bool _bComplex = false;
		/// <summary>
		/// A null _value is what marks the matrix as an array, so Set(name, value) must never be
		/// given null. GetType would throw on it anyway.
		/// </summary>
		object _value = null;
		/// <summary>
		/// For complex data the array is interleaved as real, imaginary, real, imaginary, and so
		/// on, so it holds 2 * NumRows elements.
		/// </summary>
		Array _arrValue = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public KeyMatrixText() {
			// This starts every field from the same empty state that Clear produces.
			Clear();
		}
		/// <summary>
		/// Clears out all data.
		/// </summary>
		public void Clear() {
			_sName = null;
			_type = null;
			_nRows = 0;
			_bComplex = false;
			_value = null;
			_arrValue = null;
		}
		/// <summary>
		/// Name parameter of the KeyMatrix.  Identifies the variable/parameter
		/// these values are for.
		/// </summary>
		override public string Name { get {
				// A null name is reported as an empty string, so callers never see null here.
				if(_sName != null) return _sName;
				return "";
			}
		}
		/// <summary>
		/// True if the KeyMatrix contains complex values.
		/// </summary>
		override public bool IsComplex { get { return _bComplex; } }
		/// <summary>
		/// True if the KeyMatrix contains an array of values.  If false,
		/// just one value.
		/// </summary>
		public bool IsArray { get { return _value == null; } }
		/// <summary>
		/// String containing the data type.  The format of the type strings should
		/// be standardized to a published set - this is a key area where different
		/// file types have been divergent, leading to potential compatibility problems.
		/// </summary>
		override public string DataTypeString { get {
				// The type string is the full .NET type name, for example "System.Single".
				if(_type != null) return _type.ToString();
				return "";
			}
		}
		/// <summary>
		/// Number of rows in the parameter value matrix.
		/// </summary>
		override public int NumRows { get { return _nRows; } }
		/// <summary>
		/// Number of columns in the parameter value matrix.
		/// </summary>
		override public int NumColumns { get { return 1; } }
		/// <summary>
		/// Returns the System.Type of the values in the KeyMatrix.  Returns
		/// null if there are no values or the values are not one of the types
		/// supported (e.g., an object type).
		/// </summary>
		override public Type ValueType {  get { return _type; } }
		/// <summary>
		/// Returns a string containing the value of the variable if it is
		/// a simple string value.  Empty string if there are no string value.
		/// </summary>
		override public string StringVal { get {
				// Only a string-typed single value yields text; arrays and numeric values give "".
				if(_value == null || _type != typeof(string)) return "";
				return _value.ToString();
			}
		}
		//Convert a value to double
		private double ToDouble(object value, Type typ) {
			double d = Convert.ToDouble(value);
			// Float values are rounded to 7 significant digits so that the double does not show
			// float representation noise. For example, 0.1f widens to 0.100000001490116, and this
			// turns it back into 0.1.
			if(typ == typeof(float))
				d = double.Parse(string.Format("{0:G7}", d));
			return d;
		}
		/// <summary>
		/// Returns the value at index 
		/// </summary>
		/// <param name="i">Index (element position within a row-by-row list of values in matrix)</param>
		/// <param name="ePart">Specify real or imaginary component - Default should be Real</param>
		/// <returns>i-th value</returns>
		override public double DoubleVal(int i, ComplexPart ePart) {
			// An out-of-range index, a missing type, or a string value gives 0.0 rather than
			// throwing an exception.
			if(i < 0 || i >= this.NumValues || _type == null || _type == typeof(string)) return 0.0;
			if(!IsArray) {
				// A single stored value is always real, so its imaginary part reads as 0.0.
				if(ePart != ComplexPart.Real) return 0.0;
				return ToDouble(_value, _type);
			}
			// If only the header has been read, the data is not loaded yet, so 0.0 is returned.
			if(_arrValue == null || (ePart == ComplexPart.Imaginary && !_bComplex)) return 0.0;
			// This maps the logical index to the interleaved slot. For example, element 3 is at
			// slot 6 for the real part and slot 7 for the imaginary part.
			if(_bComplex) i = 2 * i + (ePart == ComplexPart.Real ? 0 : 1);
			return ToDouble(_arrValue.GetValue(i), _type);
		}
		/// <summary>
		/// Set the data for this KeyMatrix to an object - for setting the value to a single
		/// value.
		/// </summary>
		/// <param name="sName">Name of value</param>
		/// <param name="value">New value</param>
		public void Set(string sName, object value) {
			// Clear runs first so that array data from an earlier matrix cannot linger once this
			// matrix becomes a single value.
			Clear();
			_sName = sName;
			// The value's own runtime type becomes the matrix type, so a null value throws here.
			_type = value.GetType();
			_nRows = 1;
			_value = value;
		}
		/// <summary>
		/// Set the type of data for a KeyMatrix - for reading from a data file.  Setting the
		/// data type will also invoke the reading of the data, and if complete - setting the
		/// KeyMatrix to the expected data.
		/// </summary>
		/// <param name="sName">Name of parameter KeyMatrix represents</param>
		/// <param name="nRows">Number of rows expected</param>
		/// <param name="typ">Type currently expected</param>
		/// <param name="bComplex">Currently expected to have complex values</param>
		public void Set(string sName, int nRows, Type typ, bool bComplex) {
			// Only the shape and type are recorded; _arrValue stays null until the array Set call
			// supplies the data.
			Clear();
			_sName = sName;
			_type = typ;
			_nRows = nRows;
			_bComplex = bComplex;
		}
		/// <summary>
		/// Set the values of the array in the KeyMatrix
		/// </summary>
		/// <param name="arrValue">New data values as a .NET System.Array object</param>
		public void Set(Array arrValue, int offset) {
			// The offset is ignored, so each call replaces the whole array. The array must match
			// the interleaving and type given in the header Set.
			_arrValue = arrValue;
		}
	}
}
