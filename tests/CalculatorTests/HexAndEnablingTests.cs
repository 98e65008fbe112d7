/*
 * Checks hexadecimal entry and conversion, and which keys, menu items and function buttons the
 * idle pass enables. The stack cases are empty, one item, two items and an invalid entry. The hex
 * key's dialog is filled and confirmed through EnterHex.
 */
using System.Linq;
using System.Windows.Forms;
using Programmable_RPN_Calculator;
using Xunit;

namespace CalculatorTests
{
	public class HexAndEnablingTests
	{
		/// <summary>
		/// Types into the hex dialog's box and presses its OK button.
		/// </summary>
		static void EnterHex(Form dialog, string text)
		{
			dialog.Controls.Find("hexTextBox", false)[0].Text = text;
			((Button) dialog.Controls.Find("okButton", false)[0]).PerformClick();
		}

		[Fact]
		public void HexEntryAndConversions()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					// A bad entry is refused and the dialog stays open for a good one.
					Ui.Answer(dialog => { EnterHex(dialog, "xyz"); EnterHex(dialog, "ff"); });
					calc.Click("EnterHex");
					Assert.Equal("Invalid hexadecimal number:  xyz", Ui.Dialogs[1]);
					// ff is pushed as a hex item and shown as 0xff. Dec2Hex is greyed because the
					// item is already hex.
					Assert.Equal("0xff", calc.Stack);
					Assert.False(calc.Key("Dec2Hex").Enabled);
					// Hex2Dec turns the item into a DecInt with the value 255.
					calc.Click("Hex2Dec");
					Assert.Equal("255", calc.Stack);
					Assert.IsType<DecInt>(calc.StackBox.Items[0]);
					// 255 + 1 = 256, which Dec2Hex shows as 0x100.
					calc.Click("Digit1", "Add", "Dec2Hex");
					Assert.Equal("0x100", calc.Stack);
					// A hex item takes part in arithmetic.
					calc.Click("Digit1", "Add");
					Assert.Equal("257", calc.Stack);
				}
			});
		}

		[Fact]
		public void Dec2HexRefusesAFraction()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit2", "DecimalPoint", "Digit5", "Dec2Hex");
					Assert.Equal(new[] { "Number cannot be converted to hexadecimal format" }, Ui.Dialogs);
					// The refused conversion leaves 2.5 where it was.
					Assert.Equal("2.5", calc.Stack);
				}
			});
		}

		[Fact]
		public void IdlePassGreysOutWhatCannotAct()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					string[] binary = { "Add", "Subtract", "Multiply", "Divide", "Raise" };
					string[] unary = { "ChangeSign", "Reciprocal", "Square", "SquareRoot", "Dec2Hex" };
					Assert.All(binary.Concat(unary).Concat(new[] { "Enter", "Drop", "Swap", "ClearAll", "Hex2Dec" }),
						name => Assert.False(calc.Key(name).Enabled));
					Assert.False(Ui.Field<MenuItem>(calc.Form, "EditCopyAllMenuItem").Enabled);
					Assert.True(calc.Function("Pi").Enabled);
					Assert.False(calc.Function("Hypotenuse").Enabled);

					// One number: the unary keys, not the binary ones.
					calc.Click("Digit4");
					Assert.All(unary.Concat(new[] { "Enter", "Drop", "ClearAll" }), name => Assert.True(calc.Key(name).Enabled));
					// Hex2Dec stays grey because 4 is not a hex item.
					Assert.All(binary.Concat(new[] { "Swap", "Hex2Dec" }), name => Assert.False(calc.Key(name).Enabled));
					Assert.False(calc.Function("Hypotenuse").Enabled);

					// Two numbers: everything; an invalid entry greys out the operators and the functions again.
					calc.Click("Enter", "Digit5");
					Assert.All(binary.Concat(new[] { "Swap" }), name => Assert.True(calc.Key(name).Enabled));
					Assert.True(calc.Function("Hypotenuse").Enabled);
					// A second decimal point makes the entry invalid, and then even Pi is greyed.
					calc.Click("DecimalPoint", "DecimalPoint");
					Assert.All(binary.Concat(new[] { "Swap", "EnterHex" }), name => Assert.False(calc.Key(name).Enabled));
					Assert.False(calc.Function("Pi").Enabled);
				}
			});
		}
	}
}
