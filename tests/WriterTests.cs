/*
 * Tests the writers: choosing one by type name or file filter, the exact line layout of CSV
 * output, and round trips through the tab-delimited and MAT version 4 formats. WriteSample writes
 * the same nine matrices in each format and AssertSample checks them on read-back, so the formats
 * are compared on equal input. The last test reserves space for a matrix and overwrites part of it
 * with WriteUpdateMat before the next matrix is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Agilent.Vsa.IO;
using Xunit;

namespace KeyMatrixTests {
	public class WriterTests : KeyFileTest {
		// S holds the delimiter of the format it is written in, and a quote.
		static void WriteSample(KeyMatrixWriter w, string s) {
			w.Write("S", s);
			w.Write("Plain", "x y");
			w.Write("I", 7);
			w.Write("B", new bool[] { true, false });
			w.Write("H", new short[] { -3, 4 });
			w.Write("N", new int[] { 40000, 1 });
			w.Write("F", new float[] { 1.5f, 3f });
			w.Write("D", new double[] { 1.23456789, 2 });
			w.Write("Z", new float[] { 1f, 0.5f }, new float[] { -2f, 0.25f }, 2);
		}

		/// <summary>
		/// The im parameter defaults to null, so a real matrix must read back with no imaginary
		/// vector at all.
		/// </summary>
		static void AssertMat(Mat m, string name, string dim, Type type, double[] re, double[] im = null) {
			Assert.Equal(name, m.Name);
			Assert.Equal(dim, m.Dim);
			Assert.Equal(type, m.Type);
			Assert.Equal(re, m.Re);
			Assert.Equal(im, m.Im);
		}

		// The text formats read the int scalar back as a short, the MAT format as an int.
		static void AssertSample(List<Mat> m, string s, Type scalarType) {
			Assert.Equal((s, "x y"), (m[0].Str, m[1].Str));
			AssertMat(m[2], "I", "1x1", scalarType, new double[] { 7 });
			AssertMat(m[3], "B", "2x1", typeof(bool), new double[] { 1, 0 });
			AssertMat(m[4], "H", "2x1", typeof(short), new double[] { -3, 4 });
			AssertMat(m[5], "N", "2x1", typeof(int), new double[] { 40000, 1 });
			AssertMat(m[6], "F", "2x1", typeof(float), new double[] { 1.5, 3 });
			AssertMat(m[7], "D", "2x1", typeof(double), new double[] { 1.23456789, 2 });
			AssertMat(m[8], "Z", "2x1", typeof(float), new double[] { 1, 0.5 }, new double[] { -2, 0.25 });
		}

		[Fact]
		public void CreateFileWriter_PicksTheWriterByTypeOrFilter() {
			// The type is matched without regard to case and may be a filter such as "*.MAT". The
			// path's extension is that type with '*' and '.' trimmed off.
			foreach(var (type, writerType) in new[] { ("csv", typeof(KeyMatrixTextCsvWriter)),
					("Txt", typeof(KeyMatrixTextTabWriter)), ("*.MAT", typeof(KeyMatrixMat4Writer)) }) {
				KeyMatrixWriter w = KeyMatrixFile.CreateFileWriter(PathOf("a." + type.TrimStart('*', '.')), type);
				w.Close();
				Assert.IsType(writerType, w);
			}
			// An unknown type throws before any file is created.
			var e = Assert.Throws<IOException>(() => KeyMatrixFile.CreateFileWriter(PathOf("a.xls"), "xls"));
			Assert.Equal("Unknown File Type", e.Message);
			Assert.False(File.Exists(PathOf("a.xls")));
		}

		[Fact]
		public void CsvWriter_WritesOneLinePerValueAndQuotesStrings() {
			string path = WriteFile("a.csv", "csv", w => WriteSample(w, "a,b\"c"));
			// Strings that hold a comma or a quote are quoted, with the quote doubled. Arrays are
			// a name line followed by one value per line, and bools are written as TRUE or FALSE.
			// Float and double values always show a decimal, so 3 becomes 3.0. Complex rows hold
			// the real part, a comma, then the imaginary part.
			Assert.Equal(new[] { "S,\"a,b\"\"c\"", "Plain,x y", "I,7", "B", "TRUE", "FALSE", "H", "-3", "4",
				"N", "40000", "1", "F", "1.5", "3.0", "D", "1.23456789", "2.0", "Z", "1.0,-2.0", "0.5,0.25" },
				File.ReadAllLines(path));
		}

		[Fact]
		public void TabWriter_WritesTheSameValuesThatReadBack() {
			string path = WriteFile("a.txt", "txt", w => WriteSample(w, "a\tb\"c"));
			string[] lines = File.ReadAllLines(path);
			Assert.Equal("S\t\"a\tb\"\"c\"", lines[0]);
			// The complex row is written as the real part, a tab, then the imaginary part.
			Assert.Contains("1.0\t-2.0", lines);
			List<Mat> m = ReadAll(path);
			AssertSample(m, "a\tb\"c", typeof(short));
			// Exactly nine matrices come back, so nothing extra appears at the end.
			Assert.Equal(9, m.Count);
		}

		[Fact]
		public void Mat4Writer_WritesEveryTypeShapeAndEmptyMatrix() {
			string path = WriteFile("a.mat", "mat", w => {
				WriteSample(w, "a,b\"c");
				// Six doubles with 2 as the last argument form a 3x2 matrix. E is an empty double
				// array and Empty is an empty string.
				w.Write("M", new double[] { 1, 2, 3, 4, 5, 6 }, null, 6, false, 2);
				w.Write("E", new double[0]);
				w.Write("Empty", "");
			});
			List<Mat> m = ReadAll(path);
			Assert.Equal(new[] { "S", "Plain", "I", "B", "H", "N", "F", "D", "Z", "M", "E", "Empty" }, m.ConvertAll(x => x.Name));
			// Strings are stored as 1xN rows: "a,b\"c" has 5 characters and "x y" has 3.
			Assert.Equal(("1x5", "1x3", typeof(string)), (m[0].Dim, m[1].Dim, m[1].Type));
			AssertSample(m, "a,b\"c", typeof(int));
			AssertMat(m[9], "M", "3x2", typeof(double), new double[] { 1, 2, 3, 4, 5, 6 });
			// Empty inputs read back as 0x0, keep their type, and return no values.
			AssertMat(m[10], "E", "0x0", typeof(double), null);
			Assert.Equal(("0x0", ""), (m[11].Dim, m[11].Str));

			// An empty matrix as the very first record must not disturb the record after it.
			path = WriteFile("first.mat", "mat", w => {
				w.Write("E0", new int[0]);
				w.Write("A", new short[] { 5 });
			});
			m = ReadAll(path);
			AssertMat(m[0], "E0", "0x0", typeof(int), null);
			AssertMat(m[1], "A", "1x1", typeof(short), new double[] { 5 });
		}

		[Fact]
		public void WriteUpdateMat_OverwritesTheLastMatrixInPlace() {
			string path = WriteFile("u.mat", "mat", w => {
				// Space for four complex values is reserved, then two of them filled in.
				w.Write("A", (double[])null, null, 4, true, 1);
				// Two values are written from offset 1, so rows 1 and 2 get 20, 30 and -5, -6,
				// while rows 0 and 3 stay 0. B then follows A and reads back intact.
				w.WriteUpdateMat(ArrayConverter.GetBytes(new double[] { 20, 30 }, 2),
					ArrayConverter.GetBytes(new double[] { -5, -6 }, 2), 1, 2);
				w.Write("B", 9.0);
			});
			List<Mat> m = ReadAll(path);
			AssertMat(m[0], "A", "4x1", typeof(double), new double[] { 0, 20, 30, 0 }, new double[] { 0, -5, -6, 0 });
			AssertMat(m[1], "B", "1x1", typeof(double), new double[] { 9 });
		}
	}
}
