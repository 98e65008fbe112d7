/*
 * Prints or previews source text through a TextPrintDocument built with a fixed Lucida Console
 * font and the caller's page settings. Each method wraps the font, the document and its dialog in
 * nested using blocks, so all three are disposed when the dialog is done.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using TPD;

namespace DynamicCode
{
	/// <summary>
	/// Summary description for Printing.
	/// </summary>
	public sealed class Printing
	{
		private Printing() {}

		public static void Preview(string code, System.Drawing.Printing.PageSettings pageSettings)
		{
			try
			{
				Font font = new Font("Lucida Console", 10.2f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
				TextPrintDocument doc = new TextPrintDocument(code, font);
				doc.DefaultPageSettings = pageSettings;
				using (font)
				using (doc)
				using (PrintPreviewDialog dlg = new PrintPreviewDialog())
				{
					dlg.Document = doc;
					// The nested usings dispose the dialog, then the document, then the font once
					// this call returns.
					dlg.ShowDialog();
				}
			}
			catch (Exception ex)
			{
				// A failure while building or previewing the document is reported to the user
				// instead of being thrown.
				MessageBox.Show("An error occurred attempting to preview the file to print - " + ex.Message);
			}
		}

		public static void Print(string code, System.Drawing.Printing.PageSettings pageSettings)
		{
			Font font = new Font("Lucida Console", 10.2f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			TextPrintDocument doc = new TextPrintDocument(code, font);
			doc.DefaultPageSettings = pageSettings;
			using (font)
			using (doc)
			using (PrintDialog dlg = new PrintDialog())
			{
				dlg.Document = doc;
				// Nothing prints if the user cancels. Unlike Preview, exceptions here reach the
				// caller.
				DialogResult printResult = dlg.ShowDialog();

				if (printResult == DialogResult.OK)
					doc.Print();
			}
		}
	}
}
