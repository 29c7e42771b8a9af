using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Agilent.Vsa.IO;
using Xunit;

namespace KeyMatrixTests {
	/// <summary>
	/// Base of the test classes: a temporary folder for each test, the invariant culture, and
	/// a way to read a whole file back.
	/// </summary>
	public abstract class KeyFileTest : IDisposable {
		protected readonly string Dir = Directory.CreateTempSubdirectory("keymatrix").FullName;

		protected KeyFileTest() { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

		public void Dispose() { Directory.Delete(Dir, true); }

		protected string PathOf(string name) { return Path.Combine(Dir, name); }

		protected string WriteText(string name, string text) {
			File.WriteAllText(PathOf(name), text);
			return PathOf(name);
		}

		protected string WriteFile(string name, string type, Action<KeyMatrixWriter> write) {
			KeyMatrixWriter w = KeyMatrixFile.CreateFileWriter(PathOf(name), type);
			write(w);
			w.Close();
			return PathOf(name);
		}

		/// <summary>A matrix as read, copied out of the reader's shared KeyMatrix.</summary>
		public record Mat(string Name, string Dim, Type Type, bool Complex, double[] Re, double[] Im, string Str);

		protected static Mat Copy(KeyMatrix m) {
			return new Mat(m.Name, m.DimString, m.ValueType, m.IsComplex, m.DoubleVector(),
				m.DoubleVector(ComplexPart.Imaginary), m.StringVal);
		}

		protected static List<Mat> ReadAll(string path) {
			KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(path);
			List<Mat> list = new List<Mat>();
			for(KeyMatrix m; (m = reader.ReadMat()) != null; ) list.Add(Copy(m));
			reader.Close();
			return list;
		}

		/// <summary>Fails when any stream on the file is still open.</summary>
		protected static void AssertClosed(string path) {
			File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
		}
	}
}
