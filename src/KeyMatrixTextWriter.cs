//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextWriter.cs  	
//	Purpose:	KeyMatrixTextWriter : Writes the data into a 
//					"Key" data file in TAB/CSV format.
//==============================================================================
using System;
using System.IO;
using System.Globalization;

namespace Agilent.Vsa.IO {
	/// <summary>Class used to write array data to key-value files (in TAB or CSV format).
	/// </summary>
	public class KeyMatrixTextWriter : KeyMatrixWriter {
		private TextWriter _fd;
		string _sDelim;
		string _sDecimal;
		string _fileTypeName;
		IFormatProvider _format;

		// Number format of the en-US culture
		private static IFormatProvider US_IFormatProvider() {
			// The en-US number format is used so that the digit formatting does not depend on the
			// machine's regional settings.
			CultureInfo ci = new CultureInfo("en-US");
			return ci.NumberFormat;
		}

		public KeyMatrixTextWriter(Stream stream, string sDelim, string fileTypeName) {
			_fd = new StreamWriter(stream);
			_sDelim = sDelim;
			_sDecimal = KeyMatrixTextInfo.DecimalSeparator;
			_fileTypeName = fileTypeName;
			_format = US_IFormatProvider();
		}
		public override void Close() {
			if(_fd != null) _fd.Close();
			_fd = null;
		}
		//Convert a string to a string - need to double-quote strings if there are commas!
		private string ToString(string value) {
			// A field is quoted only when it holds the delimiter or a quote; each embedded quote
			// is doubled, so a"b becomes "a""b".
			if(value.IndexOf(_sDelim) < 0 && value.IndexOf('"') < 0) return value;
			string sRet = "\"";
			for(int i=0; i < value.Length; ++i) {
				sRet += value[i];
				if(value[i] == '"') sRet += "\"";
			}
			sRet += "\"";  //Opening/closing quotes
			return sRet;
		}
		//Convert a bool into a string.  Keyword must be TRUE/FALSE.
		private string ToString(bool value) { return (!value ? "FALSE" : "TRUE"); }
		//Convert a short into a string
		private string ToString(short value) { return string.Format(_format, "{0:d}", value); }
		//Convert an int into a string						
		private string ToString(int value) { return string.Format(_format, "{0:d}", value); }
		//Convert a float into a string
		private string ToString(float value) {
			// NaN and the infinities are written as the words NaN, Infinity and -Infinity, which
			// the reader reads back as float.
			if(!float.IsFinite(value)) return value.ToString(CultureInfo.InvariantCulture);
			string s = string.Format(_format, "{0:g7}", value);
			// A trailing ".0" is added to whole numbers so the reader parses them back as float or
			// double rather than an integer type. For example, 3f becomes "3.0".
			if(s.IndexOf('.') < 0 && s.IndexOf('e') < 0) s += ".0";  //Assume float and not int
			s = s.Replace(".", _sDecimal);
			return s;
		}
		//Convert a double into a string
		private string ToString(double value) {
			// This writes 15 significant digits, so a value such as 1.23456789 keeps more than 7
			// digits and the reader parses it back as a double.
			if(!double.IsFinite(value)) return value.ToString(CultureInfo.InvariantCulture);
			string s = string.Format(_format, "{0:g15}", value);
			if(s.IndexOf('.') < 0 && s.IndexOf('e') < 0) s += ".0";  //Assume float and not int
			s = s.Replace(".", _sDecimal);
			return s;
		}
		// Write a matrix name
		private void WriteName(string sName, int nLen) {
			// Empty or null names are omitted, which matches how the reader handles unnamed arrays
			// that start directly with numbers.
			if(sName == null || sName.Length == 0) return;
			// A length of 1 puts the value on the same line as the name, which the reader treats
			// as a single value. Longer arrays put the name on its own line followed by one row
			// per value.
			if(nLen == 1)
				_fd.Write("{0}{1}", sName, _sDelim);
			else
				_fd.WriteLine(sName);
		}
		//Write a string val to a key
		override public void Write(string sName, string val) {
			WriteName(sName, 1);
			_fd.WriteLine(ToString(val));
		}
		/// <summary>
		/// Writes an array of boolean values (0 or 1).  Other false/true
		/// boolean values will be converted to 0/1.
		/// </summary>
		/// <param name="sName">Name to associate array with</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of elements to write out</param>
		/// <param name="bComplex">True if array is complex</param>
		/// <param name="cols">Number of columns in stored array</param>
		override public void Write(string sName, bool[] real, bool[] imag, int nLen, bool bComplex, int nCols) {
			WriteName(sName, nLen);
			if(real == null) return;
			// nLen is capped at the real length, but imag is not checked, so imag must hold at
			// least nLen elements when bComplex is set.
			if(nLen > real.Length) nLen = real.Length;
			for(int i=0; i < nLen; ++i) {
				_fd.Write(ToString(real[i]));
				if(bComplex) _fd.Write("{0}{1}", _sDelim, ToString(imag[i]));
				_fd.WriteLine();
			}
		}
		/// <summary>
		/// Writes an array of short-word integer values.
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of elements to write out</param>
		/// <param name="bComplex">True if array is complex</param>
		/// <param name="cols">Number of columns in stored array</param>
		override public void Write(string sName, short[] real, short[] imag, int nLen, bool bComplex, int nCols) {
			WriteName(sName, nLen);
			if(real == null) return;
			if(nLen > real.Length) nLen = real.Length;
			for(int i=0; i < nLen; ++i) {
				_fd.Write(ToString(real[i]));
				if(bComplex) _fd.Write("{0}{1}", _sDelim, ToString(imag[i]));
				_fd.WriteLine();
			}
		}
		/// <summary>
		/// Writes an array of double-word integer values.
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="bComplex">True if array is complex</param>
		/// <param name="cols">Number of columns in stored array</param>
		override public void Write(string sName, int[] real, int[] imag, int nLen, bool bComplex, int nCols) {
			WriteName(sName, nLen);
			if(real == null) return;
			if(nLen > real.Length) nLen = real.Length;
			for(int i=0; i < nLen; ++i) {				
				_fd.Write(ToString(real[i]));
				if(bComplex) _fd.Write("{0}{1}", _sDelim, ToString(imag[i]));
				_fd.WriteLine();
			}
		}
		/// <summary>
		/// Writes an array of single precision floats
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="bComplex">True if array is complex</param>
		/// <param name="cols">Number of columns in stored array</param>
		override public void Write(string sName, float[] real, float[] imag, int nLen, bool bComplex, int nCols) {
			WriteName(sName, nLen);
			if(real == null) return;
			if(nLen > real.Length) nLen = real.Length;
			for(int i=0; i < nLen; ++i) {
				_fd.Write(ToString(real[i]));
				if(bComplex) _fd.Write("{0}{1}", _sDelim, ToString(imag[i]));
				_fd.WriteLine();
			}
		}
		/// <summary>
		/// Writes an array of double precision floats
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="bComplex">True if array is complex</param>
		/// <param name="cols">Number of columns in stored array</param>
		override public void Write(string sName, double[] real, double[] imag, int nLen, bool bComplex, int nCols) {
			WriteName(sName, nLen);
			if(real == null) return;
			if(nLen > real.Length) nLen = real.Length;
			for(int i=0; i < nLen; ++i) {
				_fd.Write(ToString(real[i]));
				if(bComplex) _fd.Write("{0}{1}", _sDelim, ToString(imag[i]));
				_fd.WriteLine();
			}
		}
		/// <summary>
		/// Updating a matrix in place; does nothing for text files.
		/// </summary>
		/// <param name="real">Real part of the 2-D array</param>
		/// <param name="imag">Imaginary part of the 2-D array</param>
		/// <param name="nLen">Number of rows to write out</param>
		override public void WriteUpdateMat(byte[] real, byte[] imag, int nOffset, int nLen) {
			// Not supported by this interface...
		}
	}
}
