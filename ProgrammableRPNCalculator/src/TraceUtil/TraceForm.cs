using System;
using System.Drawing;
using System.Windows.Forms;

namespace TraceUtil
{
	/// <summary>
	/// A modeless window that shows the trace output as it arrives.
	/// </summary>
	public class TraceForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox traceTextBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TraceForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Adds text at the end and scrolls to it.
		/// </summary>
		public void AppendText(string text)
		{
			traceTextBox.AppendText(text);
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
			this.traceTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// traceTextBox
			// 
			this.traceTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.traceTextBox.Multiline = true;
			this.traceTextBox.Name = "traceTextBox";
			this.traceTextBox.ReadOnly = true;
			this.traceTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.traceTextBox.TabIndex = 0;
			this.traceTextBox.Text = "";
			this.traceTextBox.WordWrap = false;
			// 
			// TraceForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(480, 240);
			this.Controls.Add(this.traceTextBox);
			this.Name = "TraceForm";
			this.ShowInTaskbar = false;
			this.Text = "Trace Window";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
