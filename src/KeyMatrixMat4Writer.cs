using System;
using System.IO;

namespace Agilent.Vsa.IO
{
    /// <summary>
    /// Writes Version 4 MAT Files.
    /// </summary>
    public class KeyMatrixMat4Writer : KeyMatrixWriter
    {
        private BinaryWriter _fd;
        private KeyMatrixMat4 _mat = new KeyMatrixMat4();

        /// <summary>
        /// KeyMatrixMat4Writer
        /// </summary>
        /// <param name="stream"></param>
        public KeyMatrixMat4Writer(Stream stream)
        {
            _fd = new System.IO.BinaryWriter(stream);
        }
        
        /// <summary>
        /// Close the file. 
        /// </summary>
        public override void Close()
        {
            if (_fd != null)
                _fd.Close();
            _fd = null;
        }

        /// <summary>
        /// Write string data to the file.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="val"></param>
        public override void Write(string sName, string val)
        {
            // Each Write call fills the shared matrix and appends its header and data at the
            // current stream position.
            _mat.SetStr(sName, val);
            _mat.Write(_fd);
        }

        /// <summary>
        /// Write to the Mat file.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        /// <param name="nCols"></param>
        public override void Write(string sName, bool[] real, bool[] imag, int nLen, bool bComplex, int nCols)
        {
            _mat.SetBool(sName, real, imag, nLen, bComplex, nCols);
            _mat.Write(_fd);
        }

        /// <summary>
        /// Write short data to the Mat file.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public override void Write(string sName, short[] real, short[] imag, int nLen, bool bComplex, int nCols)
        {
            _mat.SetShort(sName, real, imag, nLen, bComplex, nCols);
            _mat.Write(_fd);
        }
        
        /// <summary>
        /// Write int data to the Mat file.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public override void Write(string sName, int[] real, int[] imag, int nLen, bool bComplex, int nCols)
        {
            _mat.SetInt(sName, real, imag, nLen, bComplex, nCols);
            _mat.Write(_fd);
        }
        
        /// <summary>
        /// Write float data to the Mat file.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public override void Write(string sName, float[] fReal, float[] fImag, int nLen, bool bComplex, int nCols)
        {
            _mat.SetFloat(sName, fReal, fImag, nLen, bComplex, nCols);
            _mat.Write(_fd);
        }
        
        /// <summary>
        /// Write double data to the Mat file.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nLen"></param>
        public override void Write(string sName, double[] fReal, double[] fImag, int nLen, bool bComplex, int nCols)
        {
            _mat.SetDouble(sName, fReal, fImag, nLen, bComplex, nCols);
            _mat.Write(_fd);
        }

        /// <summary>
        /// WriteUpdateMat
        /// </summary>
        /// <param name="real"></param>
        /// <param name="imag"></param>
        /// <param name="nOffset"></param>
        /// <param name="nLen"></param>
        public override void WriteUpdateMat(byte[] real, byte[] imag, int nOffset, int nLen)
        {
            // Updates the most recently written matrix in place and then returns to the append
            // position, so later writes continue at the end.
            long fSavePos = _fd.BaseStream.Position;  
            if (real != null && nLen > 0)
            {
                // Offset and length are in elements; offset 4 of a double matrix is 32 bytes after
                // DataBegin.
                long fPos = _mat.DataBegin + nOffset * _mat.ElemBytes;
                if (_fd.BaseStream.Seek(fPos, SeekOrigin.Begin) !=  fPos)
                    throw(new EndOfStreamException("Seek past end of the MAT-File")); 
                // The caller's bytes are written unchanged, so they must already be in the
                // writer's byte order.
                _fd.Write(real, 0, nLen * _mat.ElemBytes);
            }
            if (_mat.IsComplex && imag != null && nLen > 0)
            {
                // Imaginary data starts NumValues elements after the real block.
                long fPos = _mat.DataBegin + (_mat.NumValues + nOffset) * _mat.ElemBytes;
                if (_fd.BaseStream.Seek(fPos, SeekOrigin.Begin) !=  fPos)
                    throw(new EndOfStreamException("Seek past end of the MAT-File")); 
                _fd.Write(imag, 0, nLen * _mat.ElemBytes);
            }
            if (_fd.BaseStream.Seek(fSavePos, SeekOrigin.Begin) !=  fSavePos)
                throw(new EndOfStreamException("Seek past end of the MAT-File")); 
        }
    }
}
