/*
 * Tests the reading side of the key file library: choosing a reader by extension or by file
 * content, parsing comma- and tab-delimited text with a type inferred for each value, and reading
 * MAT version 4 files in either byte order. Each test writes its input through the library's
 * writers, or as raw text or bytes in the per-test folder, and then reads it back with ReadMat or
 * with the ReadMatHdr and ReadMatData pair. Any matrix that is still needed after the next read is
 * copied out with Copy first. Two helpers build big-endian MAT records by hand so that files in
 * that byte order can be read back.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using Agilent.Vsa.IO;
using Xunit;

namespace KeyMatrixTests {
	public class ReaderTests : KeyFileTest {
		[Fact]
		public void OpenFileReader_PicksTheReaderByExtension() {
			// Each format is written by its own writer and then opened from its extension alone.
			// The reader class that is picked must match the format and still return the scalar
			// 2.5.
			foreach(var (type, readerType) in new[] { ("csv", typeof(KeyMatrixTextCsvReader)),
					("txt", typeof(KeyMatrixTextTabReader)), ("mat", typeof(KeyMatrixMat4Reader)) }) {
				string path = WriteFile("a." + type, type, w => w.Write("V", 2.5));
				KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(path);
				Assert.IsType(readerType, reader);
				Assert.Equal(2.5, reader.ReadMat().DoubleVal());
				reader.Close();
			}
		}

		[Fact]
		public void OpenFileReader_PicksTheReaderByContent() {
			// Names and formats are paired by index. Each file is written in types[i] and copied
			// to a name whose extension is missing, empty or misleading, such as MAT content named
			// .csv. The reader therefore has to be chosen from the file's bytes.
			string[] names = { "data", "data.dat", "tab.", "csv.txt", "mat.csv" };
			string[] types = { "mat", "txt", "txt", "csv", "mat" };
			for(int i=0; i < names.Length; ++i) {
				string written = WriteFile("src." + types[i], types[i], w => w.Write("V", new double[] { 1.5, -2 }));
				File.Copy(written, PathOf(names[i]));
				List<Mat> m = ReadAll(PathOf(names[i]));
				Assert.Equal("V", m[0].Name);
				Assert.Equal(new double[] { 1.5, -2 }, m[0].Re);
				// Detecting the format and then reading the whole file must leave no handle open
				// on it.
				AssertClosed(PathOf(names[i]));
			}
			// Eight bytes that match none of the formats must raise "Unknown File Type", and the
			// failed probe must still release the file.
			File.WriteAllBytes(PathOf("bad.dat"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
			var e = Assert.Throws<IOException>(() => KeyMatrixFile.OpenFileReader(PathOf("bad.dat")));
			Assert.Equal("Unknown File Type", e.Message);
			AssertClosed(PathOf("bad.dat"));
		}

		[Theory]
		[InlineData("a.csv", ",")]
		[InlineData("a.txt", "\t")]
		public void TextReader_ReadsValuesArraysAndStrings(string name, string delim) {
			// Lines are written with '|' and then switched to the delimiter under test, so one
			// source covers both formats. Bare values at the top form an unnamed column. A name
			// and a value on one line make a scalar. A name alone starts a column. Two values per
			// row make a complex column.
			string path = WriteText(name, string.Join("\n", "1", "2", "3", "Gain|1.5", "Label|\"say \"\"hi\"\"| you\"",
				"V", "1", "2.5E1", "40000", "Z", "1|-1", "2.5|0.5", "", "Flag|TRUE").Replace("|", delim));
			KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(path);
			Mat m = Copy(reader.ReadMat());
			Assert.Equal(("", "3x1", typeof(short)), (m.Name, m.Dim, m.Type));
			Assert.Equal(new double[] { 1, 2, 3 }, m.Re);
			m = Copy(reader.ReadMat());
			Assert.Equal(("Gain", typeof(float), 1.5), (m.Name, m.Type, m.Re[0]));
			// Inside quotes, the delimiter is kept as text and a doubled quote becomes a single
			// quote.
			Assert.Equal("say \"hi\"" + delim + " you", reader.ReadMat().StringVal);
			// The header gives the shape and the widest type before any data is read.
			KeyMatrix v = reader.ReadMatHdr();
			// The column holds 1 (short), 2.5E1 (float) and 40000 (int), and float wins. Until
			// ReadMatData runs, index 0 still reads 0.
			Assert.Equal(("V", "3x1", typeof(float), 0.0), (v.Name, v.DimString, v.ValueType, v.DoubleVal(0)));
			Assert.Equal(new double[] { 1, 25, 40000 }, reader.ReadMatData().DoubleVector());
			m = Copy(reader.ReadMat());
			Assert.Equal(("Z", true, typeof(float)), (m.Name, m.Complex, m.Type));
			Assert.Equal(new double[] { 1, 2.5 }, m.Re);
			Assert.Equal(new double[] { -1, 0.5 }, m.Im);
			m = Copy(reader.ReadMat());
			// TRUE reads as a bool with value 1. After the last line, ReadMat returns null.
			Assert.Equal(("Flag", typeof(bool), 1.0), (m.Name, m.Type, m.Re[0]));
			Assert.Null(reader.ReadMat());
			reader.Close();
		}

		[Fact]
		public void TextReader_InfersTheTypeOfEachValue() {
			// Each line is one scalar whose type is inferred alone. Integers become short or int
			// by range, and 3000000000 becomes float. Decimals that need more digits, or that lie
			// beyond float range, become double. TRUE and FALSE in upper case become bool. A D or
			// d exponent is read like E.
			string path = WriteText("t.csv", "A,3\nB,-40000\nC,3000000000\nD,1.5\nE,1.23456789\nF,1e40\n" +
				"G,FALSE\nH,true\nI,1.2x\nJ,1.5D3\nK,2.5d-1\n");
			List<Mat> m = ReadAll(path);
			Assert.Equal(new[] { typeof(short), typeof(int), typeof(float), typeof(float), typeof(double), typeof(double),
				typeof(bool), typeof(string), typeof(string), typeof(float), typeof(float) }, m.ConvertAll(x => x.Type));
			// FALSE gives 0, and so do both strings, because DoubleVal of a string is 0.
			Assert.Equal(new double[] { 3, -40000, 3e9, 1.5, 1.23456789, 1e40, 0, 0, 0, 1500, 0.25 }, m.ConvertAll(x => x.Re[0]));
			// Lower-case "true" and "1.2x" stay text.
			Assert.Equal(("true", "1.2x"), (m[7].Str, m[8].Str));
		}

		[Fact]
		public void TextReader_ReadsArraysBackAsWritten() {
			foreach(string type in new[] { "csv", "txt" }) {
				string path = WriteFile("b." + type, type, w => {
					w.Write("Flags", new bool[] { true, false, true });
					w.Write("Odd", new float[] { float.NaN, float.PositiveInfinity });
					w.Write("Low", double.NegativeInfinity);
					w.Write("Empty", new int[0]);
					w.Write("Skipped", new short[] { 1, 2 });
					w.Write("Last", new double[] { 0.5, 1 });
				});
				KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(path);
				Mat m = Copy(reader.ReadMat());
				Assert.Equal(("Flags", typeof(bool)), (m.Name, m.Type));
				Assert.Equal(new double[] { 1, 0, 1 }, m.Re);
				// NaN and positive infinity come back through the text round trip unchanged.
				Assert.Equal(new double[] { double.NaN, double.PositiveInfinity }, Copy(reader.ReadMat()).Re);
				Assert.Equal(double.NegativeInfinity, reader.ReadMat().DoubleVal());
				// An empty array reads back as an empty value.
				m = Copy(reader.ReadMat());
				Assert.Equal(("Empty", typeof(string), ""), (m.Name, m.Type, m.Str));
				// A header whose data is not read is skipped by the next header.
				Assert.Equal("Skipped", reader.ReadMatHdr().Name);
				Assert.Equal("Last", reader.ReadMatHdr().Name);
				// Partial reads go on from the last row read; index 0 is the first value read.
				Assert.Equal(0.5, reader.ReadMatData(0, 1).DoubleVal(0));
				// The second part starts at row 1, so its index 0 holds the matrix's second value,
				// 1.
				Assert.Equal(1.0, reader.ReadMatData(1, -1).DoubleVal(0));
				// Once the last header has been passed, ReadMatHdr returns null.
				Assert.Null(reader.ReadMatHdr());
				reader.Close();
			}
		}

		/// <summary>
		/// Builds one big-endian MAT record. It writes five 32-bit words: the type plus 1000, rows,
		/// columns, a flag that is 1 when two parts are given, and the name length including its
		/// terminating zero. Then come the zero-terminated ASCII name and the raw real and optional
		/// imaginary parts.
		/// </summary>
		static byte[] BigEndianMatrix(int type, int rows, int cols, string name, params byte[][] parts) {
			MemoryStream ms = new MemoryStream();
			byte[] word = new byte[4];
			foreach(int n in new[] { 1000 + type, rows, cols, parts.Length - 1, name.Length + 1 }) {
				BinaryPrimitives.WriteInt32BigEndian(word, n);
				ms.Write(word);
			}
			ms.Write(System.Text.Encoding.ASCII.GetBytes(name + "\0"));
			foreach(byte[] part in parts) ms.Write(part);
			return ms.ToArray();
		}

		/// <summary>
		/// Packs the values as consecutive 8-byte big-endian doubles to serve as data parts.
		/// </summary>
		static byte[] BigEndianDoubles(params double[] values) {
			byte[] data = new byte[values.Length * 8];
			for(int i=0; i < values.Length; ++i) BinaryPrimitives.WriteDoubleBigEndian(data.AsSpan(i * 8), values[i]);
			return data;
		}

		[Fact]
		public void Mat4Reader_ReadsBothByteOrders() {
			MemoryStream file = new MemoryStream();
			// Z is a complex 2x1 double column. T stores the characters H and i as doubles and
			// must read back as "Hi". U's bytes are two big-endian 16-bit values, 0xFFFF and 2,
			// which read back as 65535 and 2, so that type is unsigned.
			file.Write(BigEndianMatrix(0, 2, 1, "Z", BigEndianDoubles(1.5, -2), BigEndianDoubles(0.5, 4)));
			file.Write(BigEndianMatrix(1, 1, 2, "T", BigEndianDoubles('H', 'i')));
			file.Write(BigEndianMatrix(40, 2, 1, "U", new byte[] { 0xFF, 0xFF, 0, 2 }));
			File.WriteAllBytes(PathOf("be.mat"), file.ToArray());
			// A record written by the library itself is appended, so one file mixes byte orders
			// and the order has to be found again for each record.
			File.AppendAllBytes(PathOf("be.mat"), File.ReadAllBytes(WriteFile("le.mat", "mat", w => w.Write("L", new int[] { 7, -8 }))));
			List<Mat> m = ReadAll(PathOf("be.mat"));
			Assert.Equal(("Z", "2x1", typeof(double), true), (m[0].Name, m[0].Dim, m[0].Type, m[0].Complex));
			Assert.Equal(new double[] { 1.5, -2 }, m[0].Re);
			Assert.Equal(new double[] { 0.5, 4 }, m[0].Im);
			Assert.Equal(("T", typeof(string), "Hi"), (m[1].Name, m[1].Type, m[1].Str));
			Assert.Equal(("U", typeof(int)), (m[2].Name, m[2].Type));
			Assert.Equal(new double[] { 65535, 2 }, m[2].Re);
			Assert.Equal(("L", typeof(int)), (m[3].Name, m[3].Type));
			Assert.Equal(new double[] { 7, -8 }, m[3].Re);
			// Nothing is read past the appended record.
			Assert.Equal(4, m.Count);
		}

		[Fact]
		public void Mat4Reader_SkipsUnreadMatricesAndReadsParts() {
			// Each real value equals its row and each imaginary value is its negation, so a
			// partial read shows which rows it came from.
			double[] re = { 0, 1, 2, 3, 4, 5 };
			double[] im = { 0, -1, -2, -3, -4, -5 };
			string path = WriteFile("p.mat", "mat", w => {
				w.Write("A", new double[] { 9, 9 });
				w.Write("B", re, im, 6);
				w.Write("C", 3.0);
			});
			KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(path);
			// A's data is never read, so asking for B's header must skip past it.
			Assert.Equal("A", reader.ReadMatHdr().Name);
			Assert.Equal("B", reader.ReadMatHdr().Name);
			// Start 2 with length 3 covers rows 2 to 4, which land at indexes 0 to 2. Index 0
			// gives 2 and -2, and index 2 gives 4 and -4.
			KeyMatrix b = reader.ReadMatData(2, 3);
			Assert.Equal((2.0, 4.0, -2.0, -4.0), (b.DoubleVal(0), b.DoubleVal(2), b.DoubleVal(0, ComplexPart.Imaginary), b.DoubleVal(2, ComplexPart.Imaginary)));
			// An index past the part read, but inside the matrix, gives 0.
			Assert.Equal(0.0, b.DoubleVal(3));
			// Start 4 with length 3 would need rows 4 to 6 of a six-row matrix, so it throws.
			// Reading still goes on to C afterwards.
			Assert.Throws<IOException>(() => reader.ReadMatData(4, 3));
			Assert.Equal(3.0, reader.ReadMat().DoubleVal());
			Assert.Null(reader.ReadMat());
			reader.Close();
		}

		[Fact]
		public void Readers_RefuseOtherFormatsAndCloseTheStream() {
			// Each reader constructor gets a stream in another format. It must throw its own
			// message, and it must close the stream, which CanRead being false shows.
			string csv = WriteText("a.csv", "V,1.5\n");
			string mat = WriteFile("a.mat", "mat", w => w.Write("V", 1.5));
			string tab = WriteText("a.txt", "V\t1.5\n");
			var cases = new (string path, Func<Stream, KeyMatrixReader> open, string message)[] {
				(csv, s => new KeyMatrixMat4Reader(s), "Not a valid version 4 MAT-File"),
				(mat, s => new KeyMatrixTextCsvReader(s), "Not a valid CSV File"),
				(csv, s => new KeyMatrixTextTabReader(s), "Not a valid Text File"),
				(tab, s => new KeyMatrixTextCsvReader(s), "Not a valid CSV File"),
			};
			foreach(var (path, open, message) in cases) {
				Stream s = File.OpenRead(path);
				Assert.Equal(message, Assert.Throws<IOException>(() => open(s)).Message);
				Assert.False(s.CanRead);
			}
		}
	}
}
