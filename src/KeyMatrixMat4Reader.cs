using System;
using System.IO;

namespace Agilent.Vsa.IO
{
    /// <summary>
    /// Reads Version 4 MAT Files.
    /// </summary>
    public class KeyMatrixMat4Reader : KeyMatrixReader
    {
        private BinaryReader _fd;
        private bool _bHdr;
        private KeyMatrixMat4 _mat = new KeyMatrixMat4();

        /// <summary>
        /// KeyMatrixMat4Reader
        /// </summary>
        /// <param name="stream"></param>
        public KeyMatrixMat4Reader(Stream stream)
        {
            _fd = new BinaryReader(stream);
            try
            {
                // Only the first header is read here, to check the file; ReadMatHdr returns it
                // without reading it again.
                _mat.ReadHdr(_fd); /* Just verify the file */
            }
            catch
            {
                // Throw a nicer exception
                Close();
                // Every failure is reported as the same IOException, with the stream already
                // closed.
                throw(new IOException ("Not a valid version 4 MAT-File"));
            }
            _bHdr = true;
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
        /// ReadMatHdr grabs the next header and does not read the data.
        /// LoadMatData must be called to load the data.
        /// </summary>
        public override KeyMatrix ReadMatHdr()
        {
            // After the first call the reader seeks past the data of the previous matrix, real and
            // imaginary, to find the next header.
            if (!_bHdr)
            {
                if (_mat.DataEnd > 0 && _fd.BaseStream.Seek(_mat.DataEnd, SeekOrigin.Begin) !=  _mat.DataEnd)
                    return (null);
                try
                {
                    _mat.ReadHdr(_fd); 
                }
                catch
                {
                    // End of file, or any header error, is reported as null and not thrown.
                    return null;
                }
            }
            _bHdr = false;
            return (_mat);
        }

        /// <summary>
        /// Load the last header that was read with ReadMatHdr
        /// nCnt is the amount of data to load, -1 indicates to load all the data.
        /// </summary>
        /// <param name="nOffset"></param>
        /// <param name="nCnt"></param>
        public override KeyMatrix ReadMatData(int nOffset, int nCnt)
        {
            _mat.ReadData(_fd, nOffset, nCnt);
            return(_mat);
        }
    }
}
