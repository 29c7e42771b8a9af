/*
 * Tests value access on a matrix that has been read, the text formats under a comma-decimal
 * culture, and the byte helpers ByteSwapper and ArrayConverter. The first test reads back a MAT
 * file and a CSV file to check type conversions, shape properties and the type names each format
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Agilent.Vsa.IO;
using Xunit;

namespace KeyMatrixTests {
	public class ValueTests : KeyFileTest {
		[Fact]
		public void KeyMatrix_GivesValuesAndShape() {
			string path = WriteFile("v.mat", "mat", w => {
				// 1e40 and -1e40 lie outside float range.
				w.Write("Big", new double[] { 1e40, -1e40, 0.1 });
				w.Write("M", new double[] { 1, 2, 3, 4, 5, 6 }, null, 6, false, 2);
				w.Write("E", new float[0]);
			});
			KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(path);
			KeyMatrix m = reader.ReadMat();
			// FloatVal clamps out-of-range values to float.MaxValue and float.MinValue, while
			// DoubleVal keeps 1e40.
			Assert.Equal((float.MaxValue, float.MinValue, 0.1f), (m.FloatVal(0), m.FloatVal(1), m.FloatVal(2)));
			Assert.Equal(1e40, m.DoubleVal());
			Assert.Equal(new double[] { float.MaxValue, float.MinValue, 0.1f }, m.FloatVector());
			// A real matrix has no imaginary vector, so both accessors return null rather than
			// zeros.
			Assert.Null(m.FloatVector(ComplexPart.Imaginary));
			Assert.Null(m.DoubleVector(ComplexPart.Imaginary));
			// A 3x1 column counts as a vector and not as a two-dimensional matrix.
			Assert.Equal(("m4iDOUBLE", typeof(double), true, false), (m.DataTypeString, m.ValueType, m.IsVector, m.IsMatrix2));
			m = reader.ReadMat();
			// Six values written with 2 as the last argument read back as 3 rows by 2 columns.
			Assert.Equal((3, 2, "3x2", true, false), (m.NumRows, m.NumColumns, m.DimString, m.IsMatrix2, m.IsVector));
			m = reader.ReadMat();
			Assert.Equal(("E", "m4iSINGLE", false), (m.Name, m.DataTypeString, m.IsVector));
			// A zero-length matrix gives null vectors, not empty arrays.
			Assert.Null(m.DoubleVector());
			Assert.Null(m.FloatVector());
			reader.Close();

			reader = KeyMatrixFile.OpenFileReader(WriteText("v.csv", "S,text\nF,0.1\n"));
			m = reader.ReadMat();
			// Text matrices report the .NET type name. A string's DoubleVal is 0, and a number's
			// StringVal is empty.
			Assert.Equal(("text", "System.String", 0.0), (m.StringVal, m.DataTypeString, m.DoubleVal()));
			m = reader.ReadMat();
			Assert.Equal(("", "System.Single", 0.1), (m.StringVal, m.DataTypeString, m.DoubleVal()));
			reader.Close();
		}

		[Fact]
		public void TextFiles_ReadBackUnderACommaDecimalCulture() {
			// In de-DE the decimal separator is a comma, the same character as the CSV delimiter.
			// Files written under it must still read back the same values.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try {
				foreach(string type in new[] { "csv", "txt" }) {
					string path = WriteFile("c." + type, type, w => {
						w.Write("Gain", 1.5f);
						w.Write("V", new double[] { 0.25, 1234.5 });
						w.Write("Z", new float[] { 1.5f, 2 }, new float[] { -0.5f, 0 }, 2);
					});
					List<Mat> m = ReadAll(path);
					Assert.Equal(new double[] { 1.5 }, m[0].Re);
					Assert.Equal(new double[] { 0.25, 1234.5 }, m[1].Re);
					Assert.Equal(new double[] { -0.5, 0 }, m[2].Im);
				}
			} finally {
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			}
		}

		[Fact]
		public void ByteSwapper_ReversesBytesAndArrayConverter_GivesThem() {
			// Each swap reverses the byte order in place, so 0x0102 becomes 0x0201. Floats and
			// doubles are compared by their bytes against the reversed bytes of the original
			// value.
			short h = 0x0102;
			int i = 0x01020304;
			float f = 1.5f;
			double d = -2.25;
			ByteSwapper.Int16(ref h);
			ByteSwapper.Int32(ref i);
			ByteSwapper.Float(ref f);
			ByteSwapper.Double(ref d);
			Assert.Equal((0x0201, 0x04030201), (h, i));
			byte[] fb = BitConverter.GetBytes(1.5f), db = BitConverter.GetBytes(-2.25);
			Array.Reverse(fb);
			Array.Reverse(db);
			Assert.Equal(fb, BitConverter.GetBytes(f));
			Assert.Equal(db, BitConverter.GetBytes(d));

			// The count limits how many elements are converted, so only three of the four bools
			// come out, one byte each. A count of 0 returns null.
			Assert.Equal(new byte[] { 1, 0, 1 }, ArrayConverter.GetBytes(new bool[] { true, false, true, true }, 3));
			Assert.Equal(BitConverter.GetBytes((short)-2), ArrayConverter.GetBytes(new short[] { -2 }, 1));
			Assert.Equal(BitConverter.GetBytes(70000), ArrayConverter.GetBytes(new int[] { 70000 }, 1));
			Assert.Equal(BitConverter.GetBytes(0.5f), ArrayConverter.GetBytes(new float[] { 0.5f }, 1));
			Assert.Equal([.. BitConverter.GetBytes(0.5), .. BitConverter.GetBytes(-1.0)], ArrayConverter.GetBytes(new double[] { 0.5, -1 }, 2));
			Assert.Null(ArrayConverter.GetBytes(new double[] { 1 }, 0));
		}
	}
}
