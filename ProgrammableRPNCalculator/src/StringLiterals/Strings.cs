using System.Resources;

namespace StringLiterals
{
	/// <summary>
	/// This class holds string literals used by the program.
	/// </summary>
	internal sealed class Strings
	{
		private Strings()
		{
		}

		/// <summary>
		/// Method header patterns; RE2 matches a name followed by a parameter list without nested
		/// parentheses.
		/// </summary>
		public static readonly string methodRE1 = "public\\s*.*\\s+";
		public static readonly string methodRE2 = "[^\\(]*\\([^\\)]*\\)";
		public static readonly string methodRE3 =
			"(public|private|internal)\\s*.*\\s+";
		public static readonly string HexPrefix = "0x";
	}
}
