using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Programmable_RPN_Calculator
{
	/// <summary>
	/// A form to display error output.
	/// </summary>
	public class RuntimeErrorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Error message goes here
		/// </summary>
		private System.Windows.Forms.Label errorMessageLabel;

		/// <summary>
		/// OK button to optionally dismiss display
		/// </summary>
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// Static label for stack trace Rich Text Box
		/// </summary>
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Stack trace goes here.
		/// </summary>
		private System.Windows.Forms.RichTextBox stackRichTextBox;
		/// <summary>
		/// Stack label for Alt+key access
		/// </summary>
		private Label stackLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initializes with the result to display.
		/// </summary>
		public RuntimeErrorForm(RunResult result, string errorMessage)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Display the specified error
			Exception innerException = (result != null) ?
				result.TheException.InnerException : null;

			// A TargetInvocationException's own trace covers only the reflection call. The inner
			// exception carries the user method's trace, so the outer one is used only when
			// nothing is wrapped.
			if (innerException == null && result != null)
				innerException = result.TheException;

			// The errorMessage argument is shown only when no result is given.
			this.errorMessageLabel.Text = (result != null) ? result.ErrorMessage : errorMessage;
			// Without an exception there is no trace, so the box and its Alt+S label are disabled.
			if (innerException != null)
			{
				this.stackRichTextBox.Text = innerException.StackTrace;
			}
			else
				this.stackLabel.Enabled = stackRichTextBox.Enabled = false;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(
				typeof(RuntimeErrorForm));
			this.errorMessageLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.stackLabel = new System.Windows.Forms.Label();
			this.stackRichTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// errorMessageLabel
			// 
			this.errorMessageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)
				((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | 
				System.Windows.Forms.AnchorStyles.Right));
			this.errorMessageLabel.Location = new System.Drawing.Point(128, 8);
			this.errorMessageLabel.Name = "errorMessageLabel";
			this.errorMessageLabel.Size = new System.Drawing.Size(336, 64);
			this.errorMessageLabel.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Location = new System.Drawing.Point(199, 344);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Error Message:";
			// 
			// stackLabel
			// 
			this.stackLabel.Location = new System.Drawing.Point(8, 88);
			this.stackLabel.Name = "stackLabel";
			this.stackLabel.Size = new System.Drawing.Size(48, 23);
			this.stackLabel.TabIndex = 2;
			this.stackLabel.Text = "&Stack:";
			// 
			// stackRichTextBox
			// 
			this.stackRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)
				((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.stackRichTextBox.Location = new System.Drawing.Point(8, 112);
			this.stackRichTextBox.Name = "stackRichTextBox";
			this.stackRichTextBox.ReadOnly = true;
			this.stackRichTextBox.Size = new System.Drawing.Size(456, 224);
			this.stackRichTextBox.TabIndex = 3;
			this.stackRichTextBox.Text = "";
			// 
			// RuntimeErrorForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(472, 375);
			this.Controls.Add(this.stackRichTextBox);
			this.Controls.Add(this.stackLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.errorMessageLabel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "RuntimeErrorForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Error";
			this.Load += new System.EventHandler(this.RuntimeErrorForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Users can enlarge the form but never shrink it below its designed layout.
		/// </summary>
		private void RuntimeErrorForm_Load(object sender, System.EventArgs e)
		{
			// Has to be set here, not in Init Constructor, to reflect the
			// size as designed
			this.MinimumSize = this.Size;
		}
	}
}
