//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixWriter.cs  	
//	Purpose:	KeyMatrixWriter - for writing a KeyMatrix
//==============================================================================
using System;

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixWriter : Base implementation of a key matrix data file writer.
	/// Handles many common types for you.  Derived classes may handle additional
	/// data types.
	/// Eg. single-token strings, one-dimensional arrays & two dimensional arrays for
	/// supported standard data types.
	/// </summary>
	public abstract class KeyMatrixWriter {
		/// <summary>
		/// Interface method declaration - Closes the KeyMatrixWriter.
		/// </summary>
		public abstract void Close();
		/// <summary>
		/// Writes a single-token string - i.e. no spaces allowed in the string.
		/// </summary>
		/// <param name="sName">Name of parameter</param>
		/// <param name="val">Parameter value to assign</param>
		public abstract void Write(string sName, string val);
		/// <summary>
		/// Interface method.
		/// Writes an array of double-word boolean values (0 or 1).  Other false/true
		/// boolean values will be converted to 0/1.
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="cols">Number of columns in stored array</param>
		/// <param name="bComplex">False if writing real only</param>
		public abstract void Write(string sName, bool[] real, bool[] imag, int nLen, bool bComplex, int nCols);
		/// <summary>
		/// Interface method.
		/// Writes an array of short-word integer values.
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="cols">Number of columns in stored array</param>
		/// <param name="bComplex">False if writing real only, true for both real
		/// and imaginary parts.  Imaginary data will always be ignored if bComplex
		/// is false.</param>
		public abstract void Write(string sName, short[] real, short[] imag, int nLen, bool bComplex, int nCols);
		/// <summary>
		/// Interface method.
		/// Writes an array of double-word integer values.
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="cols">Number of columns in stored array</param>
		/// <param name="bComplex">False if writing real only</param>
		public abstract void Write(string sName, int[] real, int[] imag, int nLen, bool bComplex, int nCols);
		/// <summary>
		/// Interface method.
		/// Writes an array of single precision floats
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="cols">Number of columns in stored array</param>
		/// <param name="bComplex">False if writing real only</param>
		public abstract void Write(string sName, float[] real, float[] imag, int nLen, bool bComplex, int nCols);
		/// <summary>
		/// Interface method.
		/// Writes an array of double precision floats
		/// </summary>
		/// <param name="sName">Name of variable</param>
		/// <param name="real">Real part of the array</param>
		/// <param name="imag">Imaginary part of the array.  May be null
		/// to indicate that no imaginary data is available.</param>
		/// <param name="nLen">Number of values to write out</param>
		/// <param name="cols">Number of columns in stored array</param>
		/// <param name="bComplex">False if writing real only</param>
		public abstract void Write(string sName, double[] real, double[] imag, int nLen, bool bComplex, int nCols);

		/// <summary>
		/// The text writer does not implement this.
		/// </summary>
		public abstract void WriteUpdateMat(byte[] real, byte[] imag, int nOffset, int nLen);

		#region Convenience Wrappers - Automatically Handle Second (Imaginary) Array Presence or Absence and Remaining Length.

		/// <summary>
		/// Write array data to a key file.  Automatically calculates number of elements (based on 2nd array param).
		/// </summary>
		/// <param name="sName">Name of saved array to create</param>
		/// <param name="real">Array elements (first dimension)</param>
		/// <param name="imag">Array elements (second dimension)</param>
		/// <param name="nLen">Number of elements (first dimension)</param>
		/// <param name="bComplex">Has complex (i.e., the second dimension should be saved as well)</param>
		public void Write(string sName, bool[] real, bool[] imag, int nLen, bool bComplex) { Write(sName, real, imag, nLen, bComplex, 1); }

		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		/// <param name="imag">Imaginary (or second) arrays of values.  May be null</param>
		/// <param name="nLen">Number of values</param>
		public void Write(string sName, bool[] real, bool[] imag, int nLen) { Write(sName, real, imag, nLen, imag != null, 1); }
		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		public void Write(string sName, bool[] real) { Write(sName, real, null, real.Length, false, 1); }

		/// <summary>
		/// Write array data to a key file.  Automatically calculates number of elements (based on 2nd array param).
		/// </summary>
		/// <param name="sName">Name of saved array to create</param>
		/// <param name="real">Array elements (first dimension)</param>
		/// <param name="imag">Array elements (second dimension)</param>
		/// <param name="nLen">Number of elements (first dimension)</param>
		/// <param name="bComplex">Has complex (i.e., the second dimension should be saved as well)</param>
		public void Write(string sName, short[] real, short[] imag, int nLen, bool bComplex) { Write(sName, real, imag, nLen, bComplex, 1); }

		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		/// <param name="imag">Imaginary (or second) arrays of values.  May be null</param>
		/// <param name="nLen">Number of values</param>
		public void Write(string sName, short[] real, short[] imag, int nLen) { Write(sName, real, imag, nLen, imag != null, 1); }
		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		public void Write(string sName, short[] real) { Write(sName, real, null, real.Length, false, 1); }

		/// <summary>
		/// Write array data to a key file.  Automatically calculates number of elements (based on 2nd array param).
		/// </summary>
		/// <param name="sName">Name of saved array to create</param>
		/// <param name="real">Array elements (first dimension)</param>
		/// <param name="imag">Array elements (second dimension)</param>
		/// <param name="nLen">Number of elements (first dimension)</param>
		/// <param name="bComplex">Has complex (i.e., the second dimension should be saved as well)</param>
		public void Write(string sName, int[] real, int[] imag, int nLen, bool bComplex) { Write(sName, real, imag, nLen, bComplex, 1); }

		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		/// <param name="imag">Imaginary (or second) arrays of values.  May be null</param>
		/// <param name="nLen">Number of values</param>
		public void Write(string sName, int[] real, int[] imag, int nLen) { Write(sName, real, imag, nLen, imag != null, 1); }
		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		public void Write(string sName, int[] real) { Write(sName, real, null, real.Length, false, 1); }

		/// <summary>
		/// Write array data to a key file.  Automatically calculates number of elements (based on 2nd array param).
		/// </summary>
		/// <param name="sName">Name of saved array to create</param>
		/// <param name="real">Array elements (first dimension)</param>
		/// <param name="imag">Array elements (second dimension)</param>
		/// <param name="nLen">Number of elements (first dimension)</param>
		/// <param name="bComplex">Has complex (i.e., the second dimension should be saved as well)</param>
		public void Write(string sName, float[] real, float[] imag, int nLen, bool bComplex) { Write(sName, real, imag, nLen, bComplex, 1); }

		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		/// <param name="imag">Imaginary (or second) arrays of values.  May be null</param>
		/// <param name="nLen">Number of values</param>
		public void Write(string sName, float[] real, float[] imag, int nLen) { Write(sName, real, imag, nLen, imag != null, 1); }
		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		public void Write(string sName, float[] real) { Write(sName, real, null, real.Length, false, 1); }

		/// <summary>
		/// Write array data to a key file.  Automatically calculates number of elements (based on 2nd array param).
		/// </summary>
		/// <param name="sName">Name of saved array to create</param>
		/// <param name="real">Array elements (first dimension)</param>
		/// <param name="imag">Array elements (second dimension)</param>
		/// <param name="nLen">Number of elements (first dimension)</param>
		/// <param name="bComplex">Has complex (i.e., the second dimension should be saved as well)</param>
		public void Write(string sName, double[] real, double[] imag, int nLen, bool bComplex) { Write(sName, real, imag, nLen, bComplex, 1); }

		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		/// <param name="imag">Imaginary (or second) arrays of values.  May be null</param>
		/// <param name="nLen">Number of values</param>
		public void Write(string sName, double[] real, double[] imag, int nLen) { Write(sName, real, imag, nLen, imag != null, 1); }
		/// <summary>
		/// Wrapper for writing arrays.  Assumes complex component, if present, is the same length as the real component.  Assumes 1 column (1D array).
		/// </summary>
		/// <param name="sName">Variable name associated with saved data</param>
		/// <param name="real">Real (or first) arrays of values</param>
		public void Write(string sName, double[] real) { Write(sName, real, null, real.Length, false, 1); }

		/// <summary>
		/// Wrapper for writing boolean values, overloaded to support different input types.
		/// </summary>
		/// <param name="sName">This element's associated variable name.</param>
		/// <param name="val">This element's value</param>
		public void Write(string sName, bool val) { Write(sName, new bool[] { val }, null, 1); }
		/// <summary>
		/// Wrapper for writing short integer values, overloaded to support different input types.
		/// </summary>
		/// <param name="sName">This element's associated variable name.</param>
		/// <param name="val">This element's value</param>
		public void Write(string sName, short val) { Write(sName, new short[] { val }, null, 1); }
		/// <summary>
		/// Wrapper for writing integer values, overloaded to support different input types.
		/// </summary>
		/// <param name="sName">This element's associated variable name.</param>
		/// <param name="val">This element's value</param>
		public void Write(string sName, int val) { Write(sName, new int[] { val }, null, 1); }
		/// <summary>
		/// Wrapper for writing float values, overloaded to support different input types.
		/// </summary>
		/// <param name="sName">This element's associated variable name.</param>
		/// <param name="fReal">This element's value</param>
		public void Write(string sName, float fReal) { Write(sName, new float[] { fReal }, null, 1); }
		/// <summary>
		/// Wrapper for writing double values, overloaded to support different input types.
		/// </summary>
		/// <param name="sName">This element's associated variable name.</param>
		/// <param name="fReal">This element's value</param>
		public void Write(string sName, double fReal) { Write(sName, new double[] { fReal }, null, 1); }

		#endregion

	}
}
