//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextInfo.cs  	
//	Purpose:	Some support routines for text-based IO due to locale not
//				being supported in .NET 2.0
//==============================================================================

namespace Agilent.Vsa.IO {
	class KeyMatrixTextInfo {
		// Works on older version of .net (2.0) - check decimal (english . or many
		// cultures ,).
		static public string DecimalSeparator {
			get {
				// A fresh NumberFormatInfo is culture-invariant, so this always returns "."
				// whatever the current culture.
				System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
				return ni.NumberDecimalSeparator;
			}
		}
		// Doesn't work on .net 2.0, actually returns DecimalSeparator!
		static public string ListSeparator {
			get {
				string str = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
				// The list separator must differ from the decimal point, otherwise numbers could
				// not be split. A "." separator becomes ",", and any other clash becomes ";".
				if(str == DecimalSeparator)
					str = (str == ".") ? "," : ";";
				return str;
			}
		}
	}
}
