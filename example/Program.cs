//==============================================================================
//	The library's one example: writes a few matrices to a key file, then reads
//	the file back and prints each matrix.
//	Usage:	dotnet run --project example -- FILE [csv|txt|mat]
//==============================================================================
using System;
using System.IO;
using Agilent.Vsa.IO;

class Program {
	static int Main(string[] args) {
		if(args.Length < 1) {
			Console.Error.WriteLine("Usage: FILE [csv|txt|mat]");
			return 1;
		}
		try {
			// With a type, the file is written first; with FILE alone, it is only read.
			if(args.Length > 1) {
				KeyMatrixWriter writer = KeyMatrixFile.CreateFileWriter(args[0], args[1]);
				writer.Write("Title", "Key file example");
				writer.Write("Count", 3);
				writer.Write("Levels", new double[] { 0.5, 1.25, 2.0 });
				writer.Write("Signal", new float[] { 1f, 0.5f }, new float[] { -1f, 0.25f }, 2);
				writer.Write("Grid", new double[] { 1, 2, 3, 4, 5, 6 }, null, 6, false, 2);
				writer.Close();
			}
			KeyMatrixReader reader = KeyMatrixFile.OpenFileReader(args[0]);
			KeyMatrix mat;
			while((mat = reader.ReadMat()) != null) {
				Console.Write("{0} {1} {2}:", mat.Name, mat.DimString, mat.ValueType);
				if(mat.ValueType == typeof(string)) Console.Write(" {0}", mat.StringVal);
				else for(int i=0; i < mat.NumValues; ++i) {
					if(mat.IsComplex) Console.Write(" ({0}, {1})", mat.DoubleVal(i), mat.DoubleVal(i, ComplexPart.Imaginary));
					else Console.Write(" {0}", mat.DoubleVal(i));
				}
				Console.WriteLine();
			}
			reader.Close();
			return 0;
		} catch(IOException e) {
			Console.Error.WriteLine(e.Message);
			return 1;
		}
	}
}
