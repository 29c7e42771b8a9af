using System;
using System.IO;

namespace Agilent.Vsa.IO
{
    /// <summary>
    /// File
    /// </summary>
    public class KeyMatrixFile
    {
        /// <summary>
        /// CreateFileWriter
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="sFileType"></param>
        /// <returns></returns>
        public static KeyMatrixWriter CreateFileWriter(string sFileName, string sFileType)
        {
            // The file is created or truncated only once the type is known, so an unknown type
            // leaves an existing file as it was.
            Stream fd = null;
            try
            {
                // Accepts either "mat" or a filter pattern such as "*.mat"; the match ignores
                // case.
                if (sFileType.StartsWith ("*."))
                    sFileType = sFileType.Remove (0, 2);
                switch (sFileType.ToUpper())
                {
                    case "CSV" : 
                        return (new KeyMatrixTextCsvWriter(fd = File.Create(sFileName)));
                    case "MAT" : 
                        return (new KeyMatrixMat4Writer(fd = File.Create(sFileName)));
                    case "TXT" : 
                        return (new KeyMatrixTextTabWriter(fd = File.Create(sFileName)));
                }
                throw(new IOException ("Unknown File Type"));
            }
            catch
            {
                // The stream is closed on any failure so the file handle is not held.
                if (fd != null)
                    fd.Close();
                throw;
            }
        }
        
        /// <summary>
        /// Opens a Common.Shared.IO file. 
        /// </summary>
        /// <param name="sFileName"></param>
        /// <returns></returns>
        public static KeyMatrixReader OpenFileReader(string sFileName)
        {
            Stream fd = File.OpenRead(sFileName);
            int n0 = sFileName.LastIndexOf (".");
            // A name with no dot, or one ending in a dot, has no type and goes straight to the
            // fallbacks.
            string sType = (n0 < 0 || n0 >= (sFileName.Length - 1)) ? "" : sFileName.Substring (n0 + 1).ToUpper();
            KeyMatrixReader reader = null;
            try
            {
                switch(sType)
                {
                    case "CSV" : reader = new KeyMatrixTextCsvReader (fd); break;
                    case "MAT" : reader = new KeyMatrixMat4Reader (fd); break;
                    case "TXT" : reader = new KeyMatrixTextTabReader (fd); break;
                }
            }
            catch
            {
            }
            if (reader != null)
                return (reader);

            // Fallbacks try CSV, then MAT, then tab text; a reader that refuses the file closes
            // the stream, so each attempt after a refusal opens the file afresh.
            if (!fd.CanRead)
                fd = File.OpenRead(sFileName);
            try
            {
                reader = new KeyMatrixTextCsvReader (fd);
            }
            catch
            {
            }
            if (reader != null)
                return (reader);

            if (!fd.CanRead)
                fd = File.OpenRead(sFileName);
            try
            {
                reader = new KeyMatrixMat4Reader (fd);
            }
            catch
            {
            }
            if (reader != null)
                return (reader);

            if (!fd.CanRead)
                fd = File.OpenRead(sFileName);
            try
            {
                reader = new KeyMatrixTextTabReader (fd);
            }
            catch
            {
            }
            if (reader != null)
                return (reader);

            if (fd != null)
                fd.Close();
            throw(new IOException ("Unknown File Type"));
        }
    }
}
