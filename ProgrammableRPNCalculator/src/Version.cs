using System;
using System.Windows.Forms;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// Obtain the program's version number
	/// </summary>
	public sealed class Version
	{
		private Version()
		{
		}

		/// <summary>
		/// Retrieve individual numbers in an array
		/// </summary>
		/// <returns>An array of version numbers</returns>
		private static int [] GetVersionNumbers()
		{
			int [] versionArr = new int[4];
			string productVersion = Application.ProductVersion;

			for (int i = 0; i < versionArr.Length; ++i)
			{
				// Any part that cannot be parsed, including one with no following dot, yields 0
				// rather than failing.
				int index = productVersion.IndexOf('.');
				int versionNumber;
				try
				{
					versionNumber = int.Parse(productVersion.Substring(0, index));
				}
				catch (Exception)
				{
					versionNumber = 0;
				}
				versionArr[i] = versionNumber;
				productVersion = productVersion.Substring(index + 1);
			}

			return versionArr;
		}

		public static string GetVersion()
		{
			int [] version = GetVersionNumbers();

			// Major version number
			string number = version[0].ToString();

			// Append the minor version number as two digits
			number += '.' + String.Format("{0:D2}", version[1]);

			return number;
		}
	}
}
