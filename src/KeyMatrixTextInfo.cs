//==============================================================================
//	File:		Agilent.Vsa.IO.KeyMatrixTextInfo.cs  	
//	Purpose:	Some support routines for text-based IO due to locale not
//				being supported in .NET 2.0
//==============================================================================

namespace Agilent.Vsa.IO {
	class KeyMatrixTextInfo {
		// The current culture's decimal (english . or many cultures ,).
		static public string DecimalSeparator {
			get {
				System.Globalization.NumberFormatInfo ni = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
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
