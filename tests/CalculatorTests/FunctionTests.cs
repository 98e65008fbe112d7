/*
 * Builds the calculator from given function source and checks how attributed methods become
 * buttons on named pages. It also checks how a click takes arguments from the stack and pushes the
 * result, and how failures, cancels and compile errors are reported. The last test edits the
 * functions and checks that they are saved, backed up and rebuilt. Funcs declares one method for
 * each case the tests need, and Calc.Function finds a button by its label.
 */
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DynamicCode;
using Programmable_RPN_Calculator;
using Xunit;

namespace CalculatorTests
{
	/// <summary>The programmable buttons: compiled from Funcs.cs, placed on pages, run from the stack.</summary>
	public class FunctionTests
	{
		const string Header = "using System;\nusing CSPCUtil;\nusing ICSPCAPI;\n";

		/// <summary>
		/// Declares the Math and Extra pages. Eat has an empty label, Div takes ints, Nothing
		/// returns null, Fail throws, Text needs a string, Fmt changes the format through the API,
		/// Loop never returns, and NoButton has no attribute.
		/// </summary>
		const string Funcs = Header + @"[assembly: Tab(""Math"")]
[assembly: Tab(""Extra"")]
public class F : IAPIUser
{
	IAPI api;
	public void SaveAPI(IAPI api) { this.api = api; }
	[Button(""Math"", ""Hyp"")] public double Hyp(double a, double b) { return Math.Sqrt(a * a + b * b); }
	[Button(""Math"", ""Div"")] public int Div(int a, int b) { return a / b; }
	[Button(""Math"", """")] public void Eat(double a) { }
	[Button(""Extra"", ""Nothing"")] public object Nothing() { return null; }
	[Button(""Extra"", ""Fail"")] public double Fail(double a) { throw new InvalidOperationException(""broken "" + a); }
	[Button(""Extra"", ""Text"")] public string Text(string s) { return s; }
	[Button(""Extra"", ""Two places"")] public double Fmt(double a) { api.DisplayFormat = ""0.00""; return a; }
	[Button(""Extra"", ""Loop"")] public double Loop() { while (true) { } }
	public double NoButton() { return 1; }
}";

		[Fact]
		public void PagesAndButtonsFollowTheAttributes()
		{
			// Builds 81 parameterless methods, M00 to M80, that all ask for page Big. The doubled
			// braces are literal braces for AppendFormat, and {0:00} pads each number to two
			// digits.
			StringBuilder many = new StringBuilder(Header + "[assembly: Tab(\"Big\")]\npublic class G {\n");
			for (int i = 0; i < 81; i++)
				many.AppendFormat("[Button(\"Big\", \"\")] public double M{0:00}() {{ return {0}; }}\n", i);
			Ui.Run(() =>
			{
				using (Calc calc = new Calc(Funcs))
				{
					// The pages come out as Extra, Math, although Math is declared first.
					Assert.Equal(new[] { "Extra", "Math" }, calc.Tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
					// An empty label falls back to the method name.
					Assert.Equal("Eat", calc.Function("Eat").Text);
					Assert.Equal("System.Double Hyp(System.Double a, System.Double b)", calc.Function("Hyp").GetFunctionDeclaration());
					// A method without a Button attribute gets no button, so looking it up throws.
					Assert.Throws<System.InvalidOperationException>(() => calc.Function("NoButton"));
				}
				// A full page overflows to "Big 2", and that one to "Big 3"; the Next Tab key reaches them.
				using (Calc calc = new Calc(many.Append("}").ToString()))
				{
					// The 81 buttons fill three pages, with M40 on the second and M80 on the
					// third, which fits only a page size from 27 to 40. Each button sits in a
					// container on its page, hence Parent.Parent.
					Assert.Equal(new[] { "Big", "Big 2", "Big 3" }, calc.Tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
					Assert.Same(calc.Tabs.TabPages[2], calc.Function("M80").Parent.Parent);
					Assert.Same(calc.Tabs.TabPages[1], calc.Function("M40").Parent.Parent);
					calc.Click("NextTab");
					Assert.Equal(2, calc.Tabs.SelectedIndex);
					calc.Click("PreviousTab");
					Assert.Equal(1, calc.Tabs.SelectedIndex);
				}
			});
		}

		[Fact]
		public void ButtonsRunTheirMethodsOnTheStack()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc(Funcs))
				{
					calc.Click("Digit3", "Enter", "Digit4");
					// Hyp takes the stack item 3 and the entry 4 and leaves 5 as the only item.
					calc.Function("Hyp").PerformClick();
					Assert.Equal("5", calc.Stack);
					// int parameters get truncated values.
					calc.Entry = "7.9";
					calc.Click("Enter");
					calc.Entry = "2.9";
					calc.Function("Div").PerformClick();
					// Div receives 7 and 2, truncated from 7.9 and 2.9. Integer division 7 / 2
					// gives 3, which is pushed above the 5. The deeper item is the first argument;
					// taken the other way round the result would be 0.
					Assert.Equal("3 5", calc.Stack);
					// Eat takes the top item 3 and returns nothing, so only 5 remains.
					calc.Function("Eat").PerformClick();
					Assert.Equal("5", calc.Stack);
					// A null result is still pushed and is shown as null.
					calc.Function("Nothing").PerformClick();
					Assert.Equal("null 5", calc.Stack);
					// A class that implements IAPIUser gets the main form.
					calc.Click("Drop");
					// Fmt returns its argument unchanged. What is checked is that its API call
					// changed the main form's format.
					calc.Function("Two places").PerformClick();
					Assert.Equal("{0:0.00}", calc.Form.FullDisplayFormat);
				}
			});
		}

		[Fact]
		public void FailuresRestoreTheStack()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc(Funcs))
				{
					string message = null;
					// Each callback reads the error form's message and then closes the form.
					Ui.Answer(form => { message = form.Controls.Find("errorMessageLabel", false)[0].Text; form.Close(); });
					calc.Click("Digit6");
					calc.Function("Fail").PerformClick();
					Assert.Equal("broken 6", message);
					// The exception text reaches the form, and the 6 taken for the call is back on
					// the stack.
					Assert.Equal("6", calc.Stack);
					Ui.Answer(form => { message = form.Controls.Find("errorMessageLabel", false)[0].Text; form.Close(); });
					// Text expects a string while the stack holds a number, so the types do not
					// match and the stack keeps its 6.
					calc.Function("Text").PerformClick();
					Assert.StartsWith("One or more of the stack value types did not match", message);
					Assert.Equal("6", calc.Stack);
					// Too few items: the button is greyed, and the arguments cannot be gathered.
					Assert.False(calc.Function("Hyp").Enabled);
					string error;
					// GetMethodArguments answers null and fills error when the stack cannot supply
					// every parameter.
					Assert.Null(MethodUtils.GetMethodArguments(calc.Function("Hyp").ButtonMethodInfo, calc.StackBox, out error));
					Assert.NotEqual("", error);
				}
			});
		}

		[Fact]
		public void EscCancelsALongRun()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc(Funcs))
				{
					calc.Click("Digit2");
					// The shell waits one second so that Loop is already running, then holds
					// Escape down for half a second.
					System.Diagnostics.Process xdotool = System.Diagnostics.Process.Start("sh", "-c \"sleep 1; xdotool keydown Escape; sleep 0.5; xdotool keyup Escape\"");
					// The confirmation box is answered Yes, which ends the run.
					Ui.Answer(box => box.DialogResult = DialogResult.Yes);
					calc.Function("Loop").PerformClick();
					xdotool.WaitForExit();
					Assert.Equal(new[] { "Cancel this function?" }, Ui.Dialogs);
					// Loop takes no argument and the cancelled run adds nothing, so only the 2
					// remains.
					Assert.Equal("2", calc.Stack);
					// A cancelled run of an instance that has run before has no result either.
					RunWithCancel run = new RunWithCancel();
					// A completed run returns an object that carries the result; Hyp(3, 4) gives
					// 5.0.
					Assert.Equal(5.0, run.Run(calc.Function("Hyp").ButtonMethodInfo, new object[] { 3.0, 4.0 }).Result);
					xdotool = System.Diagnostics.Process.Start("sh", "-c \"sleep 1; xdotool keydown Escape; sleep 0.5; xdotool keyup Escape\"");
					Ui.Answer(box => box.DialogResult = DialogResult.Yes);
					// The same instance, cancelled on its second run, returns null rather than its
					// earlier result.
					Assert.Null(run.Run(calc.Function("Loop").ButtonMethodInfo, new object[0]));
					xdotool.WaitForExit();
				}
			});
		}

		[Fact]
		public void CompileErrorIsReportedWithItsNumberAndLine()
		{
			Ui.Run(() =>
			{
				string error = null;
				// At start the error form opens; Close keeps the old (empty) pages.
				Ui.Answer(form => { error = form.Controls.Find("errorLabel", false)[0].Text; form.Close(); });
				using (Calc calc = new Calc(Header + "public class H {\n  [Button(\"A\", \"\")] public double X() { return Nope; }\n}"))
				{
					Assert.Equal("CS0103    Line:  5  Column:  48", error);
					Assert.True(calc.Find("fixErrorsButton").Enabled);
					// Nothing compiled, so there are no pages and Fix Errors is offered.
					Assert.Equal(0, calc.Tabs.TabCount);
				}
				CompilerError compilerError;
				// unsafe is rejected with CS0227 while the settings do not allow unsafe code.
				Assert.False(new CSPCInMemoryCompiler().Compile("unsafe class U { }", out compilerError));
				Assert.Equal("CS0227", compilerError.ErrorNumber);
				// A warning alone compiles, and the source is kept as compiled, unless warnings count as errors.
				const string warns = "class W { void M() { int unused; } }";
				CSPCInMemoryCompiler compiler = new CSPCInMemoryCompiler();
				Assert.True(compiler.Compile(warns, out compilerError));
				Assert.Equal(warns, compiler.CompiledSourceCode);
				GlobalConfig.SerializeConfiguration.Settings.treatWarningsAsErrors = true;
				Assert.False(new CSPCInMemoryCompiler().Compile(warns, out compilerError));
				// The shared setting is cleared before the error number is checked, so a failed
				// check here cannot leave later compiles treating warnings as errors.
				GlobalConfig.SerializeConfiguration.Settings.treatWarningsAsErrors = false;
				Assert.Equal("CS0168", compilerError.ErrorNumber);
				// With an error too, the error is reported, not the warning before it.
				Assert.False(compiler.Compile("class W { void M() { int unused; } int N() { return Nope; } }", out compilerError));
				Assert.Equal("CS0103", compilerError.ErrorNumber);
			});
		}

		[Fact]
		public void EditFunctionsSavesRecompilesAndRebuildsThePages()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					string bak = Path.Combine(Ui.Dir, "Funcs.bak");
					// The backup is deleted first, so its contents can only come from this save.
					File.Delete(bak);
					Ui.Answer(editor =>
					{
						// The Method list jumps to a method.
						ComboBox methods = (ComboBox) editor.Controls.Find("FunctionsComboBox", false)[0];
						RichTextBox code = (RichTextBox) editor.Controls.Find("CodeTextBox", false)[0];
						// Choosing Hyp in the method list moves the caret to its declaration.
						methods.SelectedIndex = methods.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf("Hyp");
						Assert.StartsWith("public double Hyp(", code.Text.Substring(code.SelectionStart));
						// A More page is declared and Pi is moved onto it, which leaves the pages
						// Math and More.
						code.Text = code.Text.Replace("[assembly: Tab(\"Math\")]", "[assembly: Tab(\"Math\")]\n[assembly: Tab(\"More\")]")
							.Replace("[Button(\"Math\", \"Pi\")]", "[Button(\"More\", \"Pi\")]");
						((Button) editor.Controls.Find("okButton", false)[0]).PerformClick();
					});
					calc.Click("EditCode");
					Assert.Equal(new[] { "Math", "More" }, calc.Tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
					Assert.Contains("Tab(\"More\")", File.ReadAllText(Path.Combine(Ui.Dir, "Funcs.cs")));
					// The backup holds the text from before the edit.
					Assert.Equal(Ui.DefaultFuncs, File.ReadAllText(bak));
					// Right-click on a button opens the editor at its method; Cancel keeps the code.
					int caret = -1;
					Ui.Answer(editor => { caret = ((RichTextBox) editor.Controls.Find("CodeTextBox", false)[0]).SelectionStart; editor.Close(); });
					// Opening the editor for Factorial puts the caret at its declaration. Closing
					// the editor counts as Cancel, so the two pages stay.
					calc.Form.EditProgrammableButtonFunction("Factorial");
					string funcs = File.ReadAllText(Path.Combine(Ui.Dir, "Funcs.cs"));
					Assert.StartsWith("public double Factorial(", funcs.Substring(caret));
					Assert.Equal(2, calc.Tabs.TabCount);
				}
			});
		}
	}
}
