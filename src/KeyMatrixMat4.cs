/*
 * Holds one matrix of a version 4 MAT file: its packed type code, shape, complex flag, name and
 * the raw bytes of its real and imaginary parts. Reading runs ReadHdr first, which detects the
 * byte order and records where the data starts. ReadData then seeks to a slice of the real part
 * and the matching slice of the imaginary part, and DoubleVal and StringVal decode those bytes.
 * Writing runs one of the Set methods, which build a little-endian numeric or text matrix from
 * typed arrays, then WriteHdr and WriteData, which record the data start in DataBegin. ReadHdr and
 * every Set method clear the previous matrix first, so an instance holds one matrix at a time.
 */
using System;
using System.Text;
using System.IO;

namespace Agilent.Vsa.IO
{
    /// <summary>
    /// Reads and writes Version 4 MAT Files.
    /// </summary>
    public class KeyMatrixMat4 : KeyMatrix
    {

        /// <summary>
        /// The type code packs four decimal digits: machine times 1000, reserved times 100, data
        /// type times 10 and matrix type times 1. For example, 1020 decodes as machine 1
        /// (m4mBigEnd), reserved 0, data type 2 (m4iINT32) and matrix type 0 (m4tNumeric).
        /// M4T_MPY_FORMAT doubles as the modulus of 10 that isolates each digit.
        /// </summary>
        public const int M4T_MPY_MACHINE = (1000);	/* Machine */
        public const int M4T_MPY_RESERVE = (100);	/* Reserved */
        public const int M4T_MPY_FORMAT = (10);	/* Type */
        public const int M4T_MPY_MATRIX = (1);	/* Type */


        /// <summary>
        /// Packed type code as decoded by Machine, DataType and MatType; it is read from or written
        /// to the header unchanged.
        /// </summary>
        private int _type;
        private int _nrows;
        private int _ncols;
        /// <summary>
        /// Nonzero marks the matrix as complex, which means an imaginary block of the same size
        /// follows the real block in the file.
        /// </summary>
        private int _imagf;
        /// <summary>
        /// Stream offset of the first real-data byte. ReadHdr sets it after the name, and WriteData
        /// sets it before writing. ReadData, DataBegin and DataEnd all measure from it.
        /// </summary>
        private long _fStart;
        /// <summary>
        /// Set when the type code only became valid after reversing its bytes; every later header
        /// integer and every multi-byte element is then reversed as well.
        /// </summary>
        private bool _bSwap;
        private string _sName;
        /// <summary>
        /// Raw element bytes in file order. After ReadData they hold only the loaded slice, so
        /// element 0 of the buffer is element nOffset of the matrix.
        /// </summary>
        private byte[] _rData;
        private byte[] _iData;
        private int _nAllocBytes;
        private ASCIIEncoding _ascEncode = new ASCIIEncoding();

        /// <summary>
        /// KeyMatrixMat4
        /// </summary>
        public KeyMatrixMat4()
        {
            // Starts as an empty 0 x 0 real matrix with no name and no buffers.
            Init();
        }

        /// <summary>
        /// ~KeyMatrixMat4
        /// </summary>
        ~KeyMatrixMat4()
        {
            Clear();
        }

        /// <summary>
        /// Init
        /// </summary>
        private void Init()
        {
            // Type 0 decodes as a little-endian, double, numeric matrix.
            _bSwap = false;
            _fStart = 0;
            _type = _nrows = _ncols = _imagf = 0;
            _rData = _iData = null;
            _nAllocBytes = 0;
            _sName = null;
        }

        /// <summary>
        /// Clear
        /// </summary>
        private void Clear()
        {
            _sName = null;
            FreeData();
            Init();
        }

        /// <summary>
        /// FreeData
        /// </summary>
        private void FreeData()
        {
            _rData = null;
            _iData = null;
            _nAllocBytes = 0;
        }

        /// <summary>
        /// AllocData
        /// </summary>
        /// <param name="nBytes"></param>
        private void AllocData(int nBytes)
        {
            // The buffers only grow: a request no larger than the current allocation keeps them. A
            // complex matrix gets an imaginary buffer of the same size.
            if (nBytes <= _nAllocBytes)
                return;
            FreeData();
            _rData = new byte[nBytes];
            if (_rData == null)
                return;
            if (IsComplex)
            {
                _iData = new byte[nBytes];
                if (_iData == null)
                { 
                    FreeData(); 
                    return; 
                }
            }
            _nAllocBytes = nBytes;
        }

        /// <summary>
        /// ElemBytes
        /// </summary>
        public int ElemBytes
        {
            // Bytes per element of one part, for example 8 for m4iDOUBLE. An undefined data type
            // gives 0, which IsDataSupported rejects.
            get 
            {
                switch(DataType)
                {
                    case M4DataType.m4iDOUBLE : 
                        return 8;
                    case M4DataType.m4iSINGLE : 
                        return 4;
                    case M4DataType.m4iINT32 : 
                        return 4;
                    case M4DataType.m4iINT16 : 
                        return 2;
                    case M4DataType.m4iUINT16 : 
                        return 2;
                    case M4DataType.m4iUINT8 : 
                        return 1;
                }
                return 0; 
            }
        }

        /// <summary>
        /// Machine
        /// </summary>
        private M4Machine Machine
        {
            // The thousands digit of the type code; for example, 1020 gives 1.
            get { return (M4Machine) ((_type / M4T_MPY_MACHINE) % M4T_MPY_FORMAT); }
        }

        /// <summary>
        /// DataType
        /// </summary>
        private M4DataType DataType
        {
            // The tens digit of the type code; for example, 1020 gives 2.
            get { return (M4DataType) ((_type / M4T_MPY_FORMAT) % M4T_MPY_FORMAT); }
        }

        /// <summary>
        /// MatType
        /// </summary>
        private M4MatType MatType
        {
            // The units digit of the type code; for example, 1020 gives 0.
            get { return (M4MatType) ((_type / M4T_MPY_MATRIX) % M4T_MPY_FORMAT); }
        }

        /// <summary>
        /// IsValidType
        /// </summary>
        private bool IsValidType
        {
            get
            {
                // The type code must lie within 0 to 4999, because m4m_Count is 5. This also
                // rejects a negative value, which a byte-swapped code often is.
                if (_type < 0 || _type >= ((int) M4Machine.m4m_Count) * M4T_MPY_MACHINE)
                    return false;
                if (Machine >= M4Machine.m4m_Count)
                    return false;
                // The hundreds digit is reserved and must be 0, so 1120 is rejected.
                if ((_type / M4T_MPY_RESERVE) % M4T_MPY_FORMAT != 0)			/* Reserved */
                    return false;
                if (DataType >= M4DataType.m4i_Count)
                    return false;
                if (MatType >= M4MatType.m4t_Count)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// IsDataSupported
        /// </summary>
        private bool IsDataSupported
        {
            get
            {
                // Only the two byte orders are decoded, so VAX and Cray machine codes are
                // rejected. Sparse matrices are rejected as well.
                if (Machine > M4Machine.m4mBigEnd)
                    return false;
                if (MatType > M4MatType.m4tText)
                    return false;
                return (ElemBytes != 0);
            }
        }

        /// <summary>
        /// ReadInt32
        /// </summary>
        /// <param name="fd"></param>
        /// <returns></returns>
        private int ReadInt32(BinaryReader fd)
        {
            // BinaryReader reads little-endian, so the file's big-endian integers come out
            // reversed until _bSwap is set.
            int nVal = fd.ReadInt32();
            if (_bSwap)
                ByteSwapper.Int32(ref nVal);
            return nVal;
        }

        /// <summary>
        /// ReadString
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="nBytes"></param>
        /// <returns></returns>
        private string ReadString(BinaryReader fd, int nBytes)
        {
            if (nBytes == 0)
                return ("");
            byte[] data = fd.ReadBytes (nBytes);
            // The last of the nBytes is the name's terminating zero and is dropped. For example, a
            // length of 4 reads 4 bytes and keeps 3 characters.
            return _ascEncode.GetString (data, 0, nBytes - 1);
        }

        /// <summary>
        /// ReadHdr
        /// </summary>
        /// <param name="fd"></param>
        public void ReadHdr(BinaryReader fd)
        {
            // Clear drops the previous matrix, including its swap flag, so byte order is detected
            // again for each header.
            Clear();
            _type = ReadInt32(fd);
            // The byte order is detected from the type code alone. A big-endian 1000 arrives as
            // bytes 00 00 03 E8 and reads as a negative number, which fails validation; reversing
            // the bytes gives 1000, and _bSwap stays set for the rest of this matrix.
            if (!IsValidType)
            {
                _bSwap = true;
                ByteSwapper.Int32(ref _type);
                if (!IsValidType)
                    throw (new IOException("Not a valid matrix type in the MAT-File"));
            }
            _nrows = ReadInt32(fd);
            if (_nrows < 0)
                throw (new IOException("Not a valid matrix row count in the MAT-File"));
            _ncols = ReadInt32(fd);
            // The product is taken in long so that a row and column count whose product is too
            // large is caught instead of wrapping around.
            if (_ncols < 0 || (long) _nrows * _ncols > int.MaxValue)
                throw (new IOException("Not a valid matrix column count in the MAT-File"));
            _imagf = ReadInt32(fd);
            int imatnamelen = ReadInt32(fd);
            // At least 2 bytes are needed: one character plus the terminating zero.
            if (imatnamelen < 2)
                throw (new IOException("Not a valid matrix name in the MAT-File"));
            // On a seekable stream, a name length larger than the bytes left in the stream marks a
            // corrupt or foreign file before anything is allocated.
            if (fd.BaseStream.CanSeek && imatnamelen > fd.BaseStream.Length - fd.BaseStream.Position)
                throw (new IOException("Not a valid matrix name in the MAT-File"));
            _sName = ReadString(fd, imatnamelen);
            // The data follows the name directly, so the current position is where the real block
            // begins.
            _fStart = fd.BaseStream.Position;
        }

        /// <summary>
        /// DataBegin
        /// </summary>
        public long DataBegin
        {
            get { return (_fStart); }
        }

        /// <summary>
        /// DataEnd
        /// </summary>
        public long DataEnd
        {
            // The position just past this matrix's data, and so where the next header starts. For
            // example, with _fStart 30, NumValues 3 and complex doubles, this gives 30 + 3 * 8 * 2
            // = 78.
            get { return (_fStart +  (long) NumValues * ElemBytes * (IsComplex ? 2 : 1)); }
        }

        /// <summary>
        /// ReadData
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="nOffset"></param>
        public void ReadData(BinaryReader fd, int nOffset)
        {
            // An nCnt of -1 means all elements from nOffset to the end.
            ReadData(fd, nOffset, -1);
        }

        /// <summary>
        /// ReadData
        /// </summary>
        /// <param name="fd"></param>
        public void ReadData(BinaryReader fd)
        {
            ReadData(fd, 0, -1);
        }

        /// <summary>
        /// ReadData
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="nOffset"></param>
        /// <param name="nCnt"></param>
        public void ReadData(BinaryReader fd, int nOffset, int nCnt)
        {
            if (!IsDataSupported)
                throw (new IOException("Not a supported matrix data type in the MAT-File"));
            // A count of 0 returns at once, leaving the previously loaded buffers in place.
            if (nCnt == 0)
                return;
            // nOffset may equal NumValues, which loads nothing. Only an offset that is negative or
            // past the end throws.
            int nDataLeft = NumValues - nOffset;
            if (nOffset < 0 || nDataLeft < 0)
                throw(new IOException("Read past end of a matrix in the MAT-File")); 
            if (nDataLeft == 0)
                return;
            // A positive count must fit in what is left after nOffset. A negative count takes
            // everything that is left.
            if (nCnt > 0)
            {
                if (nCnt > nDataLeft)
                    throw(new IOException("Read past end of a matrix in the MAT-File")); 
                if (nCnt < nDataLeft)
                    nDataLeft = nCnt;
            }
            
            long nBytesTotal = (long) nDataLeft * ElemBytes;
            long fPos = _fStart + (long) nOffset * ElemBytes;
            // The end is checked at the end of the imaginary slice, which starts NumValues
            // elements after the real slice. For example, with 10 doubles, an offset of 2 and a
            // count of 3: fPos is _fStart + 16, 24 bytes are read, and fEnd is _fStart + 16 + 24 +
            // 80 = _fStart + 120.
            long fEnd = fPos + nBytesTotal + (IsComplex ? (long) NumValues * ElemBytes : 0);
            // The byte total must fit in an int because ReadBytes takes an int count. On a
            // seekable stream, a truncated file is refused before any seek.
            if (nBytesTotal > int.MaxValue || (fd.BaseStream.CanSeek && fEnd > fd.BaseStream.Length))
                throw(new EndOfStreamException("Read past end of the MAT-File")); 
            int nBytes = (int) nBytesTotal;
            AllocData(nBytes);
            // The stream is positioned absolutely, so ReadData does not depend on where the
            // previous read left it.
            if (fd.BaseStream.Seek(fPos, SeekOrigin.Begin) !=  fPos)
                throw(new EndOfStreamException("Seek past end of the MAT-File")); 
            // ReadBytes can return fewer bytes than asked at the end of the stream; DoubleVal's
            // length check then yields 0 for the missing elements.
            _rData = fd.ReadBytes(nBytes);
            if (IsComplex)
            {
                // The imaginary block holds all NumValues elements, so its slice starts one whole
                // real block after the real slice.
                fPos += (long) NumValues * ElemBytes;
                if (fd.BaseStream.Seek(fPos, SeekOrigin.Begin) !=  fPos)
                    throw(new EndOfStreamException("Seek past end of the MAT-File")); 
                _iData = fd.ReadBytes(nBytes);
            }
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="fd"></param>
        public void Read(BinaryReader fd)
        {
            // Reads the header and then every element of this matrix, leaving the stream at the
            // end of its data.
            ReadHdr(fd);
            ReadData(fd);
        }

        /// <summary>
        /// WriteString
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="val"></param>
        public void WriteString(BinaryWriter fd, string val)
        {
            // ASCIIEncoding writes one byte per character and replaces characters outside ASCII
            // with '?'. The extra zero byte is the terminator that ReadString drops.
            byte[] data = _ascEncode.GetBytes (val);
            fd.Write (data);
            fd.Write (new byte[1]);
        }

        /// <summary>
        /// WriteHdr
        /// </summary>
        /// <param name="fd"></param>
        public void WriteHdr(BinaryWriter fd)
        {
            // BinaryWriter always writes little-endian, which matches the machine digit 0 that the
            // Set methods leave in _type.
            fd.Write(_type);
            fd.Write(_nrows);
            fd.Write(_ncols);
            fd.Write(_imagf);
            // The length counts the terminating zero, so a name of "x" stores 2.
            fd.Write(_sName.Length + 1);
            WriteString(fd, _sName);
        }

        /// <summary>
        /// WriteZero
        /// </summary>
        /// <param name="fd"></param>
        /// <param name="nBytes"></param>
        private void WriteZero(BinaryWriter fd, int nBytes)
        {
            // Zeros are written in chunks of at most 1024 bytes. For example, 2500 bytes are
            // written as 1024, 1024 and 452.
            const int BufLen = 1024;
            byte[] zero = new byte[BufLen];
            for (int i = 0; i < zero.Length; i++)
                zero[i] = 0;
            int nWrite;

            while (nBytes > 0)
            {
                if ((nWrite = zero.Length) > nBytes)
                    nWrite = nBytes;
                fd.Write (zero, 0, nWrite);
                nBytes -= nWrite;
            }
        }

        /// <summary>
        /// Write the Mat file
        /// </summary>
        /// <param name="fd"></param>
        public void WriteData(BinaryWriter fd)
        {
            // _rData and _iData must hold at least NumValues * ElemBytes bytes.
            int nBytes = NumValues * ElemBytes;
            // Recording the start here lets DataBegin give the offset of this matrix's real block
            // for later in-place updates.
            _fStart = fd.BaseStream.Position;
            // A part with no data is written as zeros, so the block keeps the size that the header
            // promises.
            if (_rData != null)
                fd.Write(_rData, 0, nBytes);
            else
                WriteZero(fd, nBytes);
            // For a complex matrix, the imaginary block follows the real block immediately, and is
            // zero-filled when no imaginary data was given.
            if (IsComplex)
            {
                if (_iData != null)
                    fd.Write(_iData, 0, nBytes);
                else
                    WriteZero(fd, nBytes);
            }
        }

        /// <summary>
        /// Write the Mat file
        /// </summary>
        /// <param name="fd"></param>
        public void Write(BinaryWriter fd)
        {
            WriteHdr(fd);
            WriteData(fd);
        }
    
        /// <summary>
        /// Name
        /// </summary>
        public override string Name
        {
            get 
            {
                return ((_sName != null) ? _sName : ("")); 
            }
        }

        /// <summary>
        /// IsComplex
        /// </summary>
        public override bool IsComplex
        {
            get { return (_imagf != 0); }
        }

        /// <summary>
        /// ValueType
        /// </summary>
        public override Type ValueType
        {
            get
            { 
                // Text matrices report String. Numeric ones map each data type to a .NET type, and
                // anything else, including sparse, gives null.
                switch(MatType)
                {
                    case M4MatType.m4tText: 
                        return(typeof (System.String));
                    case M4MatType.m4tNumeric: 
                        switch(DataType)
                        {
                            case M4DataType.m4iUINT8 : 
                                // Byte elements are reported as Boolean, matching how SetBool
                                // stores true as 1 and false as 0.
                                return(typeof (System.Boolean));
                            case M4DataType.m4iINT16 : 
                                return(typeof (System.Int16));
                            case M4DataType.m4iINT32 : 
                                return(typeof (System.Int32));
                            case M4DataType.m4iUINT16 : 
                                // Unsigned 16-bit values are reported as Int32 because values up
                                // to 65535 do not fit in Int16.
                                return(typeof (System.Int32));
                            case M4DataType.m4iSINGLE : 
                                return(typeof (System.Single));
                            case M4DataType.m4iDOUBLE : 
                                return(typeof (System.Double));
                        }
                        break;
                }
                return(null); 
            }
        }

        /// <summary>
        /// DataTypeString
        /// </summary>
        public override string DataTypeString
        {
            get
            { 
                // Gives the enum member's name for the tens digit, or "UNKNOWN" when the digit
                // lies beyond the defined data types.
                switch(DataType)
                {
                    case M4DataType.m4iDOUBLE : 
                        return("m4iDOUBLE");
                    case M4DataType.m4iSINGLE : 
                        return("m4iSINGLE");
                    case M4DataType.m4iINT32 : 
                        return("m4iINT32");
                    case M4DataType.m4iINT16 : 
                        return("m4iINT16");
                    case M4DataType.m4iUINT16 : 
                        return("m4iUINT16");
                    case M4DataType.m4iUINT8 : 
                        return("m4iUINT8");
                }
                return("UNKNOWN"); 
            }
        }

        /// <summary>
        /// NumRows
        /// </summary>
        public override int NumRows
        {
            get { return (_nrows); }
        }

        /// <summary>
        /// NumColumns
        /// </summary>
        public override int NumColumns
        {
            get { return (_ncols); }
        }

        /// <summary>
        /// DoubleVal
        /// </summary>
        /// <param name="i"></param>
        /// <param name="ePart"></param>
        /// <returns></returns>
        public override double DoubleVal(int i, ComplexPart ePart)
        {
            // The imaginary part is read from _iData, which stays null for a real matrix, so a
            // real matrix answers 0 for the imaginary part.
            byte[] pData = (ePart == ComplexPart.Real) ? _rData : _iData;
            // An index out of range or past the loaded elements, or a part that was never loaded,
            // yields 0 rather than an exception.
            if (i < 0 || i >= NumValues || pData == null || (long) i * ElemBytes >= pData.Length)
                return (0.0);
            switch(DataType)
            {
                case M4DataType.m4iDOUBLE : 
                    // The element offset is i times the element size; for example, element 3 of a
                    // double part starts at byte 24 of the loaded slice.
                    double dVal = System.BitConverter.ToDouble (pData, i * 8);
                    if (_bSwap)
                        ByteSwapper.Double (ref dVal);
                    return (dVal); 
                case M4DataType.m4iSINGLE : 
                    float sVal = System.BitConverter.ToSingle (pData, i * 4);
                    if (_bSwap)
                        ByteSwapper.Float (ref sVal);
                    return (sVal);   
                case M4DataType.m4iINT32 : 
                    int i32Val = System.BitConverter.ToInt32 (pData, i * 4);
                    if (_bSwap)
                        ByteSwapper.Int32 (ref i32Val);
                    return (i32Val); 
                case M4DataType.m4iINT16 : 
                    short i16Val = System.BitConverter.ToInt16 (pData, i * 2);
                    if (_bSwap)
                        ByteSwapper.Int16 (ref i16Val);
                    return (i16Val); 
                case M4DataType.m4iUINT16 : 
                    short ui16Val = System.BitConverter.ToInt16 (pData, i * 2);
                    if (_bSwap)
                        ByteSwapper.Int16 (ref ui16Val);
                    // The value is read as signed and then cast to ushort, so the bytes FF FF give
                    // 65535 instead of -1.
                    return ((ushort) ui16Val); 
                case M4DataType.m4iUINT8 : 
                    // A single byte has no byte order to reverse.
                    return (pData[i]); 
            }
            return (0.0); 
        }
        
        /// <summary>
        /// StringVal
        /// </summary>
        public override string StringVal
        {
            get
            {
                // Only text matrices give a string, and any other type gives an empty string. Each
                // real element holds one character code.
                if (ValueType != typeof (System.String))
                    return ("");
                int nVal = NumValues;
                byte[] asc = new byte[nVal];
                for (int i = 0; i < nVal; i++)
                {
                    double dVal = DoubleVal (i, ComplexPart.Real);
                    short chVal = 0;
                    // Codes are clamped to the range -128 to 255 and then truncated. The cast to
                    // byte maps negative values by their low byte, so -1 becomes 255. For example,
                    // 72.0 becomes 'H'.
                    if (dVal > byte.MaxValue)
                        chVal = byte.MaxValue;
                    else if (dVal < sbyte.MinValue)
                        chVal = sbyte.MinValue;
                    else
                        chVal = (short) dVal;
                    asc[i] = (byte) chVal;
                }
                // ASCIIEncoding turns bytes above 127 into '?'.
                return (_ascEncode.GetString (asc));
            }
        }

        /// <summary>
        /// Set
        /// </summary>
        private void Set()
        {
            // Resets to a little-endian double numeric 1 x 1 matrix, which SetData then adjusts.
            Clear();
            _type = 0;
            _nrows = _ncols = 1;
        }

        /// <summary>
        /// SetData
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="dataType"></param>
        /// <param name="fReal"></param>
        /// <param name="fImag"></param>
        /// <param name="nLen"></param>
        /// <param name="bComplex"></param>
        private void SetData(string sName, M4DataType dataType, byte[] fReal, byte[] fImag, int nLen, bool bComplex)
        {
            // max uses column direction
            SetData (sName, dataType, fReal, fImag, nLen, bComplex, 1);
        }

        /// <summary>
        /// Builds a real column vector unless imaginary bytes are given; SetStr uses this form.
        /// </summary>
        private void SetData(string sName, M4DataType dataType, byte[] fReal, byte[] fImag, int nLen)
        {
            // max uses column direction
            SetData (sName, dataType, fReal, fImag, nLen, false, 1);
        }

        /// <summary>
        /// fReal and fImag must each hold at least nLen * ElemBytes bytes.
        /// </summary>
        private void SetData(string sName, M4DataType dataType, byte[] fReal, byte[] fImag, int nLen, bool bComplex, int nCols)
        {
            Set();
            // Machine and matrix type stay 0, so the result is always little-endian numeric. For
            // example, m4iINT16 gives a type of 30.
            _type += ((int)dataType) * M4T_MPY_FORMAT;
            if (nCols > 1)
            {
                // Integer division drops any remainder from the shape: nLen 10 with nCols 3 gives
                // 3 rows of 3 columns.
                _nrows = nLen / nCols;
                _ncols = nCols;
            }
            else
                _nrows = nLen;
            
            // A matrix with no rows is stored as 0 x 0. This happens for nLen 0, or for nLen 2
            // with nCols 3.
            if (_nrows == 0)
                _ncols = 0;
            // Setting bComplex without imaginary data still marks the matrix as complex; WriteData
            // then writes a zero imaginary block.
            _imagf = ((fImag == null) && ! bComplex) ? 0 : 1;
            _sName = sName;
            // The bytes are copied, so the caller's arrays may change afterwards without affecting
            // the matrix.
            int nByte = nLen * ElemBytes;
            if (nByte > 0)
            {
                if (fReal != null)
                {
                    _rData = new byte[nByte];
                    if (_rData != null)
                    {
                        for (int i = 0; i < nByte; i++)
                            _rData[i] = fReal[i];
                    }
                }
                if (fImag != null)
                {
                    _iData = new byte[nByte];
                    if (_iData != null)
                    {
                        for (int i = 0; i < nByte; i++)
                            _iData[i] = fImag[i];
                    }
                }
            }
        }


        /// <summary>
        /// SetStr
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="val"></param>
        public void SetStr(string sName, string val)
        {
            byte[] pData = null;
            // Each character is stored as one double holding its ASCII code. For example, "Hi"
            // becomes 72.0 and 105.0, 16 bytes in all.
            int nLenAll = val.Length;
            if (nLenAll > 0)
            {
                byte[] asc = _ascEncode.GetBytes (val);
                pData = new byte[nLenAll * 8];
                int i, j, k;
                for (i = j = 0; i < nLenAll; i++)
                {
                    byte[] arr = BitConverter.GetBytes ((double) asc[i]);
                    for (k = 0; k < arr.Length; k++, j++)
                        pData[j] = arr[k];
                }
            }
            SetData (sName, M4DataType.m4iDOUBLE, pData, null, nLenAll);
            if (nLenAll > 0)
            {
                // SetData shaped the data as a column; text is stored as a single row of nLenAll
                // columns. An empty string stays 0 x 0.
                _ncols = nLenAll;
                _nrows = 1;
            }
            // This replaces the type code with 1: text matrix type, double data and little-endian
            // order.
            _type = (int) M4MatType.m4tText * M4T_MPY_MATRIX;
        }

        /// <summary>
        /// SetBool
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetBool(string sName, bool[] real, bool[] imag, int nLen, bool bComplex)
        {
            // Stores the values as a single column.
            SetBool (sName, real, imag, nLen, bComplex, 1);
        }
        
        /// <summary>
        /// SetBool
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetBool(string sName, bool[] real, bool[] imag, int nLen)
        {
            // Stores the values as a single real column unless imag is given.
            SetBool (sName, real, imag, nLen, false, 1);
        }

        /// <summary>
        /// SetBool
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetBool(string sName, bool[] real, bool[] imag, int nLen, bool bComplex, int nCols)
        {
            // Each value becomes one byte, 1 for true and 0 for false.
            byte[] fReal = null;
            byte[] fImag = null;
            // A length below 1 gives no bytes, and SetData stores the matrix as 0 x 0.
            if (real != null)
                fReal = ArrayConverter.GetBytes (real, nLen);
            if (imag != null)
                fImag = ArrayConverter.GetBytes (imag, nLen);
            SetData (sName, M4DataType.m4iUINT8, fReal, fImag, nLen, bComplex, nCols);
        }

        /// <summary>
        /// SetShort
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetShort(string sName, short[] real, short[] imag, int nLen, bool bComplex)
        {
            // Stores the values as a single column.
            SetShort (sName, real, imag, nLen, bComplex, 1);
        }
        
        /// <summary>
        /// SetShort
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetShort(string sName, short[] real, short[] imag, int nLen)
        {
            // Stores the values as a single real column unless imag is given.
            SetShort (sName, real, imag, nLen, false, 1);
        }
        
        /// <summary>
        /// SetShort
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetShort(string sName, short[] real, short[] imag, int nLen, bool bComplex, int nCols)
        {
            // ArrayConverter lays out nLen values of 2 bytes each in host byte order.
            byte[] fReal = null;
            byte[] fImag = null;
            if (real != null)
                fReal = ArrayConverter.GetBytes (real, nLen);
            if (imag != null)
                fImag = ArrayConverter.GetBytes (imag, nLen);
            SetData (sName, M4DataType.m4iINT16, fReal, fImag, nLen, bComplex, nCols);
        }
        
        /// <summary>
        /// SetInt
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetInt(string sName, int[] real, int[] imag, int nLen, bool bComplex)
        {
            // Stores the values as a single column.
            SetInt (sName, real, imag, nLen, bComplex, 1);
        }
        
        /// <summary>
        /// SetInt
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetInt(string sName, int[] real, int[] imag, int nLen)
        {
            // Stores the values as a single real column unless imag is given.
            SetInt (sName, real, imag, nLen, false, 1);
        }
        
        /// <summary>
        /// SetInt
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetInt(string sName, int[] real, int[] imag, int nLen, bool bComplex, int nCols)
        {
            // ArrayConverter lays out nLen values of 4 bytes each in host byte order.
            byte[] fReal = null;
            byte[] fImag = null;
            if (real != null)
                fReal = ArrayConverter.GetBytes (real, nLen);
            if (imag != null)
                fImag = ArrayConverter.GetBytes (imag, nLen);
            SetData (sName, M4DataType.m4iINT32, fReal, fImag, nLen, bComplex, nCols);
        }
        
        /// <summary>
        /// SetFloat
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetFloat(string sName, float[] real, float[] imag, int nLen, bool bComplex)
        {
            // Stores the values as a single column.
            SetFloat (sName, real, imag, nLen, bComplex, 1);
        }
        
        /// <summary>
        /// SetFloat
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetFloat(string sName, float[] real, float[] imag, int nLen)
        {
            // Stores the values as a single real column unless imag is given.
            SetFloat (sName, real, imag, nLen, false, 1);
        }
        
        /// <summary>
        /// SetFloat
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetFloat(string sName, float[] real, float[] imag, int nLen, bool bComplex, int nCols)
        {
            // ArrayConverter lays out nLen values of 4 bytes each in host byte order.
            byte[] fReal = null;
            byte[] fImag = null;
            if (real != null)
                fReal = ArrayConverter.GetBytes (real, nLen);
            if (imag != null)
                fImag = ArrayConverter.GetBytes (imag, nLen);
            SetData (sName, M4DataType.m4iSINGLE, fReal, fImag, nLen, bComplex, nCols);
        }
        
        /// <summary>
        /// SetDouble
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetDouble(string sName, double[] real, double[] imag, int nLen, bool bComplex)
        {
            // Stores the values as a single column.
            SetDouble (sName, real, imag, nLen, bComplex, 1);
        }
        
        /// <summary>
        /// SetDouble
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetDouble(string sName, double[] real, double[] imag, int nLen)
        {
            // Stores the values as a single real column unless imag is given.
            SetDouble (sName, real, imag, nLen, false, 1);
        }
        
        /// <summary>
        /// SetDouble
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public void SetDouble(string sName, double[] real, double[] imag, int nLen, bool bComplex, int nCols)
        {
            // ArrayConverter lays out nLen values of 8 bytes each in host byte order.
            byte[] fReal = null;
            byte[] fImag = null;
            if (real != null)
                fReal = ArrayConverter.GetBytes (real, nLen);
            if (imag != null)
                fImag = ArrayConverter.GetBytes (imag, nLen);
            SetData (sName, M4DataType.m4iDOUBLE, fReal, fImag, nLen, bComplex, nCols);
        }
    }

}
