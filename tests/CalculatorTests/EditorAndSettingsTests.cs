/*
 * Drives the calculator's main form, its function editor and its settings dialog through named
 * controls and menu items. The tests cover clipboard use, saving on close, search, indenting, the
 * method list, file writes and settings. Each test runs its body through Ui.Run, and a Calc wraps
 * a main form that is disposed at the end of its using block. Forms that open during an action are
 * handled by callbacks queued with Ui.Answer before the action. OpenEditor and CodeForm open an
 * editor on given source and reach its parts by name. Search options, file paths and compiler
 * options live in the shared SerializeConfiguration.Settings, so several tests read back what a
 * closed form stored there.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DynamicCode;
using GlobalConfig;
using Xunit;

namespace CalculatorTests
{
	/// <summary>Clipboard, persistence, the function editor's tools and the settings dialog.</summary>
	public class EditorAndSettingsTests
	{
		[Fact]
		public void ClipboardCopiesAndPastes()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					calc.Click("Digit4", "Enter", "Digit2");
					calc.Menu("EditCopyEntryMenuItem");
					Assert.Equal("2", Clipboard.GetText());
					// After 4, Enter, 2 the stack holds 4 and the entry 2. Copy All puts the entry
					// first and the stack items below it, one per line.
					calc.Menu("EditCopyAllMenuItem");
					Assert.Equal("2\r\n4", Clipboard.GetText());
					Clipboard.SetText("7");
					calc.Click("Digit9");
					// The paste is expected to leave the pasted 7 as the entry, with 9, 2 and 4 on
					// the stack, topmost first.
					calc.Menu("EditPasteMenuItem");
					Assert.Equal("7", calc.Entry);
					Assert.Equal("9 2 4", calc.Stack);
					// Paste is greyed while the clipboard holds no text.
					Clipboard.SetDataObject(new DataObject("Custom", new byte[] { 1 }));
					// An idle pass runs first, so the menu's enabled state reflects the clipboard
					// that now holds no text.
					calc.Idle();
					Assert.False(Ui.Field<MenuItem>(calc.Form, "EditPasteMenuItem").Enabled);
				}
			});
		}

		[Fact]
		public void ClosingSavesEntryStackAndSettings()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					// Two stack items, an entry and a changed display format are left for the
					// close at the end of this block to save.
					calc.Click("Digit1", "Enter", "Digit2", "Enter", "Digit3");
					calc.Form.DisplayFormat = "0.0";
				}
				// The second instance starts from the file the first one wrote when it was
				// disposed.
				using (Calc calc = new Calc(keepSettingsFile: true))
				{
					Assert.Equal("3", calc.Entry);
					Assert.Equal("2 1", calc.Stack);
					// The stored format 0.0 comes back wrapped as the composite format {0:0.0}.
					Assert.Equal("{0:0.0}", calc.Form.FullDisplayFormat);
				}
				// A damaged file is ignored: the settings in use stay, and the program starts.
				string path = Path.Combine(Ui.Dir, "GlobalConfig.dat");
				Configuration current = SerializeConfiguration.Settings;
				File.WriteAllText(path, "not settings");
				SerializeConfiguration.LoadSettings(path);
				// Assert.Same checks that LoadSettings kept the very object in use rather than
				// putting a new one in its place.
				Assert.Same(current, SerializeConfiguration.Settings);
				using (Calc calc = new Calc(keepSettingsFile: true))
					Assert.Equal(1, calc.Tabs.TabCount);
			});
		}

		/// <summary>
		/// Opens an editor on a SourceCode named Funcs that holds the given text, and hands back
		/// its controls through parts. DoEvents lets the shown form finish its start-up messages
		/// before any control is looked up.
		/// </summary>
		static EditCodeForm OpenEditor(string code, out CodeForm parts)
		{
			SourceCode source = new SourceCode("Funcs");
			source.Code = code;
			EditCodeForm editor = new EditCodeForm(new CSPCInMemoryCompiler(), 0, 0, source);
			editor.Show();
			Application.DoEvents();
			parts = new CodeForm(editor);
			return editor;
		}

		/// <summary>
		/// Finds the editor's controls by name. Each lookup takes the first match and throws if
		/// there is none, so a renamed control fails the test at once. The code box is searched
		/// only among the form's direct children; the others are searched at any depth.
		/// </summary>
		sealed class CodeForm
		{
			public readonly RichTextBox Code;
			public readonly TextBox Search;
			readonly EditCodeForm editor;

			public CodeForm(EditCodeForm editor)
			{
				this.editor = editor;
				Code = (RichTextBox) editor.Controls.Find("CodeTextBox", false)[0];
				Search = (TextBox) editor.Controls.Find("SearchTextBox", true)[0];
			}

			public T Get<T>(string name) where T : Control
			{
				return (T) editor.Controls.Find(name, true)[0];
			}

			/// <summary>
			/// Searches from the current caret with the options already set and returns where the
			/// selection starts afterwards: at the match, or at the unchanged caret when nothing is
			/// found. PerformClick does nothing on a disabled button, so Go is enabled first.
			/// </summary>
			public int Go(string text)
			{
				Search.Text = text;
				Get<Button>("GoButton").Enabled = true;
				Get<Button>("GoButton").PerformClick();
				return Code.SelectionStart;
			}

			public void Menu(string field)
			{
				Ui.Field<MenuItem>(editor, field).PerformClick();
			}

			/// <summary>Tab or Shift+Tab as the code box receives them.</summary>
			public void Tab(bool shift)
			{
				// KeyDown is sent before KeyPress, the order in which a real key arrives.
				Ui.Call(Code, "CodeRichTextBox_KeyDown", Code, new KeyEventArgs(shift ? Keys.Tab | Keys.Shift : Keys.Tab));
				Ui.Call(Code, "CodeRichTextBox_KeyPress", Code, new KeyPressEventArgs('\t'));
			}
		}

		[Fact]
		public void EditorSearchesAndKeepsItsSearchSettings()
		{
			Ui.Run(() =>
			{
				CodeForm parts;
				using (EditCodeForm editor = OpenEditor("one Two two\ntwofold two", out parts))
				{
					// The text has Two at 4, two at 8, twofold at 12 and two at 20. Ignoring case,
					// each search starts past the last match, giving 4, then 8, then 12.
					Assert.Equal(4, parts.Go("two"));
					Assert.Equal(8, parts.Go("two"));
					Assert.Equal(12, parts.Go("two"));
					parts.Get<CheckBox>("MatchCaseCheckBox").Checked = true;
					parts.Code.Select(0, 0);
					// With Match Case on, Two at 4 no longer counts, so the first match from 0 is
					// 8.
					Assert.Equal(8, parts.Go("two"));
					parts.Get<CheckBox>("MatchWholeWordCheckBox").Checked = true;
					parts.Code.Select(9, 0);
					// With Whole Word on, the search from 9 skips twofold at 12 and lands on the
					// last two at 20.
					Assert.Equal(20, parts.Go("two"));
					// Backward, and a search that finds nothing leaves the caret.
					parts.Get<RadioButton>("BackwardRadioButton").Checked = true;
					// Going backward from 20 with both options on, the match is 8 again, and the
					// absent three keeps the caret there.
					Assert.Equal(8, parts.Go("two"));
					Assert.Equal(8, parts.Go("three"));
					editor.Close();
				}
				// Closing the editor stored the last search text and direction in the shared
				// settings, and the next editor reads them back.
				Assert.Equal("three", SerializeConfiguration.Settings.SearchText);
				Assert.False(SerializeConfiguration.Settings.Forward);
				using (EditCodeForm editor = OpenEditor("", out parts))
				{
					Assert.Equal("three", parts.Search.Text);
					Assert.True(parts.Get<CheckBox>("MatchCaseCheckBox").Checked && parts.Get<CheckBox>("MatchWholeWordCheckBox").Checked);
					Assert.True(parts.Get<RadioButton>("BackwardRadioButton").Checked);
					editor.Close();
				}
			});
		}

		[Fact]
		public void EditorClipboardIndentAndPosition()
		{
			Ui.Run(() =>
			{
				CodeForm parts;
				using (EditCodeForm editor = OpenEditor("a\nbb\nccc", out parts))
				{
					parts.Code.Select(2, 2);
					parts.Menu("CutMenuItem");
					// Select(2, 2) covers bb, so cutting it leaves the second line empty.
					Assert.Equal("a\n\nccc", parts.Code.Text);
					parts.Menu("PasteMenuItem");
					// Line breaks are stripped before the comparison, so only the restored
					// characters are checked.
					Assert.Equal("abbccc", parts.Code.Text.Replace("\n", ""));
					parts.Code.Text = "a\nbbbb\nccc";
					parts.Code.Select(0, 1);
					parts.Menu("CopyMenuItem");
					Assert.Equal("a", Clipboard.GetText());
					parts.Menu("SelectAllMenuItem");
					Assert.Equal(0, parts.Code.SelectionStart);
					// The assertion accepts any selection length that reaches the end of the text.
					Assert.True(parts.Code.SelectionLength >= parts.Code.Text.Length);

					// Tab indents each line the selection reaches by two spaces, Shift+Tab takes them back.
					parts.Code.Select(0, 4);
					parts.Tab(false);
					// Offsets 0 to 3 span a, the line break and the first two b's, so lines one
					// and two are indented and ccc is not.
					Assert.Equal("  a\n  bbbb\nccc", parts.Code.Text);
					parts.Code.Select(0, 10);
					// Ten characters from 0 reach both indented lines, and Shift+Tab removes their
					// two spaces.
					parts.Tab(true);
					Assert.Equal("a\nbbbb\nccc", parts.Code.Text);
					// Offset 3 falls inside bbbb, so only the second line is indented, even though
					// the selection starts in the middle of that line.
					parts.Code.Select(3, 1);
					parts.Tab(false);
					Assert.Equal("a\n  bbbb\nccc", parts.Code.Text);

					parts.Code.Select(5, 0);
					Application.DoEvents();
					Assert.Equal("Line:  2  Column:  4", parts.Get<StatusBar>("TheStatusBar").Panels[0].Text);

					// A real Tab key, typed in the editor's own message loop, indents the selection too.
					parts.Code.Select(0, 4);
					// The pointer is moved over the code box before the key is sent and away again
					// afterwards, with pauses so that the editor can react.
					Point box = parts.Code.PointToScreen(new Point(20, 20));
					Process xdotool = Process.Start("xdotool", "mousemove " + box.X + " " + box.Y + " sleep 0.3 key Tab sleep 0.5 mousemove 0 0");
					string text = null;
					// The editor's loop is pumped until the external process exits. The text is
					// captured inside the condition, at the moment the wait ends.
					Ui.RunUntil(editor, () => xdotool.HasExited && (text = parts.Code.Text) != null);
					// Offsets 0 to 3 reach lines one and two again, so each of them gains two more
					// spaces.
					Assert.Equal("  a\n    bbbb\nccc", text);
				}
			});
		}

		[Fact]
		public void MethodListFindsTheChosenMethodInEditedCode()
		{
			Ui.Run(() =>
			{
				CodeForm parts;
				using (EditCodeForm editor = OpenEditor("public class K {\n public void A() { }\n public void B() { }\n public void C() { }\n}", out parts))
				{
					ComboBox methods = parts.Get<ComboBox>("FunctionsComboBox");
					Assert.Equal(3, methods.Items.Count);
					// A and B are deleted, then C is chosen from the list that still shows them.
					parts.Code.Text = "public class K {\n public void C() { }\n}";
					// Index 2 still names C in the stale list. The caret must land where C now
					// sits in the shorter text, not at C's old offset.
					methods.SelectedIndex = 2;
					Assert.Equal("C", methods.Text);
					Assert.Equal(parts.Code.Text.IndexOf("public void C()"), parts.Code.SelectionStart);
					editor.Close();
				}
			});
		}

		[Fact]
		public void SavingWritesEditedCodeAndRetriesAFailedWrite()
		{
			Ui.Run(() =>
			{
				string funcs = Path.Combine(Ui.Dir, "Funcs.cs");
				string path = Path.Combine(Ui.Dir, "Saved.cs");
				SourceCode source = new SourceCode("Funcs");
				// The real Funcs.cs is loaded and overwritten here, and the finally block writes
				// the default text back.
				source.Load();
				try
				{
					// Backing up edited code leaves the main file still to be written.
					source.Code = "edited";
					source.Backup();
					source.Save();
					Assert.Equal("edited", File.ReadAllText(funcs));
					// A write that failed is tried again with the same text.
					Directory.CreateDirectory(path);
					source.Code = "again";
					source.Save(path);
					Directory.Delete(path);
					source.Save(path);
					// Exactly one failure message appears, and the retried Save writes the same
					// text that failed before.
					Assert.Equal(new[] { "Cannot save file " + path }, Ui.Dialogs);
					Assert.Equal("again", File.ReadAllText(path));
				}
				finally
				{
					File.WriteAllText(funcs, Ui.DefaultFuncs);
					File.Delete(path);
				}
			});
		}

		[Fact]
		public void CancelKeepsTheCode()
		{
			Ui.Run(() =>
			{
				using (Calc calc = new Calc())
				{
					Button go = null;
					// The editor opened by EditCode gets broken code typed into it and then its
					// Cancel pressed. Its Go button is kept so it can be checked after the editor
					// closes.
					Ui.Answer(editor =>
					{
						go = (Button) editor.Controls.Find("GoButton", true)[0];
						editor.Controls.Find("CodeTextBox", false)[0].Text = "broken";
						((Button) editor.Controls.Find("cancelbutton", false)[0]).PerformClick();
					});
					calc.Click("EditCode");
					// Funcs.cs still holds the default text and the single page remains, so
					// nothing was saved or rebuilt.
					Assert.Equal(Ui.DefaultFuncs, File.ReadAllText(Path.Combine(Ui.Dir, "Funcs.cs")));
					Assert.Equal(1, calc.Tabs.TabCount);
					// The closed editor no longer works on its controls when the program is idle.
					go.Enabled = true;
					calc.Idle();
					Assert.True(go.Enabled);
				}
			});
		}

		[Fact]
		public void SettingsDropDuplicatesAndTheNextCompileUsesThem()
		{
			// Size uses sizeof and is marked unsafe, which compiles only when unsafe code is
			// allowed. The first compile therefore fails with CS0227.
			const string unsafeFuncs = "using CSPCUtil;\n[assembly: Tab(\"U\")]\npublic class U {\n" +
				"  [Button(\"U\", \"Size\")] public unsafe double Size() { return sizeof(double); }\n}";
			Ui.Run(() =>
			{
				string[] tabs = null;
				Button delete = null;
				// The error form for CS0227 offers Configure Misc., which opens Settings on its Misc. tab.
				Ui.Answer(form => ((Button) form.Controls.Find("configureMiscButton", false)[0]).PerformClick());
				// The second callback handles the settings dialog that Configure Misc. opens, and
				// records the tab it opened on.
				Ui.Answer(settings =>
				{
					tabs = new[] { ((TabControl) settings.Controls.Find("theTabControl", false)[0]).SelectedTab.Text };
					ListBox assemblies = (ListBox) settings.Controls.Find("assemblyListBox", true)[0];
					delete = (Button) settings.Controls.Find("deleteButton", true)[0];
					// Delete with nothing selected does nothing; duplicates in any case are dropped on OK.
					assemblies.SelectedIndex = -1;
					Ui.Call(settings, "deleteButton_Click", null, null);
					// An upper-case copy of the first assembly and an exact copy of the second are
					// added. Both must be dropped for the count to stay at 5.
					assemblies.Items.Add(((string) assemblies.Items[0]).ToUpper());
					assemblies.Items.Add(assemblies.Items[1]);
					((CheckBox) settings.Controls.Find("allowUnsafeCheckBox", true)[0]).Checked = true;
					((ComboBox) settings.Controls.Find("warningLevelComboBox", true)[0]).SelectedIndex = 2;
					((Button) settings.Controls.Find("okButton", false)[0]).PerformClick();
				});
				// The settings from OK apply to the next compile of the U source, so Size runs and
				// pushes sizeof(double), which is 8.
				using (Calc calc = new Calc(unsafeFuncs))
				{
					Assert.Equal(new[] { "Misc." }, tabs);
					Assert.Equal(5, SerializeConfiguration.Settings.assemblies.Length);
					Assert.True(SerializeConfiguration.Settings.allowUnsafeKeyword);
					Assert.Equal(2, SerializeConfiguration.Settings.warningLevel);
					calc.Function("Size").PerformClick();
					Assert.Equal("8", calc.Stack);
					// The closed dialog no longer works on its controls when the program is idle.
					delete.Enabled = true;
					calc.Idle();
					Assert.True(delete.Enabled);
				}
			});
		}
	}
}
