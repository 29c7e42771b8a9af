//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextReader.cs  	
//	Purpose:	KeyMatrixTextReader : Extracts & reads the data out of a 
//					"Key" data file in TAB/CSV format.
//==============================================================================
using System;

namespace Agilent.Vsa.IO {
	/// <summary>
	/// KeyMatrixTextReader : Extracts & reads the data out of a "Key" data file in TAB/CSV format.
	/// </summary>
	public class KeyMatrixTextReader : KeyMatrixReader {
		/// <summary>
		/// The stream must be seekable. IsMyFile, ReadPosition and the row counting all reposition
		/// it.
		/// </summary>
		System.IO.Stream _fs;
		string _sDelim;
		string _sDecimal;
		string _fileTypeName;
		KeyMatrixText _mat = new KeyMatrixText();
		string _sLine = null;
		int _iPos;
		long _iLinePos;
		/// <summary>
		/// These are the stream offsets of the first and the following array line, which
		/// CountArrayData records. ReadMatHdr resumes at _iLineEnd so that the next header skips
		/// the current array; -1 means no array is pending.
		/// </summary>
		long _iLineBegin = 0;
		long _iLineEnd = -1;

		public KeyMatrixTextReader(System.IO.Stream stream, string sDelim, string fileTypeName) {
			_fs = stream;
			_sDelim = sDelim;
			// The decimal separator is the current culture's, as the writer uses.
			_sDecimal = KeyMatrixTextInfo.DecimalSeparator;
			_fileTypeName = fileTypeName;
			try {
				// Any failure while probing, including one thrown inside IsMyFile, closes the
				// stream and surfaces as a single IOException.
				if(!IsMyFile(_fs)) throw new System.Exception();
			} catch {
				Close();
				throw new System.IO.IOException("Not a valid " + fileTypeName + " File");
			}
		}
		/// <summary>
		/// Close the file being read from.
		/// </summary>
		override public void Close() {
			if(_fs != null) _fs.Close();
			_fs = null;
		}
		// See if the data stream has the structure we expect.
		private bool IsMyFile(System.IO.Stream stream) {
			System.IO.BinaryReader br = null;
			if(stream == null) return false;
			try {
				stream.Seek(0, System.IO.SeekOrigin.Begin);
				br = new System.IO.BinaryReader(stream);
				// Only the first 256 characters are inspected, or fewer if the stream is shorter.
				int nCnt = 256;
				if(nCnt > br.BaseStream.Length) nCnt = (int)br.BaseStream.Length;
				// A stream shorter than 2 bytes is rejected outright.
				if(nCnt < 2) return false;
				char[] arr = br.ReadChars(nCnt);
				if(arr == null || arr.Length < 2) return false;

				bool bHasArrayChar = false;   //Just test that the chars look OK...just in case
				for(int i=0; i < arr.Length; ++i) {
					char c = char.ToLower(arr[i]);
					// Any character outside letters, digits, space, sign, underscore, quote, the
					// decimal point, the delimiter and line breaks marks the file as not delimited
					// text.
					if(!char.IsLetterOrDigit(c) && c != ' '  && c != _sDecimal[0] && 
							c != '+' && c != '-' && c != '_' && c != _sDelim[0] &&
							c != '\r' && c != '\n' && c != '"')
						return false;
					// This requires at least one character other than a newline, so a file made
					// only of newlines is rejected.
					if(c != '\n') bHasArrayChar = true;
				}
				if(!bHasArrayChar) return false;
			}
			catch {}
			finally { stream.Seek(0, System.IO.SeekOrigin.Begin); }
			return true;
		}
		//Position in the stream we are currently reading
		private long ReadPosition {
			get { return _fs.Position; }
			set {
				// Seeking discards the current line buffer, so stale fields cannot be parsed at
				// the new position.
				_sLine = "";
				_iPos = 0;
				_fs.Position = (_iLinePos = value);
			}
		}
		//Read a line from the file
		bool ReadLine() {
			int c;
			_iPos = 0;
			// This records where the line started, so a caller can re-read it through ReadPosition
			// = _iLinePos.
			_iLinePos = ReadPosition;
			_sLine = "";
			try {
				while( (c = _fs.ReadByte()) != -1) {
					// Each byte maps directly to one char, so multi-byte encodings are not
					// decoded.
					char ch = (char)c;
					if(ch == '\r') continue;
					else if(ch == '\n') break;
					_sLine += ch;
				}
				// A final line without a newline still counts as a line; only an empty read at end
				// of file returns false.
				if(c == -1 && _sLine.Length == 0) return false;  //Eof
			} catch { return false; }
			return true;
		}
		//Move _iPos past spaces
		private void SkipSpace() {
			// With a space delimiter, the spaces themselves separate fields, so they must not be
			// skipped.
			if(_sDelim == " ") return;
			while(_iPos < _sLine.Length && _sLine[_iPos] == ' ') ++_iPos;
		}
		//Get the next delimited field
		private bool NextField(out string sField) {
			sField = "";

			SkipSpace();
			if(_iPos >= _sLine.Length) return false;
			bool bQuoted = false;
			// Inside quotes, delimiters are kept as part of the field, and a doubled quote ""
			// yields a single quote.
			if(_sLine[_iPos] == '"') { bQuoted = true; ++_iPos; }
			for( ; _iPos < _sLine.Length; ++_iPos) {
				char ch = _sLine[_iPos];
				if(!bQuoted && ch == _sDelim[0]) break;
				if(ch == '"') {
					if((_iPos < _sLine.Length - 1) && _sLine[_iPos+1] == '"') { //Doubled quotes become single quotes
						sField += ch;
						++_iPos;
					} else break;     //End quote found, called done
				}
				else sField += ch;		//Not an end quote, just add it
			}
			// Quoted fields keep their spaces exactly as written.
			if(!bQuoted) sField = sField.Trim();  //Trim leading & trailing spaces if field is not quoted
			// After a closing quote, any text up to the next delimiter is skipped.
			_iPos = _sLine.IndexOf(_sDelim, _iPos);
			if(_iPos >= 0) _iPos += _sDelim.Length;
			else _iPos = _sLine.Length;
			return true;
		}
		/// <summary>
		/// Get the next field as an object (double, float, int, short, bool, or string are the
		/// types that are supported).
		/// </summary>
		/// <returns></returns>
		private object ObjNextField() {
			string sField;
			// Empty fields become null, just like a missing field.
			if(!NextField(out sField) || sField.Length == 0) return null;
			// TRUE and FALSE must be uppercase; these match the keywords the writer emits.
			if(sField == "TRUE") return true;
			else if(sField == "FALSE") return false;
			// The writer's words for NaN and the infinities are read as float.
			else if(sField == "NaN" || sField == "Infinity" || sField == "-Infinity") return float.Parse(sField, System.Globalization.CultureInfo.InvariantCulture);

			int i = 0;
			// nSigDigits counts significant digits from the first nonzero digit. For example,
			// "0.00123" gives 3.
			if(sField[i] == '+' || sField[i] == '-') ++i;  //Check sign - skip

			int nSigDigits = 0;
			bool bGotPointOrExp = false;
			bool bSig = false;
			bool bIsNum = false;
			for( ; i < sField.Length && char.IsDigit(sField[i]); ++i) { //Check first ints
				if(sField[i] != '0') bSig = true;
				if(bSig) ++nSigDigits;
				bIsNum = true;
			}
			if(i < sField.Length && sField[i] == _sDecimal[0]) { //Check for fractional part - after decimal
				bGotPointOrExp = true;
				++i;
				for( ; i < sField.Length && char.IsDigit(sField[i]); ++i) {
					if(sField[i] != '0') bSig = true;
					if(bSig) ++nSigDigits;
					bIsNum = true;
				}
			}
			if(i < sField.Length) {  //Check exponent
				if(char.ToUpper(sField[i]) == 'D' || char.ToUpper(sField[i]) == 'E') {
					bGotPointOrExp = true;
					++i;
					if(i < sField.Length && (sField[i] == '+' || sField[i] == '-')) ++i;
					for( ; i < sField.Length && char.IsDigit(sField[i]); ++i) { }
				}
			}
			// Leftover characters, or no digits at all, mean the field is treated as a string. For
			// example, "1.2x" and "e5" both stay strings.
			if(i < sField.Length || !bIsNum) return sField;  //Not a numeric, return the raw string

			//Even if .ToString() generated "NaN" as the string, it would fail to convert.
			sField = sField.Replace(".", _sDecimal);
			double d = 0;
			// A D exponent, which double.Parse does not know, is parsed as E.
			try { d = double.Parse(sField.Replace('D', 'E').Replace('d', 'E')); }
			catch { return sField; }

			// Any field with a decimal point or exponent becomes float, unless it has more than 7
			// significant digits or exceeds the float range, in which case it is a double.
			// Integers become short or int, or float beyond the int range. For example, "3" gives
			// a short, "40000" an int, "1.5" a float, and "1.23456789" a double.
			if(Math.Abs(d) > float.MaxValue || (bGotPointOrExp && nSigDigits > 7)) return d;
			else if(bGotPointOrExp || d > int.MaxValue || d < int.MinValue) return (float)d;
			else if(d > short.MaxValue || d < short.MinValue) return (int)Math.Round(d);
			return (short)Math.Round(d);
		}
		private short RankType(Type typ) {
			// The ranking is none < bool < short < int < float < double; any other type ranks 0
			// like bool, so a column of bools sets the type and the widest numeric type seen wins.
			if(typ == null) return -1;
			TypeCode code = System.Type.GetTypeCode(typ);
			if(code == TypeCode.Int16) return 1;
			else if(code == TypeCode.Int32) return 2;
			else if(code == TypeCode.Single) return 3;
			else if(code == TypeCode.Double) return 4;
			return 0;
		}
		//Convert a double to a float (doesn't work when assigning from inside arrays)
		private float d2f(double val) {
			if(val > float.MaxValue) return float.MaxValue;
			else if(val < float.MinValue) return float.MinValue;
			return (float)val;
		}
		//Count array data  and check the type
		private void CountArrayData(bool bAllowComplex, out int nPnts, out Type maxType, out bool bComplex) {
			maxType = null;
			bComplex = false;
			nPnts = 0;
			// The current position is saved so the rows can be re-read after counting.
			_iLineBegin = ReadPosition;
			Console.WriteLine("CountArrayData: begin pos = {0}", _iLineBegin);
			_iLineEnd = _iLineBegin;
			_iPos = 0;
			object objA = null, objB = null;
			bool bFirst = true;
			while(ReadLine()) {
				objA = ObjNextField();
				objB = ObjNextField();
				// Only the first row decides whether the data is complex, by checking for a
				// numeric second field.
				if(bFirst) { bFirst = false; bComplex = bAllowComplex && objB != null && !(objB is string); }
				// The first line with a non-numeric or empty first field ends the array.
				if(objA == null || objA is string) break;

				if(RankType(objA.GetType()) > RankType(maxType)) maxType = objA.GetType();
				if(bComplex && objB != null && RankType(objB.GetType()) > RankType(maxType)) maxType = objB.GetType();
				++nPnts;
			}
			// _iLinePos is the start of the line that ended the array, so the next header read
			// begins there.
			_iLineEnd = _iLinePos;
			Console.WriteLine("CountArrayData: end pos = {0}", _iLineEnd);
			// Seeking back means ReadMatData re-reads the same rows that were just counted.
			ReadPosition = _iLineBegin;
		}
		/// <summary>
		/// Read KeyMatrix header - sets parameter type and/or number of data elements.
		/// </summary>
		/// <returns>KeyMatrix with header information read in</returns>
		override public KeyMatrix ReadMatHdr() {
			_mat.Clear();
			// This skips past any array counted earlier, even if its data was never read.
			if(_iLineEnd >= 0) ReadPosition = _iLineEnd;
			_iLineEnd = -1;
			object obj = null;
			// Read lines until we get a valid matrix name
			while(ReadLine()) {
				obj = ObjNextField();
				// Blank lines and lines with empty first fields are skipped.
				if(obj != null) break;
			}
			if(obj == null) return null;
			object valA = obj;
			object valB = ObjNextField();   //Grab first data value if present

			if(valA.GetType() == typeof(string)) {
				// When a name and a value sit on one line, the matrix is a single key value.
				if(valB != null) {
					_mat.Set((string)valA, valB);
					return _mat;
				}
				int nNumPnts;
				Type typ;
				bool bComplex;
				CountArrayData(true, out nNumPnts, out typ, out bComplex);
				// A name with no rows after it becomes an empty-string value rather than a
				// zero-length array.
				if(nNumPnts == 0) _mat.Set((string)valA, "");
				else _mat.Set((string)valA, nNumPnts, typ, bComplex);
				return _mat;
			}

			// A line that starts with a number begins an unnamed array, so it is re-read as data.
			ReadPosition = _iLinePos;		//Hit our first number, back up to the beginning of the line
			int nNumPnts1;
			Type typ1;
			bool bComplex1;
			CountArrayData(true, out nNumPnts1, out typ1, out bComplex1);
			_mat.Set("", nNumPnts1, typ1, bComplex1);
			return _mat;
		}
		/// <summary>
		/// Read Matrix data
		/// </summary>
		/// <param name="nOffset">Offset to start reading from (for case of multiple calls,
		///		which could happen for HDF5 files for instance)</param>
		/// <param name="nCnt">Number of values to read, -1 for all remaining values</param>
		/// <returns>KeyMatrix read (with its data portion filled in based on values
		///		that were read)</returns>
		override public KeyMatrix ReadMatData(int nOffset, int nCnt) {
			if(!_mat.IsArray) {
				// A single value is already loaded by ReadMatHdr.
				if(_mat.NumValues < 1) return null;
				return _mat;
			}
			// The offset and count are clamped to the row count, so a request past the end returns
			// null.
			if(nOffset > _mat.NumValues) nOffset = _mat.NumValues;
			if(nCnt > _mat.NumValues - nOffset || nCnt == -1) nCnt = _mat.NumValues - nOffset;
			if(nCnt <= 0) return null;
			Type typ = _mat.ValueType;
			int nStep = _mat.IsComplex ? 2 : 1;
			int nCnt2 = nCnt * nStep;
			// The array uses the widest type found while counting, and for complex data it holds
			// two elements per row.
			Array arr = Array.CreateInstance(typ, nCnt2);
			for(int i=0; i < nCnt2; ++i) {
				// Each row is read from the current stream position, so the offset only sizes the
				// array and does not skip rows.
				ReadLine();  // Array dimensions are set externally - must read the whole array!
				// Convert.ChangeType widens smaller parsed types, for example a short into a float
				// array. A null field converts to null, which SetValue rejects for value types.
				arr.SetValue(Convert.ChangeType(ObjNextField(), typ), i);
				if(_mat.IsComplex) arr.SetValue(Convert.ChangeType(ObjNextField(), typ), i + 1);
				// For complex data this advances two slots per row.
				i += nStep - 1;
			}
			_mat.Set(arr, nOffset);
			return _mat;
		}
	}
}
