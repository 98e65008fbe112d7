/*
 * Shows the programmable functions' source in a code box where the user can jump to a method from
 * a combo box, search the text and change the font. On OK, it writes the edited text back to the
 * SourceCode object. The method list comes from asking the in-memory compiler for every method and
 * then finding each one in the text with a regular expression. After edits, the list is rebuilt
 * only when the combo box opens or its selection changes, using the textChanged and indexChanging
 * flags. Search options and the font are read from SerializeConfiguration.Settings in the
 * constructor and written back when the form closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using GlobalConfig;
using CSPCUtil;

namespace DynamicCode 
{
	/// <summary>
	/// Dialog for editing the source code of the programmable functions.
	/// </summary>
	public class EditCodeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelbutton;
		private DynamicCode.CodeRichTextBox CodeTextBox;
		private DynamicCode.CapsLockStatusBar TheStatusBar;
		private System.Windows.Forms.ComboBox FunctionsComboBox;
		private System.Windows.Forms.MainMenu TheMainMenu;
		private System.Windows.Forms.MenuItem EditMenu;
		private System.Windows.Forms.MenuItem CutMenuItem;
		private System.Windows.Forms.MenuItem CopyMenuItem;
		private System.Windows.Forms.MenuItem PasteMenuItem;
		private System.Windows.Forms.MenuItem SelectAllMenuItem;
		/// <summary>
		/// Supplies the text shown at construction and receives the edited text on OK.
		/// </summary>
		private SourceCode sourceCode;
		private System.Windows.Forms.TextBox SearchTextBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckBox MatchWholeWordCheckBox;
		private System.Windows.Forms.CheckBox MatchCaseCheckBox;
		private System.Windows.Forms.Button GoButton;
		private System.Windows.Forms.RadioButton BackwardRadioButton;
		private System.Windows.Forms.RadioButton ForwardRadioButton;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem fontMenuItem;

		public Button OKButton	
		{
			get { return okButton;}
		}

		private MenuItem helpMenuItem;
		private MenuItem menuItem4;
		private MenuItem programHelpMenuItem;
		private MenuItem cSharpHelpMenuItem;
		private MenuItem dotNetHelpMenuItem;
		private MenuItem menuItem2;
		private MenuItem visitOurWebSiteMenuItem;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// One combo box entry: ToString supplies the displayed name, and Position is the character
		/// offset where the method's regex matched, which becomes the caret position when the entry
		/// is chosen.
		/// </summary>
		private class FunctionInfo
		{
			public string Name;
			public int Position;
			public override string ToString ()
			{
				return Name;
			}
		}
		/// <summary>
		/// Static, so every instance of this form in the process shares it: Backup runs only on the
		/// first OK of any dialog.
		/// </summary>
		private static bool MadeBackup = false;
		/// <summary>
		/// The compiler is asked for methods only when Code differs from its CompiledSourceCode or
		/// the list is empty; otherwise only the selection is reset. If GetAllMethods returns null,
		/// the old list stays.
		/// </summary>
		private void UpdateFunctionsComboBox(string Code, int Index)
		{
			this.Cursor = Cursors.WaitCursor;
			if (Code != inMemoryCompiler.CompiledSourceCode ||
				FunctionsComboBox.Items.Count == 0 )
			{
				ProgrammableButtonInfo[] PBInfo = 
					inMemoryCompiler.GetAllMethods(Code);
				if (PBInfo != null )
				{
					ArrayList FuncList = new ArrayList();
					foreach (ProgrammableButtonInfo PBInfoEach in PBInfo)
					{
						// Position is the index of the first regex match, and a method with no
						// match is left out of the list.
						string pattern = StringLiterals.Strings.methodRE3 + PBInfoEach.MethodInfo.Name +
							StringLiterals.Strings.methodRE2;
						System.Text.RegularExpressions.Regex rex 
							= new System.Text.RegularExpressions.Regex(pattern);
						System.Text.RegularExpressions.Match m = rex.Match(Code);
						// Names starting with get_ or set_ are treated as property accessors and
						// left out.
						bool IsPropertyGetOrSetMethod = 
							PBInfoEach.MethodInfo.Name.IndexOf("get_") == 0 ||
							PBInfoEach.MethodInfo.Name.IndexOf("set_") == 0;
						if ( m.Success && !IsPropertyGetOrSetMethod)
						{
							FunctionInfo FI = new FunctionInfo ();
							FI.Name = PBInfoEach.MethodInfo.Name;
							FI.Position = m.Index;
							FuncList.Add(FI);
						}
					}
					FunctionsComboBox.Items.Clear();
					// The combo box is Sorted, so entries appear alphabetically and an index
					// refers to the sorted order, not the source order.
					FunctionsComboBox.Items.AddRange(
						(FunctionInfo[])FuncList.ToArray(typeof (FunctionInfo)) );
				}
			}
			// Index falls back to 0 when the rebuilt list is shorter. Setting SelectedIndex raises
			// SelectedIndexChanged, which moves the caret unless indexChanging is set.
			if (FunctionsComboBox.Items.Count > 0)
				if (FunctionsComboBox.Items.Count > Index )
					FunctionsComboBox.SelectedIndex = Index;
				else	
					FunctionsComboBox.SelectedIndex = 0;

			this.Cursor = Cursors.Arrow;
		}
		/// <param name="inMemoryCompiler">Used to compile code to find the function list
		/// </param>
		/// <param name="sourceCode">Stores the code.</param>
		public EditCodeForm (CSPCInMemoryCompiler inMemoryCompiler, int Line, int Column, SourceCode sourceCode)
		{
			Cursor.Current = Cursors.WaitCursor;
			this.inMemoryCompiler = inMemoryCompiler;
			this.sourceCode = sourceCode;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if ( SerializeConfiguration.Settings.editCodeFont != null )
				CodeTextBox.Font = SerializeConfiguration.Settings.editCodeFont;

			// The designed size becomes the minimum, so the form can grow but never shrink below
			// its layout.
			MinimumSize = Size;
			SearchTextBox.Text = SerializeConfiguration.Settings.SearchText;
			MatchCaseCheckBox.Checked = SerializeConfiguration.Settings.MatchCase;
			MatchWholeWordCheckBox.Checked = SerializeConfiguration.Settings.MatchWholeWord;
			if ( SerializeConfiguration.Settings.Forward )
				ForwardRadioButton.Checked = true;
			else
				BackwardRadioButton.Checked = true;

			// Assigning Text raises TextChanged, so textChanged starts out true.
			CodeTextBox.Text = sourceCode.Code;
			UpdateFunctionsComboBox( sourceCode.Code, 0);

			CodeTextBox.SelectionChanged += new EventHandler(this.CodeTextBox_SelectionChanged);

			if ( Column == -1 )
				CodeTextBox.Select(Line, 0);
			else if (Line != 0 && Column != 0)
			{
				CodeTextBox.GoToLineAndColumn(Line, Column);
			}
			else
			{
				CodeTextBox.Select(0, 0);
			}
			CodeTextBox.ScrollToCaret();

			DisplayLineNumber();

			this.ActiveControl = CodeTextBox;
			// Application.Idle is a static event that keeps this form referenced until Dispose
			// removes the handler; the delegates match because they share target and method.
			Application.Idle += new EventHandler(OnIdle);

			Cursor.Current = Cursors.Arrow;
		}
		private void OnIdle ( object sender, EventArgs e)
		{
			// Go stays disabled for whitespace-only text because searches use the trimmed text.
			GoButton.Enabled = SearchTextBox.Text.Trim().Length > 0;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Application.Idle -= new EventHandler(OnIdle);
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditCodeForm));
			this.CodeTextBox = new DynamicCode.CodeRichTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelbutton = new System.Windows.Forms.Button();
			this.TheStatusBar = new DynamicCode.CapsLockStatusBar();
			this.FunctionsComboBox = new System.Windows.Forms.ComboBox();
			this.TheMainMenu = new System.Windows.Forms.MainMenu();
			this.EditMenu = new System.Windows.Forms.MenuItem();
			this.CutMenuItem = new System.Windows.Forms.MenuItem();
			this.CopyMenuItem = new System.Windows.Forms.MenuItem();
			this.PasteMenuItem = new System.Windows.Forms.MenuItem();
			this.SelectAllMenuItem = new System.Windows.Forms.MenuItem();
			this.fontMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuItem = new System.Windows.Forms.MenuItem();
			this.programHelpMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.cSharpHelpMenuItem = new System.Windows.Forms.MenuItem();
			this.dotNetHelpMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.visitOurWebSiteMenuItem = new System.Windows.Forms.MenuItem();
			this.SearchTextBox = new System.Windows.Forms.TextBox();
			this.MatchWholeWordCheckBox = new System.Windows.Forms.CheckBox();
			this.MatchCaseCheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.GoButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.BackwardRadioButton = new System.Windows.Forms.RadioButton();
			this.ForwardRadioButton = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// CodeTextBox
			// 
			this.CodeTextBox.AcceptsTab = true;
			this.CodeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.CodeTextBox.DetectUrls = false;
			this.CodeTextBox.Font = new System.Drawing.Font("Lucida Console", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CodeTextBox.Location = new System.Drawing.Point(8, 120);
			this.CodeTextBox.Name = "CodeTextBox";
			this.CodeTextBox.Size = new System.Drawing.Size(856, 392);
			this.CodeTextBox.TabIndex = 4;
			this.CodeTextBox.Text = "";
			this.CodeTextBox.WordWrap = false;
			this.CodeTextBox.TextChanged += new System.EventHandler(this.CodeTextBox_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "Metho&d:";
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.okButton.Location = new System.Drawing.Point(342, 520);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 5;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelbutton
			// 
			this.cancelbutton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cancelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelbutton.Location = new System.Drawing.Point(455, 520);
			this.cancelbutton.Name = "cancelbutton";
			this.cancelbutton.TabIndex = 6;
			this.cancelbutton.Text = "&Cancel";
			// 
			// TheStatusBar
			// 
			this.TheStatusBar.Location = new System.Drawing.Point(0, 548);
			this.TheStatusBar.Name = "TheStatusBar";
			this.TheStatusBar.ShowPanels = true;
			this.TheStatusBar.Size = new System.Drawing.Size(872, 22);
			this.TheStatusBar.TabIndex = 7;
			// 
			// FunctionsComboBox
			// 
			this.FunctionsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.FunctionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FunctionsComboBox.Location = new System.Drawing.Point(80, 8);
			this.FunctionsComboBox.MaxDropDownItems = 30;
			this.FunctionsComboBox.Name = "FunctionsComboBox";
			this.FunctionsComboBox.Size = new System.Drawing.Size(784, 24);
			this.FunctionsComboBox.Sorted = true;
			this.FunctionsComboBox.TabIndex = 1;
			this.FunctionsComboBox.DropDown += new System.EventHandler(this.FunctionsComboBox_DropDown);
			this.FunctionsComboBox.SelectedIndexChanged += new System.EventHandler(this.FunctionsComboBox_SelectedIndexChanged);
			// 
			// TheMainMenu
			// 
			this.TheMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.EditMenu,
																						this.fontMenuItem,
																						this.helpMenuItem});
			// 
			// EditMenu
			// 
			this.EditMenu.Index = 0;
			this.EditMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.CutMenuItem,
																					 this.CopyMenuItem,
																					 this.PasteMenuItem,
																					 this.SelectAllMenuItem});
			this.EditMenu.Text = "&Edit";
			// 
			// CutMenuItem
			// 
			this.CutMenuItem.Index = 0;
			this.CutMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.CutMenuItem.Text = "Cut";
			this.CutMenuItem.Click += new System.EventHandler(this.CutMenuItem_Click);
			// 
			// CopyMenuItem
			// 
			this.CopyMenuItem.Index = 1;
			this.CopyMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.CopyMenuItem.Text = "Copy";
			this.CopyMenuItem.Click += new System.EventHandler(this.CopyMenuItem_Click);
			// 
			// PasteMenuItem
			// 
			this.PasteMenuItem.Index = 2;
			this.PasteMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.PasteMenuItem.Text = "Paste";
			this.PasteMenuItem.Click += new System.EventHandler(this.PasteMenuItem_Click);
			// 
			// SelectAllMenuItem
			// 
			this.SelectAllMenuItem.Index = 3;
			this.SelectAllMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.SelectAllMenuItem.Text = "&Select All";
			this.SelectAllMenuItem.Click += new System.EventHandler(this.SelectAllMenuItem_Click);
			// 
			// fontMenuItem
			// 
			this.fontMenuItem.Index = 1;
			this.fontMenuItem.Text = "&Font!";
			this.fontMenuItem.Click += new System.EventHandler(this.fontMenuItem_Click);
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Index = 2;
			this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.programHelpMenuItem,
																						 this.menuItem4,
																						 this.cSharpHelpMenuItem,
																						 this.dotNetHelpMenuItem,
																						 this.menuItem2,
																						 this.visitOurWebSiteMenuItem});
			this.helpMenuItem.Text = "&Help";
			// 
			// programHelpMenuItem
			// 
			this.programHelpMenuItem.Index = 0;
			this.programHelpMenuItem.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.programHelpMenuItem.Text = "C# Programmable Calculator &Help Topics";
			this.programHelpMenuItem.Click += new System.EventHandler(this.programHelpMenuItem_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// cSharpHelpMenuItem
			// 
			this.cSharpHelpMenuItem.Index = 2;
			this.cSharpHelpMenuItem.Text = "&C# Language Help";
			this.cSharpHelpMenuItem.Click += new System.EventHandler(this.cSharpHelpMenuItem_Click);
			// 
			// dotNetHelpMenuItem
			// 
			this.dotNetHelpMenuItem.Index = 3;
			this.dotNetHelpMenuItem.Text = ".&NET Help";
			this.dotNetHelpMenuItem.Click += new System.EventHandler(this.dotNetHelpMenuItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// visitOurWebSiteMenuItem
			// 
			this.visitOurWebSiteMenuItem.Index = 5;
			this.visitOurWebSiteMenuItem.Text = "&Visit Our Website";
			this.visitOurWebSiteMenuItem.Click += new System.EventHandler(this.visitOurWebSiteMenuItem_Click);
			// 
			// SearchTextBox
			// 
			this.SearchTextBox.Location = new System.Drawing.Point(64, 24);
			this.SearchTextBox.Name = "SearchTextBox";
			this.SearchTextBox.Size = new System.Drawing.Size(200, 22);
			this.SearchTextBox.TabIndex = 1;
			this.SearchTextBox.Text = "";
			// 
			// MatchWholeWordCheckBox
			// 
			this.MatchWholeWordCheckBox.Location = new System.Drawing.Point(288, 24);
			this.MatchWholeWordCheckBox.Name = "MatchWholeWordCheckBox";
			this.MatchWholeWordCheckBox.Size = new System.Drawing.Size(152, 24);
			this.MatchWholeWordCheckBox.TabIndex = 2;
			this.MatchWholeWordCheckBox.Text = "&Match Whole Word";
			// 
			// MatchCaseCheckBox
			// 
			this.MatchCaseCheckBox.Location = new System.Drawing.Point(448, 24);
			this.MatchCaseCheckBox.Name = "MatchCaseCheckBox";
			this.MatchCaseCheckBox.Size = new System.Drawing.Size(112, 24);
			this.MatchCaseCheckBox.TabIndex = 3;
			this.MatchCaseCheckBox.Text = "Match C&ase";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.GoButton);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.SearchTextBox);
			this.groupBox1.Controls.Add(this.MatchWholeWordCheckBox);
			this.groupBox1.Controls.Add(this.MatchCaseCheckBox);
			this.groupBox1.Location = new System.Drawing.Point(8, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(856, 56);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "&Search";
			// 
			// GoButton
			// 
			this.GoButton.Enabled = false;
			this.GoButton.Location = new System.Drawing.Point(792, 24);
			this.GoButton.Name = "GoButton";
			this.GoButton.Size = new System.Drawing.Size(40, 23);
			this.GoButton.TabIndex = 5;
			this.GoButton.Text = "&Go";
			this.GoButton.Click += new System.EventHandler(this.GoButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.BackwardRadioButton);
			this.panel1.Controls.Add(this.ForwardRadioButton);
			this.panel1.Location = new System.Drawing.Point(560, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(224, 32);
			this.panel1.TabIndex = 4;
			// 
			// BackwardRadioButton
			// 
			this.BackwardRadioButton.Location = new System.Drawing.Point(120, 8);
			this.BackwardRadioButton.Name = "BackwardRadioButton";
			this.BackwardRadioButton.TabIndex = 1;
			this.BackwardRadioButton.Text = "&Backward";
			// 
			// ForwardRadioButton
			// 
			this.ForwardRadioButton.Location = new System.Drawing.Point(8, 8);
			this.ForwardRadioButton.Name = "ForwardRadioButton";
			this.ForwardRadioButton.TabIndex = 0;
			this.ForwardRadioButton.Text = "For&ward";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "&Text:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 96);
			this.label3.Name = "label3";
			this.label3.TabIndex = 3;
			this.label3.Text = "F&unctions:";
			// 
			// EditCodeForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.cancelbutton;
			this.ClientSize = new System.Drawing.Size(872, 570);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.FunctionsComboBox);
			this.Controls.Add(this.TheStatusBar);
			this.Controls.Add(this.cancelbutton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.CodeTextBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.TheMainMenu;
			this.MinimizeBox = false;
			this.Name = "EditCodeForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Functions";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EditCodeForm_Closing);
			this.MenuStart += new System.EventHandler(this.EditCodeForm_MenuStart);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		/// <summary>
		/// Cancel carries DialogResult.Cancel, so only this path copies the edited text into
		/// sourceCode.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (!MadeBackup)
			{
				sourceCode.Backup();
				MadeBackup = true;
			}
			sourceCode.Code = CodeTextBox.Text;
			DialogResult = DialogResult.OK;
			Close ();
		}

		private void DisplayLineNumber ()
		{
			// GetLineFromCharIndex is zero-based, hence the +1 for display.
			int Line = CodeTextBox.GetLineFromCharIndex(CodeTextBox.SelectionStart)  + 1;
			TheStatusBar.Panels[0].Text = "Line:  " + Line.ToString() + "  Column:  " 
				+ CodeTextBox.GetColumn ().ToString ();
		}
		private void CodeTextBox_SelectionChanged(object sender, System.EventArgs e)
		{
			DisplayLineNumber();
		}

		private void FunctionsComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Rebuilding the list and setting SelectedIndex below raise this event again, and the
			// flag stops that re-entry.
			if ( !indexChanging )
			{
				indexChanging = true;
				// The chosen name is captured before the list may be rebuilt from edited code. The
				// rebuild reselects the same index, or 0 if the new list is shorter, so the chosen
				// method is then looked up again by its name.
				string SelectedName = FunctionsComboBox.Text;
				UpdateFunctionsIfChanged();
				if (FunctionsComboBox.Text != SelectedName)
					FunctionsComboBox.SelectedIndex = FunctionsComboBox.FindStringExact(SelectedName);
				int SelectedIndex = FunctionsComboBox.SelectedIndex;
				if (SelectedIndex >= 0)
				{
					// Position is valid for the current text because the list was just rebuilt
					// from it if it had changed.
					FunctionInfo FI = (FunctionInfo)FunctionsComboBox.Items[SelectedIndex];
					CodeTextBox.Focus();
					CodeTextBox.Select(FI.Position, 0);
					CodeTextBox.ScrollToCaret();
				}
				indexChanging = false;
			}
		}

		private void SelectAllMenuItem_Click(object sender, System.EventArgs e)
		{
			CodeTextBox.Focus();
			CodeTextBox.Select(0, CodeTextBox.Text.Length);
		}

		private void CopyMenuItem_Click(object sender, System.EventArgs e)
		{
			CodeTextBox.Copy();
		}

		private void CutMenuItem_Click(object sender, System.EventArgs e)
		{
			CodeTextBox.Cut();
		}

		private void PasteMenuItem_Click(object sender, System.EventArgs e)
		{
			CodeTextBox.Paste();
		}

		/// <summary>
		/// Runs each time the menu opens, so the items reflect the clipboard and selection of that
		/// moment; Select All is disabled when everything is already selected.
		/// </summary>
		private void EditCodeForm_MenuStart(object sender, System.EventArgs e)
		{
			PasteMenuItem.Enabled = CodeTextBox.CanPaste(DataFormats.GetFormat(DataFormats.Text));
			CutMenuItem.Enabled = CodeTextBox.SelectionLength > 0;
			CopyMenuItem.Enabled = CodeTextBox.SelectionLength > 0;
			SelectAllMenuItem.Enabled = CodeTextBox.SelectionLength < CodeTextBox.Text.Length;
		}

		private void GoButton_Click(object sender, System.EventArgs e)
		{
			RichTextBoxFinds flags = 0;
			if ( MatchCaseCheckBox.Checked )
				flags |= RichTextBoxFinds.MatchCase;
			if ( MatchWholeWordCheckBox.Checked )
				flags |= RichTextBoxFinds.WholeWord;
			if ( BackwardRadioButton.Checked )
				flags |= RichTextBoxFinds.Reverse;
			// Forward searches run from Start to the end; backward ones use Reverse over the range
			// from 0 to Start.
			int Start = 0;
			if (CodeTextBox.SelectionStart >= 0)
				Start = CodeTextBox.SelectionStart;
			int index;

			if ( !BackwardRadioButton.Checked )
			{
				index = CodeTextBox.Find(SearchTextBox.Text.Trim(), Start, flags);
			}
			else
			{
				index = CodeTextBox.Find(SearchTextBox.Text.Trim(), 0, Start, flags);
				if ( index < 0 )
				{
					index = Start;
				}
			}
			// A hit at Start means the caret already sits on the previous match, so the search
			// repeats one character further on. For example, in "ab ab" with the caret at 0, a
			// forward search for "ab" first finds 0, then from 1 finds 3. A later click finds 3
			// again, then nothing from 4, so the caret stays at 3.
			if (index == Start )
			{
				if ( !BackwardRadioButton.Checked )
				{
					index = CodeTextBox.Find(SearchTextBox.Text.Trim(), Start+1, flags);
				}
				else
				{
					index = CodeTextBox.Find(SearchTextBox.Text.Trim(), 0, Start-1, flags);
				}
				if ( index < 0 )
				{
					index = Start;
				}
			}
			CodeTextBox.Focus();
			// Only the caret is placed at the match; the match itself is not highlighted.
			if ( index >= 0 && index < CodeTextBox.Text.Length )
				CodeTextBox.Select(index, 0);
			CodeTextBox.ScrollToCaret();
			
		}

		/// <summary>
		/// Runs on both OK and Cancel, so the search settings are kept either way.
		/// </summary>
		private void EditCodeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SerializeConfiguration.Settings.SearchText = SearchTextBox.Text;
			SerializeConfiguration.Settings.MatchCase = MatchCaseCheckBox.Checked;
			SerializeConfiguration.Settings.MatchWholeWord = MatchWholeWordCheckBox.Checked;
			SerializeConfiguration.Settings.Forward = ForwardRadioButton.Checked;

		}

		private void CodeTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Only sets a flag; the costly compile happens later, when the list is opened or used,
			// not on each keystroke.
			textChanged = true;
		}

		private void fontMenuItem_Click(object sender, System.EventArgs e)
		{
			using ( FontDialog fontDialog = new FontDialog())
			{
				fontDialog.ShowEffects = false;
				fontDialog.ShowColor = false;
				fontDialog.Font = CodeTextBox.Font;
				fontDialog.FontMustExist = true;
				if ( fontDialog.ShowDialog() == DialogResult.OK)
				{
					// Stored in settings so the constructor of the next dialog applies the same
					// font.
					SerializeConfiguration.Settings.editCodeFont = fontDialog.Font;
					CodeTextBox.Font = SerializeConfiguration.Settings.editCodeFont;
				}
			}
		}

		/// <summary>
		/// Each help item passes straight to HelpUtil.OnLineHelp; this one is also bound to F1.
		/// </summary>
		private void programHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.ProgramHelp();		
		}

		private void cSharpHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.CSharpLanguageHelp();		
		}

		private void dotNetHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.DotNetHelp();		
		}

		private void visitOurWebSiteMenuItem_Click(object sender, System.EventArgs e)
		{
			HelpUtil.OnLineHelp.VisitOurWebSite();		
		}
		private void UpdateFunctionsIfChanged()
		{
			if (textChanged )
			{
				// Passing the current index keeps the same slot selected after the rebuild, or 0
				// if the list shrank.
				UpdateFunctionsComboBox 
					( CodeTextBox.Text, FunctionsComboBox.SelectedIndex);
				textChanged = false;
			}
		}

		private void FunctionsComboBox_DropDown(object sender, System.EventArgs e)
		{
			// The list is refreshed before it opens, and the flag stops the reselection from
			// moving the caret.
			indexChanging = true;
			UpdateFunctionsIfChanged();
			indexChanging = false;
		}
		/// <summary>
		/// Guards FunctionsComboBox_SelectedIndexChanged against re-entry during programmatic
		/// changes.
		/// </summary>
		private bool indexChanging = false;
		/// <summary>
		/// Set by every text edit and cleared after the function list is rebuilt from the new text.
		/// </summary>
		private bool textChanged = false;
		// Fields
		private CSPCInMemoryCompiler inMemoryCompiler;

	
	}
}
