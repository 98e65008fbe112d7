/*
 * Shows a modal dialog that edits the shared SerializeConfiguration.Settings object: the reference
 * assembly list, the editor font and the compiler options. The constructor builds the controls and
 * picks the starting tab. The Load handler then copies each setting into its control, and the user
 * edits only the controls. Nothing is written back until OK, which copies the controls into
 * Settings and closes the dialog, so Cancel leaves Settings as it was. A font picked with Change
 * is held in newFont until OK, and an Application.Idle handler keeps the Delete button in step
 * with the list selection.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using GlobalConfig;

namespace DynamicCode
{
	/// <summary>
	/// Summary description for SettingsForm.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The member order must match the order the tab pages are added to theTabControl, because
		/// the constructor casts the value straight to a tab index.
		/// </summary>
		public enum InitialTabPage
		{
			/// <summary>
			/// Appearance is 0, Assemblies 1 and Debug 2, matching the Controls.Add order; the
			/// Debug page shows the caption "Misc.".
			/// </summary>
			Appearance,
			Assemblies,
			Debug
		}

		private System.Windows.Forms.ListBox assemblyListBox;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.TabControl theTabControl;
		private System.Windows.Forms.TabPage assembliesTabPage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage appearanceTabPage;
		private System.Windows.Forms.TabPage debugTabPage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label fontNameLabel;
		private System.Windows.Forms.Label fontSizeLabel;
		private System.Windows.Forms.Button changeFontButton;
		private System.Windows.Forms.CheckBox debugCheckBox;
		private System.Windows.Forms.CheckBox allowTracingCheckBox;
		private System.Windows.Forms.CheckBox allowUnsafeCheckBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox warningLevelComboBox;
		private System.Windows.Forms.CheckBox warningsAsErrorsCheckBox;
		private System.Windows.Forms.CheckBox optimizeCheckBox;
		private System.Windows.Forms.CheckBox overflowCheckBox;
		/// <summary>
		/// Null means no font was picked in this session; okButton_Click writes it to Settings only
		/// when it is non-null.
		/// </summary>
		private System.Drawing.Font newFont = null;

		/// <summary>
		/// These two fields are copied once when the form is built and are never read again; OK
		/// writes the check boxes, not these fields.
		/// </summary>
		private bool allowDebuggingFeatures = SerializeConfiguration.Settings.allowDebuggingFeatures;
		private bool allowTracingFeatures = SerializeConfiguration.Settings.allowTracingFeatures;

		/// <summary>
		/// InitializeComponent creates no components, so this stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SettingsForm(InitialTabPage initialTabPage)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Setting the index after InitializeComponent overrides the designer's default of the
			// first tab.
			theTabControl.SelectedIndex = (int)initialTabPage;
			// Idle keeps Delete enabled only while a list item is selected. Dispose removes the
			// handler.
			Application.Idle += new EventHandler(OnIdle);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Application.Idle is static, so a handler left attached would keep this form
				// reachable and run OnIdle against disposed controls.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsForm));
			this.assemblyListBox = new System.Windows.Forms.ListBox();
			this.addButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.theTabControl = new System.Windows.Forms.TabControl();
			this.appearanceTabPage = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.fontSizeLabel = new System.Windows.Forms.Label();
			this.fontNameLabel = new System.Windows.Forms.Label();
			this.changeFontButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.assembliesTabPage = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.debugTabPage = new System.Windows.Forms.TabPage();
			this.overflowCheckBox = new System.Windows.Forms.CheckBox();
			this.optimizeCheckBox = new System.Windows.Forms.CheckBox();
			this.warningsAsErrorsCheckBox = new System.Windows.Forms.CheckBox();
			this.warningLevelComboBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.allowUnsafeCheckBox = new System.Windows.Forms.CheckBox();
			this.allowTracingCheckBox = new System.Windows.Forms.CheckBox();
			this.debugCheckBox = new System.Windows.Forms.CheckBox();
			this.theTabControl.SuspendLayout();
			this.appearanceTabPage.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.assembliesTabPage.SuspendLayout();
			this.debugTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// assemblyListBox
			// 
			this.assemblyListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.assemblyListBox.ItemHeight = 16;
			this.assemblyListBox.Location = new System.Drawing.Point(8, 32);
			this.assemblyListBox.Name = "assemblyListBox";
			this.assemblyListBox.Size = new System.Drawing.Size(656, 212);
			this.assemblyListBox.TabIndex = 1;
			// 
			// addButton
			// 
			this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.addButton.Location = new System.Drawing.Point(8, 256);
			this.addButton.Name = "addButton";
			this.addButton.TabIndex = 2;
			this.addButton.Text = "&Add...";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.deleteButton.Enabled = false;
			this.deleteButton.Location = new System.Drawing.Point(96, 256);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.TabIndex = 3;
			this.deleteButton.Text = "&Delete";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.okButton.Location = new System.Drawing.Point(271, 328);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(359, 328);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// theTabControl
			// 
			this.theTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.theTabControl.Controls.Add(this.appearanceTabPage);
			this.theTabControl.Controls.Add(this.assembliesTabPage);
			this.theTabControl.Controls.Add(this.debugTabPage);
			this.theTabControl.Location = new System.Drawing.Point(8, 8);
			this.theTabControl.Name = "theTabControl";
			this.theTabControl.SelectedIndex = 0;
			this.theTabControl.Size = new System.Drawing.Size(680, 312);
			this.theTabControl.TabIndex = 0;
			// 
			// appearanceTabPage
			// 
			this.appearanceTabPage.Controls.Add(this.groupBox1);
			this.appearanceTabPage.Location = new System.Drawing.Point(4, 25);
			this.appearanceTabPage.Name = "appearanceTabPage";
			this.appearanceTabPage.Size = new System.Drawing.Size(672, 283);
			this.appearanceTabPage.TabIndex = 1;
			this.appearanceTabPage.Text = "Appearance";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.fontSizeLabel);
			this.groupBox1.Controls.Add(this.fontNameLabel);
			this.groupBox1.Controls.Add(this.changeFontButton);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(656, 264);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Editor Font";
			// 
			// fontSizeLabel
			// 
			this.fontSizeLabel.Location = new System.Drawing.Point(104, 80);
			this.fontSizeLabel.Name = "fontSizeLabel";
			this.fontSizeLabel.Size = new System.Drawing.Size(400, 23);
			this.fontSizeLabel.TabIndex = 3;
			// 
			// fontNameLabel
			// 
			this.fontNameLabel.Location = new System.Drawing.Point(104, 40);
			this.fontNameLabel.Name = "fontNameLabel";
			this.fontNameLabel.Size = new System.Drawing.Size(400, 23);
			this.fontNameLabel.TabIndex = 1;
			// 
			// changeFontButton
			// 
			this.changeFontButton.Location = new System.Drawing.Point(24, 144);
			this.changeFontButton.Name = "changeFontButton";
			this.changeFontButton.TabIndex = 4;
			this.changeFontButton.Text = "C&hange...";
			this.changeFontButton.Click += new System.EventHandler(this.changeFontButton_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(72, 23);
			this.label3.TabIndex = 2;
			this.label3.Text = "Size:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 0;
			this.label2.Text = "Name:";
			// 
			// assembliesTabPage
			// 
			this.assembliesTabPage.Controls.Add(this.label1);
			this.assembliesTabPage.Controls.Add(this.deleteButton);
			this.assembliesTabPage.Controls.Add(this.addButton);
			this.assembliesTabPage.Controls.Add(this.assemblyListBox);
			this.assembliesTabPage.Location = new System.Drawing.Point(4, 25);
			this.assembliesTabPage.Name = "assembliesTabPage";
			this.assembliesTabPage.Size = new System.Drawing.Size(672, 283);
			this.assembliesTabPage.TabIndex = 0;
			this.assembliesTabPage.Text = "Assemblies";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(592, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = "A&ll assemblies corresponding to \"using\" statements in your C# code must be speci" +
				"fied here:";
			// 
			// debugTabPage
			// 
			this.debugTabPage.Controls.Add(this.overflowCheckBox);
			this.debugTabPage.Controls.Add(this.optimizeCheckBox);
			this.debugTabPage.Controls.Add(this.warningsAsErrorsCheckBox);
			this.debugTabPage.Controls.Add(this.warningLevelComboBox);
			this.debugTabPage.Controls.Add(this.label4);
			this.debugTabPage.Controls.Add(this.allowUnsafeCheckBox);
			this.debugTabPage.Controls.Add(this.allowTracingCheckBox);
			this.debugTabPage.Controls.Add(this.debugCheckBox);
			this.debugTabPage.Location = new System.Drawing.Point(4, 25);
			this.debugTabPage.Name = "debugTabPage";
			this.debugTabPage.Size = new System.Drawing.Size(672, 283);
			this.debugTabPage.TabIndex = 2;
			this.debugTabPage.Text = "Misc.";
			// 
			// overflowCheckBox
			// 
			this.overflowCheckBox.Location = new System.Drawing.Point(16, 124);
			this.overflowCheckBox.Name = "overflowCheckBox";
			this.overflowCheckBox.Size = new System.Drawing.Size(640, 24);
			this.overflowCheckBox.TabIndex = 3;
			this.overflowCheckBox.Text = "Check for &numeric overflow";
			// 
			// optimizeCheckBox
			// 
			this.optimizeCheckBox.Location = new System.Drawing.Point(16, 160);
			this.optimizeCheckBox.Name = "optimizeCheckBox";
			this.optimizeCheckBox.Size = new System.Drawing.Size(640, 24);
			this.optimizeCheckBox.TabIndex = 4;
			this.optimizeCheckBox.Text = "O&ptimize";
			// 
			// warningsAsErrorsCheckBox
			// 
			this.warningsAsErrorsCheckBox.Location = new System.Drawing.Point(216, 208);
			this.warningsAsErrorsCheckBox.Name = "warningsAsErrorsCheckBox";
			this.warningsAsErrorsCheckBox.Size = new System.Drawing.Size(248, 24);
			this.warningsAsErrorsCheckBox.TabIndex = 7;
			this.warningsAsErrorsCheckBox.Text = "T&reat warnings as errors";
			// 
			// warningLevelComboBox
			// 
			this.warningLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.warningLevelComboBox.Items.AddRange(new object[] {
			"0",
			"1",
			"2",
			"3",
			"4"});
			this.warningLevelComboBox.Location = new System.Drawing.Point(128, 208);
			this.warningLevelComboBox.Name = "warningLevelComboBox";
			this.warningLevelComboBox.Size = new System.Drawing.Size(56, 24);
			this.warningLevelComboBox.TabIndex = 6;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 208);
			this.label4.Name = "label4";
			this.label4.TabIndex = 5;
			this.label4.Text = "Warning Le&vel:";
			// 
			// allowUnsafeCheckBox
			// 
			this.allowUnsafeCheckBox.Location = new System.Drawing.Point(16, 88);
			this.allowUnsafeCheckBox.Name = "allowUnsafeCheckBox";
			this.allowUnsafeCheckBox.Size = new System.Drawing.Size(640, 24);
			this.allowUnsafeCheckBox.TabIndex = 2;
			this.allowUnsafeCheckBox.Text = "Allow &unsafe keyword";
			// 
			// allowTracingCheckBox
			// 
			this.allowTracingCheckBox.Location = new System.Drawing.Point(16, 52);
			this.allowTracingCheckBox.Name = "allowTracingCheckBox";
			this.allowTracingCheckBox.Size = new System.Drawing.Size(640, 24);
			this.allowTracingCheckBox.TabIndex = 1;
			this.allowTracingCheckBox.Text = "Allow &tracing features such as Trace.WriteLine";
			// 
			// debugCheckBox
			// 
			this.debugCheckBox.Location = new System.Drawing.Point(16, 16);
			this.debugCheckBox.Name = "debugCheckBox";
			this.debugCheckBox.Size = new System.Drawing.Size(640, 24);
			this.debugCheckBox.TabIndex = 0;
			this.debugCheckBox.Text = "Allo&w debugging features such as Debug.Assert";
			// 
			// SettingsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(704, 359);
			this.Controls.Add(this.theTabControl);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.Load += new System.EventHandler(this.SettingsForm_Load);
			this.theTabControl.ResumeLayout(false);
			this.appearanceTabPage.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.assembliesTabPage.ResumeLayout(false);
			this.debugTabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OnIdle(object sender, EventArgs e)
		{
			// SelectedIndex is -1 with no selection; checking at idle covers mouse, keyboard, Add
			// and Delete without a SelectedIndexChanged handler.
			deleteButton.Enabled = (assemblyListBox.SelectedIndex != -1);
		}

		/// <summary>
		/// Runs once, after the constructor and before the form is first shown, so the dialog opens
		/// on the stored values.
		/// </summary>
		private void SettingsForm_Load(object sender, System.EventArgs e)
		{
			// The size at load time becomes the minimum, so the user can enlarge the sizable
			// dialog but not shrink it below its design size.
			MinimumSize = Size;

			// A null assembly list in the settings leaves the list box empty.
			if (SerializeConfiguration.Settings.assemblies != null)
				foreach (string assemblyPath in SerializeConfiguration.Settings.assemblies)
					assemblyListBox.Items.Add(assemblyPath);

			// These labels show the saved font until changeFontButton_Click replaces them with a
			// new pick.
			fontNameLabel.Text = SerializeConfiguration.Settings.editCodeFont.Name;
			fontSizeLabel.Text = SerializeConfiguration.Settings.editCodeFont.Size.ToString();

			// Each check box mirrors one bool setting, and okButton_Click writes the same fields
			// back.
			debugCheckBox.Checked = SerializeConfiguration.Settings.allowDebuggingFeatures;
			allowTracingCheckBox.Checked = SerializeConfiguration.Settings.allowTracingFeatures;
			allowUnsafeCheckBox.Checked = SerializeConfiguration.Settings.allowUnsafeKeyword;
			// The combo items are "0" to "4", so the selected index equals the warning level. A
			// stored level outside 0..4 makes this assignment throw.
			warningLevelComboBox.SelectedIndex = SerializeConfiguration.Settings.warningLevel;
			warningsAsErrorsCheckBox.Checked = SerializeConfiguration.Settings.treatWarningsAsErrors;
			optimizeCheckBox.Checked = SerializeConfiguration.Settings.optimize;
			overflowCheckBox.Checked = SerializeConfiguration.Settings.checkForOverflow;
		}

		/// <summary>
		/// Add does not check for duplicates; okButton_Click drops them when saving.
		/// </summary>
		private void addButton_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Title = "Select Assembly";
				// The dialog opens in the runtime directory, where the framework assemblies live.
				openFileDialog.InitialDirectory = RuntimeEnvironment.GetRuntimeDirectory();
				// The filter has two entries, and the first one, *.dll, is selected when the
				// dialog opens; FileName is the full path that goes into the list.
				openFileDialog.Filter = "Assemblies (*.dll)|*.dll|All Files (*.*)|*.*";
				// Selecting the new item lets Delete act on it at once.
				if (openFileDialog.ShowDialog() == DialogResult.OK)
					assemblyListBox.SelectedIndex = assemblyListBox.Items.Add(openFileDialog.FileName);
			}
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			int index = assemblyListBox.SelectedIndex;
			// With no selection the index is -1, so a click then does nothing.
			if ((index >= 0) && (index < assemblyListBox.Items.Count))
			{
				assemblyListBox.Items.RemoveAt(index);
				// Selection stays at the same position, or moves to the previous item when the
				// last one was removed. With two items and index 1 removed, index 0 gets selected;
				// with nothing left, nothing is selected.
				if (assemblyListBox.Items.Count > index)
					assemblyListBox.SelectedIndex = index;
				else if ((assemblyListBox.Items.Count > 0) && ((index-1) >= 0))
					assemblyListBox.SelectedIndex = index-1;
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The stored list is rebuilt from the list box and replaces the old array; it is not
			// merged with it.
			ArrayList assemblyPaths = new ArrayList();
			// Duplicates are dropped without regard to case, and the first spelling is kept. For
			// example, "A.dll" and "a.dll" are saved as just "A.dll".
			foreach (string assemblyPath in assemblyListBox.Items)
			{
				bool duplicateExists = false;
				// Each path is compared with every path kept so far, and the loop stops at the
				// first match.
				for (int i=0; !duplicateExists && i<assemblyPaths.Count; ++i)
					duplicateExists = (String.Compare(assemblyPath, (string)assemblyPaths[i], true) == 0);
				if (!duplicateExists)
					assemblyPaths.Add(assemblyPath);
			}

			// ToArray with typeof(string) returns a string[], so the cast holds; an empty list
			// stores a zero-length array, not null.
			SerializeConfiguration.Settings.assemblies = (string[])assemblyPaths.ToArray(typeof(string));

			// The stored font changes only if a font was picked in this session; cancelling the
			// dialog discards the pick.
			if (newFont != null)
				SerializeConfiguration.Settings.editCodeFont = newFont;

			// These values go straight into the shared Settings object, so other code that reads
			// it sees them once OK has run.
			SerializeConfiguration.Settings.allowDebuggingFeatures = debugCheckBox.Checked;
			SerializeConfiguration.Settings.allowTracingFeatures = allowTracingCheckBox.Checked;
			SerializeConfiguration.Settings.allowUnsafeKeyword = allowUnsafeCheckBox.Checked;
			// Because the items are "0" to "4", the index is saved as the warning level itself.
			SerializeConfiguration.Settings.warningLevel = warningLevelComboBox.SelectedIndex;
			SerializeConfiguration.Settings.treatWarningsAsErrors = warningsAsErrorsCheckBox.Checked;
			SerializeConfiguration.Settings.optimize = optimizeCheckBox.Checked;
			SerializeConfiguration.Settings.checkForOverflow = overflowCheckBox.Checked;

			// The OK button has no DialogResult of its own, so the writes above finish before this
			// closes the dialog and returns OK to ShowDialog's caller; Cancel gets its
			// DialogResult in the designer and closes without writing anything.
			DialogResult = DialogResult.OK;
		}

		private void changeFontButton_Click(object sender, System.EventArgs e)
		{
			using (FontDialog fontDialog = new FontDialog())
			{
				// Effects and color are hidden because only the font's name and size are shown and
				// stored.
				fontDialog.ShowEffects = false;
				fontDialog.ShowColor = false;
				// The font dialog starts from the saved font, not from an unsaved pick made
				// earlier in this session.
				fontDialog.Font = SerializeConfiguration.Settings.editCodeFont;
				// With this set, the dialog rejects a typed font name that is not installed.
				fontDialog.FontMustExist = true;
				if (fontDialog.ShowDialog() == DialogResult.OK)
				{
					// The labels change at once so the pick is visible, but Settings keeps the old
					// font until OK.
					newFont = fontDialog.Font;
					fontNameLabel.Text = newFont.Name;
					fontSizeLabel.Text = newFont.Size.ToString();
				}
			}
		}
	}
}
