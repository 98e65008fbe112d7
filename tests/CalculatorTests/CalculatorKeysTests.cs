using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Programmable_RPN_Calculator;
using Xunit;

namespace CalculatorTests
{
	/// <summary>The calculator keys of the main window, clicked as a user clicks them.</summary>
	public class CalculatorKeysTests
	{
		[Fact]
		public void NumberEntryAndEnter()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit1", "Digit2", "DecimalPoint", "Digit7", "Backspace", "Digit5");
					Assert.Equal("12.5", calc.Entry);
					calc.Click("Enter");
					Assert.Equal("", calc.Entry);
					calc.Click("Enter");
					Assert.Equal("12.5 12.5", calc.Stack);
					// The keyboard: digits, keypad digits, Backspace and Enter.
					calc.Type(Keys.D3);
					calc.Type(Keys.NumPad4);
					calc.Type(Keys.Back);
					calc.Type(Keys.D9);
					calc.Type(Keys.Return);
					Assert.Equal("39 12.5 12.5", calc.Stack);
					calc.Click("Digit8", "ClearEntry");
					Assert.Equal("", calc.Entry);
				}
			});
		}

		[Fact]
		public void BinaryOperatorsTakeTheTopAsRightOperand()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit8", "Enter", "Digit2", "Divide");
					Assert.Equal("4", calc.Stack);
					calc.Click("Digit1", "Digit0", "Subtract");
					Assert.Equal("-6", calc.Stack);
					calc.Click("Digit3", "Multiply", "Digit2", "Add");
					Assert.Equal("-16", calc.Stack);
					calc.Click("Drop", "Digit2", "Enter", "Digit3", "Raise");
					Assert.Equal("8", calc.Stack);
					// The keyboard's operator keys: keypad +, * and /.
					calc.Entry = "2";
					calc.Type(Keys.Add);
					Assert.Equal("10", calc.Stack);
					calc.Entry = "5";
					calc.Type(Keys.Multiply);
					Assert.Equal("50", calc.Stack);
					calc.Entry = "25";
					calc.Type(Keys.Divide);
					Assert.Equal("2", calc.Stack);
				}
			});
		}

		[Fact]
		public void UnaryOperatorsReplaceTheTop()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit9", "SquareRoot");
					Assert.Equal("3", calc.Stack);
					calc.Click("Square", "ChangeSign");
					Assert.Equal("-9", calc.Stack);
					calc.Click("Digit4", "Reciprocal");
					Assert.Equal("0.25 -9", calc.Stack);
				}
			});
		}

		[Fact]
		public void DropSwapAndClearAll()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit1", "Enter", "Digit2", "Enter", "Digit3", "Swap");
					Assert.Equal("2 3 1", calc.Stack);
					calc.Click("Drop");
					Assert.Equal("3 1", calc.Stack);
					calc.Click("Digit5", "ClearAll");
					Assert.Equal("", calc.Stack);
					Assert.Equal("", calc.Entry);
				}
			});
		}

		[Fact]
		public void TooFewNumbersAndInvalidEntriesAreRefused()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					// Enter on an empty stack duplicates nothing.
					Ui.Call(calc.Form, "EnterButton_Click", null, null);
					Assert.Equal(new[] { "Not enough numbers on stack" }, Ui.Dialogs);
					// An operator key that cannot act beeps instead of failing.
					calc.Type(Keys.Add);
					Assert.Equal("", calc.Stack);
					// An entry that is no number is refused and kept for correction.
					calc.Click("Digit1", "DecimalPoint", "DecimalPoint", "Digit2", "Enter");
					Assert.Equal("Invalid value:  1..2", Ui.Dialogs[1]);
					Assert.Equal("1..2", calc.Entry);
					Assert.Equal("", calc.Stack);
				}
			});
		}

		[Fact]
		public void ReturnAfterAClickedFunctionOnlyEnters()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit5", "Enter");
					// A real click on Pi, then 1 and Return typed in the program's own message loop:
					// Pi must not keep the focus and run again. The pointer then leaves: when pages are
					// rebuilt under it, Mono can send MouseEnter to a button whose page is off the tab
					// control, and the handler's exception makes Mono dispose every form.
					Point pi = calc.Function("Pi").PointToScreen(new Point(10, 10));
					Process xdotool = Process.Start("xdotool", "mousemove " + pi.X + " " + pi.Y + " click 1 sleep 0.5 key 1 Return sleep 0.5 mousemove 0 0");
					string stack = null;
					Ui.RunUntil(calc.Form, () => xdotool.HasExited && (stack = calc.Stack) != null);
					Assert.Equal("1 3.14159265358979 5", stack);
				}
			});
		}
	}
}
