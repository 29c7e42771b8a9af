using System;
using System.Text;

namespace Agilent.Vsa.IO
{
    /// <summary>
    /// ByteSwapper
    /// </summary>
    public class ByteSwapper
    {
        /// <summary>
        /// Reverses the order of bytes within a short (org 15-major)(th 8-major).
        /// </summary>
        /// <param name="val"></param>
        public static void Int16(ref short val) 
        {
            // BitConverter uses host byte order, so reversing the bytes switches between little-
            // and big-endian.
            byte[] arr = BitConverter.GetBytes (val);
            // Swaps the two halves pairwise from the ends toward the middle; bytes 01 02 become 02
            // 01.
            for (int nLen = arr.Length, i = 0; i < nLen/2; i++)
            {
                byte temp = arr[i];
                arr[i] = arr[nLen - 1 - i];
                arr[nLen - 1 - i] = temp;
            }
            val = BitConverter.ToInt16 (arr, 0);
        }

        /// <summary>
        /// Reverses the order of bytes within a int (org 31-major)(th 8-major).
        /// </summary>
        /// <param name="val"></param>
        public static void Int32(ref int val) 
        {
            byte[] arr = BitConverter.GetBytes (val);
            for (int nLen = arr.Length, i = 0; i < nLen/2; i++)
            {
                byte temp = arr[i];
                arr[i] = arr[nLen - 1 - i];
                arr[nLen - 1 - i] = temp;
            }
            val = BitConverter.ToInt32 (arr, 0);
        }

        /// <summary>
        /// Reverses the order of bytes within a float.
        /// </summary>
        /// <param name="val"></param>
        public static void Float(ref float val) 
        {
            byte[] arr = BitConverter.GetBytes (val);
            for (int nLen = arr.Length, i = 0; i < nLen/2; i++)
            {
                byte temp = arr[i];
                arr[i] = arr[nLen - 1 - i];
                arr[nLen - 1 - i] = temp;
            }
            val = BitConverter.ToSingle (arr, 0);
        }

        /// <summary>
        /// Reverses the order of bytes within a double.
        /// </summary>
        /// <param name="val"></param>
        public static void Double(ref double val) 
        {
            // Reverses all 8 bytes, so byte 0 moves to position 7.
            byte[] arr = BitConverter.GetBytes (val);
            for (int nLen = arr.Length, i = 0; i < nLen/2; i++)
            {
                byte temp = arr[i];
                arr[i] = arr[nLen - 1 - i];
                arr[nLen - 1 - i] = temp;
            }
            val = BitConverter.ToDouble (arr, 0);
        }
    }

    /// <summary>
    /// ArrayConverter
    /// </summary>
    public class ArrayConverter
    {
        /// <summary>
        /// GetBytes
        /// </summary>
        /// <param name="real"></param>
        /// <param name="nLen"></param>
        /// <returns></returns>
        public static byte[] GetBytes(bool[] real, int nLen)
        {
            // A length below 1 returns null, which SetData treats as no data for that part.
            if (nLen < 1)
                return (null);
            byte[] fReal = new byte[nLen];
            for (int i = 0; i < nLen; i++)
                fReal[i] = (byte) (real[i] ? 1 : 0);
            return (fReal);
        }

        /// <summary>
        /// GetBytes
        /// </summary>
        /// <param name="real"></param>
        /// <param name="nLen"></param>
        /// <returns></returns>
        public static byte[] GetBytes(short[] real, int nLen)
        {
            if (nLen < 1)
                return (null);
            // Two bytes per element in host byte order; the source array must hold at least nLen
            // values.
            byte[] fReal = new byte[nLen * 2];
            byte[] arr;
            for (int i = 0, j = 0; i < nLen; i++)
            {
                arr = BitConverter.GetBytes (real[i]);
                for (int k = 0; k < arr.Length; k++, j++)
                    fReal[j] = arr[k];
            }
            return (fReal);
        }

        /// <summary>
        /// GetBytes
        /// </summary>
        /// <param name="real"></param>
        /// <param name="nLen"></param>
        /// <returns></returns>
        public static byte[] GetBytes(int[] real, int nLen)
        {
            if (nLen < 1)
                return (null);
            byte[] fReal = new byte[nLen * 4];
            byte[] arr;
            for (int i = 0, j = 0; i < nLen; i++)
            {
                arr = BitConverter.GetBytes (real[i]);
                for (int k = 0; k < arr.Length; k++, j++)
                    fReal[j] = arr[k];
            }
            return (fReal);
        }

        /// <summary>
        /// GetBytes
        /// </summary>
        /// <param name="real"></param>
        /// <param name="nLen"></param>
        /// <returns></returns>
        public static byte[] GetBytes(float[] real, int nLen)
        {
            if (nLen < 1)
                return (null);
            byte[] fReal = new byte[nLen * 4];
            byte[] arr;
            for (int i = 0, j = 0; i < nLen; i++)
            {
                arr = BitConverter.GetBytes (real[i]);
                for (int k = 0; k < arr.Length; k++, j++)
                    fReal[j] = arr[k];
            }
            return (fReal);
        }

        /// <summary>
        /// GetBytes
        /// </summary>
        /// <param name="real"></param>
        /// <param name="nLen"></param>
        /// <returns></returns>
        public static byte[] GetBytes(double[] real, int nLen)
        {
            if (nLen < 1)
                return (null);
            byte[] fReal = new byte[nLen * 8];
            byte[] arr;
            for (int i = 0, j = 0; i < nLen; i++)
            {
                arr = BitConverter.GetBytes (real[i]);
                for (int k = 0; k < arr.Length; k++, j++)
                    fReal[j] = arr[k];
            }
            return (fReal);
        }
    }
}
