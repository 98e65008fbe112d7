/*
 * Holds static strings: regular-expression pieces that match a method's modifiers and parameter
 * list, plus a hex prefix.
 */
namespace StringLiterals
{
	/// <summary>
	/// Strings
	/// </summary>
	internal sealed class Strings
	{
		private Strings()
		{
		}

		public static readonly string methodRE1 = @"public\s*.*\s+";
		/// <summary>
		/// Matches text up to '(' and then a parenthesized list with no ')' inside.
		/// </summary>
		public static readonly string methodRE2 = @"[^\(]*\([^\)]*\)";
		public static readonly string methodRE3 = @"(public|private|internal)\s*.*\s+";

		public static readonly string HexPrefix = "0x";
	}
}
