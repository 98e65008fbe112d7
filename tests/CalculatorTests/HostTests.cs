/*
 * Checks the trace window that collects Trace output from user functions, and the Num Lock panel
 * of the status bar. It also checks how the text printing document pages and wraps, measured from
 * preview bitmaps. PrintedLines and TextLines print a text into preview pages and reduce each
 * page's pixels to inked line slots or to counts of inked bands. The printing test compares those
 * results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using GlobalConfig;
using TPD;
using TraceUtil;
using Xunit;

namespace CalculatorTests
{
	/// <summary>The trace window, printing, and the lock-key panels through the user32 stand-in.</summary>
	public class HostTests
	{
		[Fact]
		public void TraceWindowShowsWhatUserCodeWrites()
		{
			const string funcs = "using CSPCUtil;\n[assembly: Tab(\"T\")]\npublic class T {\n" +
				"  [Button(\"T\", \"Say\")] public void Say(double a) { System.Diagnostics.Trace.WriteLine(\"value \" + a); }\n}";
			// Only this configuration lets the Trace calls in user code compile in; the second
			// Calc uses the default configuration.
			Configuration tracing = new Configuration();
			tracing.allowTracingFeatures = true;
			Ui.Run(() =>
			{
				using (Calc calc = new Calc(funcs, tracing))
				{
					calc.Menu("traceWindowMenuItem");
					// The listener's current window is read through Ui.Field so that its text box
					// can be inspected.
					TraceForm window = Ui.Field<FormTraceListener>(calc.Form, "formTraceListener").TraceForm;
					calc.Click("Digit7");
					calc.Function("Say").PerformClick();
					calc.Click("Digit8");
					calc.Function("Say").PerformClick();
					// The wait covers output that lands after the click returns, and it ends once
					// the second line is there.
					Ui.WaitFor(() => window.Controls[0].Text.Contains("value 8"));
					// Lines are trimmed and blank ones dropped, so either style of line end
					// compares equal.
					Assert.Equal(new[] { "value 7", "value 8" }, window.Controls[0].Text.Split('\n').Select(l => l.Trim()).Where(l => l != ""));
					// A closed window is replaced by a new one.
					window.Close();
					calc.Menu("traceWindowMenuItem");
					Assert.NotSame(window, Ui.Field<FormTraceListener>(calc.Form, "formTraceListener").TraceForm);
				}
				// Without tracing allowed the call is compiled out.
				using (Calc calc = new Calc(funcs))
				{
					calc.Menu("traceWindowMenuItem");
					TraceForm window = Ui.Field<FormTraceListener>(calc.Form, "formTraceListener").TraceForm;
					calc.Click("Digit7");
					calc.Function("Say").PerformClick();
					// The condition never holds, so this only waits out the 300 limit, which gives
					// any output time to appear.
					Ui.WaitFor(() => false, 300);
					Assert.Equal("", window.Controls[0].Text);
					window.Close();
				}
			});
		}

		/// <summary>Prints as Printing does into preview pages; tells for each text line of each page whether it has ink.</summary>
		static List<bool[]> PrintedLines(string text)
		{
			TextPrintDocument doc = new TextPrintDocument(text, new Font("Lucida Console", 10.2f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))));
			PreviewPrintController preview = new PreviewPrintController();
			doc.PrintController = preview;
			float lineHeight = 0;
			Rectangle margins = Rectangle.Empty;
			// The line height, taken from the same font on the page's Graphics, and the margin
			// bounds are captured while printing. Every page uses these values.
			doc.PrintPage += (sender, e) => { lineHeight = new Font("Lucida Console", 10.2f).GetHeight(e.Graphics); margins = e.MarginBounds; };
			doc.Print();
			return preview.GetPreviewPageInfo().Select(page =>
			{
				Bitmap bitmap = (Bitmap) page.Image;
				// Each page is cut into ceil(height / lineHeight) line slots. A slot has ink if
				// any dark pixel lies inside it, with 2 rows skipped at each edge so that a
				// neighbouring line's ink does not count. Dark means not transparent and with red
				// below 128.
				return Enumerable.Range(0, (int) Math.Ceiling(margins.Height / lineHeight)).Select(line =>
					Enumerable.Range((int) (margins.Top + line * lineHeight) + 2, (int) lineHeight - 4).Any(y =>
						Enumerable.Range(margins.Left, margins.Width).Any(x => bitmap.GetPixel(x, y).A > 0 && bitmap.GetPixel(x, y).R < 128))).ToArray();
			}).ToList();
		}

		/// <summary>Prints into preview pages; counts the text lines (bands of rows with ink) of each page.</summary>
		static int[] TextLines(string text)
		{
			TextPrintDocument doc = new TextPrintDocument(text, new Font("Lucida Console", 10.2f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))));
			PreviewPrintController preview = new PreviewPrintController();
			doc.PrintController = preview;
			doc.Print();
			return preview.GetPreviewPageInfo().Select(page =>
			{
				Bitmap bitmap = (Bitmap) page.Image;
				bool[] rows = Enumerable.Range(0, bitmap.Height).Select(y => Enumerable.Range(0, bitmap.Width).Any(x => bitmap.GetPixel(x, y).A > 0 && bitmap.GetPixel(x, y).R < 128)).ToArray();
				// A band starts at each inked row whose row above has no ink, so the count is the
				// number of text lines.
				return Enumerable.Range(1, bitmap.Height - 1).Count(y => rows[y] && !rows[y - 1]);
			}).ToArray();
		}

		[Fact]
		public void PrintingDrawsEveryLineAndWrapsLongOnes()
		{
			// 80 short lines fill page one and spill the rest onto page two.
			List<bool[]> pages = PrintedLines(string.Join("\n", Enumerable.Range(1, 80).Select(i => "line " + i)));
			Assert.Equal(2, pages.Count);
			int perPage = pages[0].Length;
			Assert.All(pages[0], Assert.True);
			// Page one is fully inked, so its slot count is the number of lines per page. If that
			// were 60, exactly the first 20 slots of page two would be inked.
			Assert.Equal(80 - perPage, pages[1].Count(ink => ink));
			Assert.All(pages[1].Take(80 - perPage), Assert.True);
			// A long line that starts near the bottom goes on at the top of the next page, where
			// none of it falls off the page.
			string longLine = new string('w', 1000);
			int wrapped = TextLines(longLine).Single();
			int[] pageLines = TextLines(string.Join("\n", Enumerable.Range(1, perPage - 2).Select(i => "line " + i)) + "\n" + longLine);
			// The long line alone prints as wrapped lines. After perPage - 2 short lines it must
			// still add exactly that many, so none of its rows is lost at the page break.
			Assert.Equal(perPage - 2 + wrapped, pageLines.Sum());

			// A line wider than the page goes on over the next lines, inside the margins.
			TextPrintDocument doc = new TextPrintDocument("x\n" + new string('w', 300) + "\nend", new Font("Lucida Console", 10.2f));
			PreviewPrintController preview = new PreviewPrintController();
			doc.PrintController = preview;
			Rectangle margins = Rectangle.Empty;
			doc.PrintPage += (sender, e) => margins = e.MarginBounds;
			doc.Print();
			Bitmap page = (Bitmap) Assert.Single(preview.GetPreviewPageInfo()).Image;
			Func<int, int, bool> dark = (x, y) => page.GetPixel(x, y).A > 0 && page.GetPixel(x, y).R < 128;
			bool[] rows = Enumerable.Range(0, page.Height).Select(y => Enumerable.Range(0, page.Width).Any(x => dark(x, y))).ToArray();
			int textLines = Enumerable.Range(1, page.Height - 1).Count(y => rows[y] && !rows[y - 1]);
			// x, the 300 w's wrapped over at least three lines, and end give five or more bands.
			Assert.True(textLines >= 5, textLines + " text lines");
			// No column more than 2 pixels right of the margin has any ink.
			Assert.False(Enumerable.Range(margins.Right + 2, page.Width - margins.Right - 2).Any(x => Enumerable.Range(0, page.Height).Any(y => dark(x, y))));
		}

		[Fact]
		public void NumLockPanelFollowsTheKey()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					StatusBarPanel num = calc.Form.TheStatusBar.Panels[1];
					string before = num.Text;
					// Each key press toggles Num Lock; the panel shows NUM when it is on and stays
					// empty when it is off.
					Process.Start("xdotool", "key Num_Lock").WaitForExit();
					Ui.WaitFor(() => num.Text != before);
					Assert.Equal(before == "NUM" ? "" : "NUM", num.Text);
					// Pressing the key again restores its starting state for whatever runs next.
					Process.Start("xdotool", "key Num_Lock").WaitForExit();
					Ui.WaitFor(() => num.Text == before);
					Assert.Equal(before, num.Text);
				}
			});
		}
	}
}
