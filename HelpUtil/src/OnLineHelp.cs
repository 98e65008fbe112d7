using System;
using System.Windows.Forms;

namespace HelpUtil
{
	/// <summary>
	/// Utility to access on-line help and our website.
	/// </summary>
	public sealed class OnLineHelp
	{
		/// <summary>
		/// A non-instantiatable class with only static methods.
		/// </summary>
		private OnLineHelp()
		{
		}

		/// <summary>
		/// Launches HTML help for the program.
		/// </summary>
		///<param name='primaryURL'>Contains the URL for the primary help source.</param>
		///<param name='secondaryURL'>Contains the URL for another help source.</param>
		private static void LaunchHelp(string primaryURL, string secondaryURL)
		{
			try
			{
				
				// Help.ShowHelp throws when the source cannot be opened; the catch below turns
				// that into the fallback attempt or an error box, so nothing escapes to the
				// caller.
				Help.ShowHelp(Form.ActiveForm, primaryURL);
			}
			catch(Exception)
			{
				// A null secondaryURL means there is no fallback, so the error message names the
				// primary source instead.
				if (secondaryURL != null)
				{
					try
					{
						Help.ShowHelp(Form.ActiveForm, secondaryURL);
					}
					catch(Exception)
					{
						// Only the fallback URL is named here, since by this point the primary
						// source has already failed.
						MessageBox.Show("Cannot load on-line help from " + secondaryURL + " if this is a website, log on to the Internet and try again.",
									Application.ProductName,
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
					}
				}
				else
				{
					MessageBox.Show("Cannot load on-line help from " + primaryURL + " if this is a website, log on to the Internet and try again.",
									Application.ProductName,
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
					return;
				}
			}
		}

		/// <summary>
		/// Launches HTML help for the program.
		/// </summary>
		/// <param name='primaryURL'>Contains the URL for the primary help source.</param>
		private static void LaunchHelp(string primaryURL)
		{
			LaunchHelp(primaryURL, null);
		}

		public static void ProgramHelp()
		{
			// Help.htm is looked up beside the running executable, so the page has to be installed
			// in the same directory as the program.
			LaunchHelp(System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Help.htm");
		}

		/// <summary>
		/// Launches help for the C# language, if this is not found, show the website.
		/// </summary>
		public static void CSharpLanguageHelp()
		{
			// The local ms-help page is tried first; the online page is used only when opening it
			// throws.
			LaunchHelp(@"ms-help://MS.VSCC.2003/MS.MSDNQTR.2003FEB.1033/Netstart/html/cpcsvbvcjscript_c_.htm", @"http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cscon/html/vcoriCStartPage.asp");
		}

		/// <summary>
		/// Launches help for the .NET Framework, if this is not found, show the website.
		/// </summary>
		public static void DotNetHelp()
		{
			LaunchHelp(@"ms-help://MS.VSCC.2003/MS.MSDNQTR.2003FEB.1033/cpref/html/cpref_start.htm", @"http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpref/html/cpref_start.asp");
		}

		public static void VisitOurWebSite()
		{
			LaunchHelp(@"http://www.samplevendor.example");
		}

		/// <summary>
		/// Launches our sample code website.
		/// </summary>
		public static void SampleCode()
		{
			LaunchHelp(@"http://www.samplevendor.example/html/cspc_samples.html");
		}//end SampleCode
	}
}
