using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DynamicCode
{
	/// <summary>
	/// Summary description for SourceCode.
	/// </summary>
	public class SourceCode
	{
	    string codeFileName;
	    /// <summary>
	    /// This holds the last text read from or written to disk. Save skips writing while code
	    /// still equals it.
	    /// </summary>
	    string loadedOrSavedCode = null;
	    string code = "";

		public SourceCode(string codeFileName)
		{
			this.codeFileName = codeFileName;
		}

		public string Code
		{
		    get
		    {
		        return code;
		    }
		    set
		    {
		        code = value;
		    }
		}

		private static string GetCodeDirectory()
		{
			return Path.GetDirectoryName(Application.ExecutablePath);
		}

		private string GetCodeFilePath()
		{
			return GetCodeDirectory() + @"\" + codeFileName + ".cs";
		}

		private string GetBackupFilePath()
		{
			return GetCodeDirectory() + @"\" + codeFileName + ".bak";
		}

		public void Save(string filePath)
		{
			// Text that has not changed since the last load or save is not written.
			if (code != loadedOrSavedCode)
			{
				StreamWriter codeWriter = null;
				try
				{
					codeWriter = new StreamWriter(filePath, false, Encoding.UTF8);
					codeWriter.Write(code);
					// Only a written text counts as saved, so a failed write is tried again.
					loadedOrSavedCode = code;
				}
				catch (Exception)
				{
					MessageBox.Show("Cannot save file " + filePath, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					if (codeWriter != null)
						codeWriter.Close();
				}
			}
		}

		public void Save()
		{
			Save(GetCodeFilePath());
		}

		public void Backup()
		{
			// The backup holds the code as loaded, so it is written although that is unchanged.
			string saved = loadedOrSavedCode;
			loadedOrSavedCode = null;
			Save(GetBackupFilePath());
			loadedOrSavedCode = saved;
		}

		public void Load()
		{
			StreamReader codeReader = null;
			try
			{
				codeReader = new StreamReader(GetCodeFilePath(), Encoding.UTF8);
				Code = codeReader.ReadToEnd();
			}
			catch (Exception)
			{
				MessageBox.Show("Cannot load file " + GetCodeFilePath(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (codeReader != null)
					codeReader.Close();
			}
			// This is set even after a failed read, so an empty code counts as already saved.
			loadedOrSavedCode = code;
		}
	}
}
