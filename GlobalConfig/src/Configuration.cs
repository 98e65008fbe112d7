/*
 * Holds one application's user settings in a serializable object: view state, search options, the
 * referenced assembly list, the code editor font and compiler options. The constructor gives every
 * field a default, so a new instance is usable before any file is loaded.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms; 

namespace GlobalConfig
{
	/// <summary>
	/// The binary formatter needs this attribute to write and read the whole object.
	/// </summary>
	[ Serializable() ]
	public sealed class Configuration
	{
        public string Display;
        public ArrayList Stack;
        public string displayFormat;
        public string SearchText;
        public bool MatchWholeWord;
        public bool MatchCase;
        public bool Forward;
		public string[] assemblies;
        public Font editCodeFont;
        public bool allowDebuggingFeatures;
        public bool allowTracingFeatures;
        public bool allowUnsafeKeyword;
        public bool treatWarningsAsErrors;
        public bool optimize;
        public bool checkForOverflow;
        public int warningLevel;
        
        public Configuration()
        {
            Display = "";
            Stack = new ArrayList();
            displayFormat = "";
            SearchText = "";
            MatchWholeWord = false;
            MatchCase = false;
            Forward = true;
            // Three paths point into the runtime directory. The last two are built next to the
            // running executable with a backslash separator, so they assume Windows-style paths.
            assemblies = new string[5] 
                {   Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "System.dll"),
                    Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "System.Drawing.dll"),
                    Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "System.Windows.Forms.dll"),
                    Path.GetDirectoryName(Application.ExecutablePath) + "\\icspcapi.dll",
                    Path.GetDirectoryName(Application.ExecutablePath) + "\\cspcutil.dll" };

            editCodeFont = new Font("Lucida Console", 10.2f);
            allowDebuggingFeatures = false;
            allowTracingFeatures = false;
            allowUnsafeKeyword = false;
            warningLevel = 4;
            treatWarningsAsErrors = false;
            optimize = false;
            checkForOverflow = false;
        }
	}
}
