using System;
using System.Reflection;
using System.Windows.Forms;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// A button that stores a method reference and can provide a function
	/// declaration.
	/// </summary>
	public class ProgrammableButton : Button
	{
		/// <summary>
		/// Reference to the MethodInfo typed method
		/// </summary>
		private MethodInfo methodInfo;

		public MethodInfo ButtonMethodInfo
		{
			get { return methodInfo; }
			set { methodInfo = value; }
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProgrammableButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Determine the function declaration for this method
		/// </summary>
		/// <returns>The function declaration as text</returns>
		public string GetFunctionDeclaration()
		{
			return MethodUtils.GetFunctionDeclaration(this.methodInfo);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Click += new System.EventHandler(this.ProgrammableButton_Click);
			this.MouseEnter += new EventHandler(this.ProgrammableButton_MouseEnter);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ProgrammableButton_MouseDown);
		}
		#endregion

		private void ProgrammableButton_Click(object sender, System.EventArgs e)
		{
			// Assumes the button sits exactly four container levels below MainForm; moving it
			// elsewhere in the layout makes this cast fail.
			MainForm mainForm = (MainForm) Parent.Parent.Parent.Parent;
			mainForm.RunProgrammableButtonFunction((ProgrammableButton) sender);
			// Clearing ActiveControl hands focus back to the form, so keystrokes reach the
			// calculator instead of this button.
			mainForm.ActiveControl = null;
			mainForm.Focus();
		}

		private void ProgrammableButton_MouseDown(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				MainForm mainForm = (MainForm) Parent.Parent.Parent.Parent;
				ProgrammableButton progButton = (ProgrammableButton) sender;
				// A button with no method opens the editor at the start, as an empty name does.
				mainForm.EditProgrammableButtonFunction(
					progButton.methodInfo == null ? "" : progButton.methodInfo.Name);
			}
		}

		private void ProgrammableButton_MouseEnter(object sender,
			System.EventArgs e)
		{
			MainForm mainForm = (MainForm)Parent.Parent.Parent.Parent;
			// Hovering shows the method's declaration in the first status bar panel.
			mainForm.TheStatusBar.Panels[0].Text = this.GetFunctionDeclaration();
		}
	}
}
