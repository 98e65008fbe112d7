using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace TPD
{
	public class TextPrintDocument : PrintDocument
	{
		string text;
		Font printFont = null;
		StringReader streamToPrint = null;
		string overflowText = null;

		public TextPrintDocument(string text, Font printFont)
		{
			this.text = text;
			this.printFont = printFont;
		}

		protected override void OnBeginPrint(PrintEventArgs ev)
		{
			// Each print job rereads the text from the start and clears leftover wrapped text from
			// any earlier job.
			streamToPrint = new StringReader(text);
			base.OnBeginPrint (ev);
			overflowText = null;
		}

		protected override void OnPrintPage(PrintPageEventArgs ev)
		{
			base.OnPrintPage(ev);

			float maxLinesPerPage = 0;
			float yPos = 0;
			int linesPrinted = 0;
			float topMargin = ev.MarginBounds.Top;

			string lineToPrint = null;

			// The quotient is fractional; the loops keep going while the count is below it, so a
			// partial line can still start near the bottom.
			maxLinesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

			// Wrapped text left over from the previous page is printed first. PrintLine returns
			// the rest of it, so one long line can span several pages.
			while (linesPrinted < maxLinesPerPage && overflowText != null)
			{
				yPos = topMargin + linesPrinted * printFont.GetHeight(ev.Graphics);
				linesPrinted += PrintLine(ev, overflowText, yPos);
			}

			while (linesPrinted < maxLinesPerPage && (lineToPrint = streamToPrint.ReadLine()) != null)
			{
				yPos = topMargin + linesPrinted * printFont.GetHeight(ev.Graphics);
				linesPrinted += PrintLine(ev, lineToPrint, yPos);
			}


			// A page is added when a line was read but not yet printed, or wrapped text is left
			// over. If the loop stopped because the page was full, lineToPrint holds the last line
			// already printed, which can add one blank extra page.
			ev.HasMorePages = (lineToPrint != null || overflowText != null);
		}

		private int PrintLine(PrintPageEventArgs e, string text, float yStartPos) {
			//compute the sizes of text in Pixles - this will take in to account 
			// specified font sizes and printing margings. 
			Graphics g = e.Graphics;
			Margins pageMargins = e.PageSettings.Margins;

			StringFormat stringFormat = new StringFormat(StringFormatFlags.NoClip);
 
			//define the printing rectangle

			RectangleF rectText = new RectangleF (pageMargins.Left, yStartPos, e.MarginBounds.Width, e.MarginBounds.Bottom - yStartPos);

			int nCharacters;
			int nLines;
 
			// nCharacters is how much of the text fits in the rectangle down to the bottom margin,
			// a line that starts above it included; the rest becomes overflowText for the next page.
			g.MeasureString(text, printFont, rectText.Size, stringFormat, out nCharacters, out nLines);
			if (nCharacters < text.Length)
				overflowText = text.Substring(nCharacters);
			else
				overflowText = null;

			//Draw the word-wrapped text.  Note it doesn't clip the last line where it falls outside of the bottom margin
			g.DrawString(text, printFont, Brushes.Black, rectText, stringFormat); 

			//A blank line measures as zero lines; count it as one so that printing moves on
			if (nLines == 0)
				nLines = 1;

			return nLines;
		}
	}
}
