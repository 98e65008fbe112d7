using System;
using System.Globalization;
using StringLiterals;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// An integer shown in hexadecimal with Strings.HexPrefix, e.g. 0xff.
	/// </summary>
	public class HexInt : Int
	{
		/// <summary>
		/// Reads text as a decimal whole number when isDecimal is set, else as hexadecimal
		/// digits. Text that is not such a number throws FormatException.
		/// </summary>
		public HexInt(string text, bool isDecimal)
			: base(Parse(text, isDecimal ? NumberStyles.AllowLeadingSign : NumberStyles.AllowHexSpecifier))
		{
		}

		private static long Parse(string text, NumberStyles style)
		{
			try
			{
				return Int64.Parse(text.Trim(), style);
			}
			catch (OverflowException)
			{
				throw new FormatException(text + " is too large");
			}
		}

		public override string ToString()
		{
			return Strings.HexPrefix + IntValue.ToString("x");
		}
	}
}
